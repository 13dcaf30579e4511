/*
 * Builds the labels of one kingdom entry under its "btnWorld" child: status and population at the
 * bottom, the king above it, the name above that, plus a king flag sprite. Labels and the flag are
 * created on the first SetInfo and reused, and ClearInfo destroys every child of btnWorld.
 */
using System;
using UnityEngine;
using SELSAVIO.I18N;

public class WorldListItem : MonoBehaviour
{
    UILabel worldName;
    UILabel worldKing;
    UILabel worldState;
    UISprite flag;

    public void Awake()
    {
    }

    public void OnClick()
    {
        // SendMessageUpwards calls OnClickItem on this object and its ancestors, which is how
        // WorldList learns which item was clicked.
        SendMessageUpwards("OnClickItem", this);
    }



    public void SetInfo(GKClient.ServerVO server)
    {
        // Unity's == null is true for destroyed objects, so after ClearInfo these fields read as
        // null and the labels are created again.
        if (worldState == null)
        {
            worldState = CreateUILabel(18, "fff3de", "061b12");
        }
        worldState.transform.localPosition = new Vector3(0, -110, 0);
        worldState.text = server.OpenStatus+"\n"+I18n.T("common.population")+": "+server.populationStatus;

        if (worldKing == null)
        {
            worldKing = CreateUILabel(24, "ff6815", "061b12");
        }
        // Each label's bottom anchor sits at the top (relative 1) of the label below it, so they
        // stack upwards from the status line.
        worldKing.bottomAnchor.target = worldState.transform;
        worldKing.bottomAnchor.relative = 1;
        // Reset to a single space on every call, so the line stays blank unless HasKing sets it
        // below.
        worldKing.text = " ";

        if (worldName == null)
        {
            worldName = CreateUILabel(24, "fff3de", "061b12");
        }
        worldName.text = server.kingdomName + " #" + server.world_id;
        worldName.bottomAnchor.target = worldKing.transform;
        worldName.bottomAnchor.relative = 1;

        if (server.HasKing)
        {
            //服主
            worldKing.text = I18n.T("common.thronetitle.gw") + ": " + server.king_player_name;
            CreateFlag(server.KingFlag.ToString());
        }
    }
    /// <summary>
    /// Adds a label under btnWorld with bottom pivot, outline and ResizeFreely, so the text sets
    /// its size. The colors arrive as hex strings for NGUIText.ParseColor.
    /// </summary>
    UILabel CreateUILabel(int fSize, string color, string effectColor)
    {
        Transform t = this.transform.Find("btnWorld");
        UILabel label = NGUITools.AddChild<UILabel>(t.gameObject);

        label.transform.parent = t.transform;
        label.transform.localScale = Vector3.one;
        label.alignment = NGUIText.Alignment.Automatic;
        label.fontSize = fSize;
        label.color = NGUIText.ParseColor(color);
        label.effectColor = NGUIText.ParseColor(effectColor);
        label.effectStyle = UILabel.Effect.Outline;
        label.pivot = UIWidget.Pivot.Bottom;
        label.applyGradient = false;
        label.depth = 5;
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        label.MakePixelPerfect();
        return label;
    }

    /// <summary>
    /// The sprite is created once with a fixed 80×54 size, and later calls only change spriteName,
    /// looked up in the kingflagref atlas.
    /// </summary>
    void CreateFlag(string flagname)
    {
        Transform t = this.transform.Find("btnWorld");
        if (flag == null)
        {
            flag = NGUITools.AddChild<UISprite>(t.gameObject);
            flag.name = "flag";
            flag.atlas = Resources.Load<UIAtlas>("Atlas/kingflagref");

            flag.transform.parent = t.transform;
            flag.transform.localScale = Vector3.one;

            flag.transform.localPosition = new Vector3(0, 70, 0);

            flag.type = UIBasicSprite.Type.Simple;
            flag.flip = UIBasicSprite.Flip.Nothing;

            flag.pivot = UIWidget.Pivot.Center;

            flag.depth = 6;
            flag.width = 80;
            flag.height = 54;
        }
        flag.spriteName = flagname;
    }
    public void ClearInfo()
    {
        Transform t = this.transform.Find("btnWorld");
        // DestroyImmediate removes each child at once, so childCount falls on every pass. Destroy
        // waits until the end of the frame, and the loop would never end.
        while (t.childCount > 0)
        {
            GameObject.DestroyImmediate(t.GetChild(0).gameObject);
        }
    }
}
