/*
 * A pop-up menu shown beside one comment's edit button. ShowWin places the background 56 units
 * left of the button and the arrow on the background's right edge. It always places the Copy row,
 * and adds a Block row only when blocking is allowed. HideWin just deactivates the whole object.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

public class AllianceCommentOp : MonoBehaviour
{
    //Sprite
    public UISprite EditBG;
    public UISprite EditArrow;
    public UISprite View;
    public UISprite Copy;
    public UISprite Block;

    public UILabel lblView;
    public UILabel lblCopy;
    public UILabel lblBlock;
    private void Awake()
    {
        lblCopy.text = I18n.T("common.copy");
        lblBlock.text = I18n.T("common.block");
    }
    public void ShowWin(GameObject btnEdit, bool CanBlock)
    {
        gameObject.SetActive(true);
        Vector3 pos = new Vector3(btnEdit.transform.localPosition.x, btnEdit.transform.localPosition.y, btnEdit.transform.localPosition.z);
        // The background's centre sits half its width plus 56 units left of the button's x, so its
        // right edge ends 56 units short of the button.
        EditBG.gameObject.transform.localPosition = new Vector3(pos.x - EditBG.width / 2 - 56f, pos.y, 0f);
        EditArrow.gameObject.transform.localPosition = new Vector3(EditBG.gameObject.transform.localPosition.x + EditBG.width / 2, pos.y, 0f);
        if (CanBlock)
        {
            Block.gameObject.SetActive(true);
            Block.transform.localPosition = new Vector3(pos.x - EditBG.width / 2 - 56f, 60, 0);
            // Each menu row takes 60 units of height, so one row needs 60 and two rows need 120.
            EditBG.height = 120;
        }
        else
        {
            Block.gameObject.SetActive(false);
            EditBG.height = 60;
        }
        // The top row is centred half a View height, plus 2.5, below the background's top edge.
        // With height 120 and a View height of 50, that is pos.y + 60 - 25 - 2.5 = pos.y + 32.5.
        float topy = pos.y + EditBG.height / 2 - View.height / 2 - 2.5f;
        float leftx = EditBG.gameObject.transform.localPosition.x - EditBG.width / 2 + View.width / 2 + 5;
        Copy.transform.localPosition = new Vector3(leftx, topy, 0);
        // Block sits one 60-unit row below Copy, replacing the position set above.
        if (Block.gameObject.activeSelf)
            Block.transform.localPosition = new Vector3(leftx, topy - 60, 0);
    }

    public void HideWin()
    {
        gameObject.SetActive(false);
    }
}
