/*
 * A list header row that loads a head texture from asset bundles. A network indicator covers
 * headbg until the load callback fires. OnDestroy unloads the asset, using this row as owner.
 * ShowId and HideId fill or clear the optional id label from the stored vo.
 */
using SELSAVIO;
using UnityEngine;

public class MessageHeadItem : ViewListItem {
	public UITexture headbg;
    public UILabel lblTitle;
    public UILabel lblId;
	private string head;
	private GKClient.MessageContentVO vo;

	public static int height = 183;
	public static string TypeName = "MessageHeadItem";

	public override string Type {
		get {
			return MessageHeadItem.TypeName;
		}
	}

	public void SetData(string head, GKClient.MessageContentVO vo = null) {
		this.vo = vo;
		// The indicator is keyed by the head string, and the load callback hides it with the same
		// key.
		NetIndicatorManager.Instance.ShowIndicator(head, new NetIndicatorVO() {trigger = headbg.gameObject, POS = INDICATOR_POS.CUSTOM, Mask = true, Depth = headbg.depth + 1});
        this.head = head;
		SELSAVIO.AssetBundles.Bundles.Instance.LoadAsset(this, head, typeof(Texture2D), delegate (Object obj) {
            headbg.mainTexture = obj as Texture2D;
            NetIndicatorManager.Instance.HideIndicator(head);
        });

        lblTitle.text = string.Empty;
        if (lblId != null) {
            lblId.text = string.Empty;
        }
    }
    private void OnDestroy()
    {
		// Releases the asset named by the most recent SetData call.
		SELSAVIO.AssetBundles.Bundles.Instance.UnloadAsset(head, typeof(Texture2D), this);
	}

    public void ShowId() {
        if (lblId != null) {
            // Shows nothing when SetData was given no vo.
            lblId.text = vo != null ? vo.id.ToString() : string.Empty;
        }
    }

    public void HideId() {
        if (lblId != null) {
            lblId.text = string.Empty;
        }
    }
}
