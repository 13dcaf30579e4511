/*
 * Draws one table row, and the same class also serves as the header. SetData shows one label per
 * column, makes new labels from a hidden prefab when needed and hides the spare ones. It
 * highlights the row whose first column equals the current level and stripes the others. Normal
 * tables get columns of equal width. Special tables lay the header out from its label widths,
 * align data rows to the header columns and let the last column wrap. GetHeight measures that
 * wrapped text with the prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using GKView;
using SELSAVIO.I18N;
using APP_VERSION = SELSAVIO.APP_VERSION;

public class BuildInfoDetailsItem : ViewListItem
{
    public UISprite bg;
    public static new string TypeName = "BuildInfoDetailsItem";
    public const string LIGHT = "common_table_light";
    public const string DARK = "common_table_dark";
    public const string SELECT = "common_table_select";
    public UILabel lblPrefab;
    public BoxCollider collider;

    public float offset = 40f;
    public float width = 960;

    /// <summary>
    /// Labels are kept in column order and reused; special data rows read the header's list for
    /// their x positions.
    /// </summary>
    public List<UILabel> list = new List<UILabel>();

    public override string Type { get { return TypeName; } }

    public void Awake()
    {
        lblPrefab.gameObject.SetActive(false);
    }

    public int GetHeight(BuildingInfoDetailsVO vo, bool IsSpecial = false, BuildInfoDetailsItem header = null)
    {
        // The prefab is used to measure the text. It is given the width to the right of the
        // header's second-last column, less offset, and 16 is added for padding. With width 960,
        // that column at x 500 and 100 wide, and offset 40, the width is 320.
        if (IsSpecial && header != null)
        {
            lblPrefab.overflowMethod = UILabel.Overflow.ResizeHeight;
            lblPrefab.maxLineCount = 0;

            var item = header.list[header.list.Count - 2];

            lblPrefab.width = (int)(width - item.transform.localPosition.x - item.width - offset);
            lblPrefab.text = vo.cols[vo.cols.Count - 1];
            return lblPrefab.height + 16;

        }
        else
        {
            return 44;
        }
    }
    public void SetData(BuildingInfoDetailsVO vo, int level, bool IsSpecial = false, BuildInfoDetailsItem header = null)
    {
        float wid = 0f;
        if (vo.cols.Count > 0)
        {
            // With four columns, (960 - 40) / 4 = 230, so the columns start at x 40, 270, 500 and
            // 730.
            wid = (width - offset) / vo.cols.Count;
        }
        foreach (UILabel tmp in list)
        {
            tmp.gameObject.SetActive(false);
        }

        // The level is compared as text with the first column, so the header row (level caption)
        // is never highlighted.
        bool isSelect = vo.cols[0] == level.ToString();

        int tmpWid = (int)wid;

        for (int index = 0; index < vo.cols.Count; index++)
        {
            UILabel txt = null;
            if (index < list.Count)
            {
                txt = list[index];
            }
            else
            {
                // Pivot and overflow are set only when a label is made, so reused labels keep the
                // settings they were made with.
                txt = Instantiate(lblPrefab);
                txt.transform.parent = transform;
                txt.transform.Reset();
                txt.transform.localPosition = lblPrefab.transform.localPosition;
                list.Add(txt);

                if (IsSpecial)
                {
                    txt.pivot = UIWidget.Pivot.TopLeft;
                }
                
                if (header == null)
                {
                    txt.overflowMethod = UILabel.Overflow.ShrinkContent;
                }
                else
                {
                    txt.overflowMethod = UILabel.Overflow.ResizeFreely;
                }

            }
            
            // The highlighted row gets yellow text with an outline; the others get dark text with
            // no effect.
            txt.color = isSelect ? new Color(255 / 255f, 248 / 255f, 67 / 255f) : new Color(36 / 255f, 34 / 255f, 23 / 255f);
            txt.effectColor = isSelect ? new Color(100 / 255f, 97 / 255f, 76 / 255f) : Color.black;
            txt.effectStyle = isSelect ? UILabel.Effect.Outline : UILabel.Effect.None;

            txt.gameObject.SetActive(true);

            Vector3 tmpPos = txt.transform.localPosition;
            txt.text = vo.cols[index];
            if (IsSpecial)
            {

                // Special header labels follow one another: each starts at the previous label's x
                // plus its width plus offset. The Arabic version adds half of each label's width
                // instead.
                tmpPos.y = -8;

                if (header == null)
                {
                    if (index > 0)
                    {
                        //反阿拉伯语

                        if (APP_VERSION.AppVersion.IS_ARABIC_VERSION)
                        {
                            tmpPos.x = list[index - 1].transform.localPosition.x + list[index - 1].width / 2 + offset + txt.width / 2;
                        }
                        else
                        {
                            tmpPos.x = list[index - 1].transform.localPosition.x + list[index - 1].width + offset;
                        }
                    }

                    else

                    {
                        //反阿拉伯语
                        if (APP_VERSION.AppVersion.IS_ARABIC_VERSION)
                        {
                            tmpPos.x = offset + txt.width / 2;
                        }
                        else
                        {
                            tmpPos.x = offset;
                        }
                    }


                }
                else
                {
                    //反阿拉伯语
                    if (APP_VERSION.AppVersion.IS_ARABIC_VERSION)
                    {
                        // Data rows take the x of the matching header label; the Arabic version
                        // shifts by the difference of half widths.
                        tmpPos.x = header.list[index].transform.localPosition.x - header.list[index].width / 2 + txt.width / 2;
                    }
                    else
                    {
                        tmpPos.x = header.list[index].transform.localPosition.x;
                    }


                    // Outside the Arabic version the last column wraps to the width left of the
                    // row, with no line limit.
                    if (!APP_VERSION.AppVersion.IS_ARABIC_VERSION && index == vo.cols.Count - 1)
                    {
                        txt.overflowMethod = UILabel.Overflow.ResizeHeight;
                        txt.maxLineCount = 0;
                        txt.width = (int)(width - tmpPos.x);
                    }
                }
            }
            else
            {
                
                tmpPos.x = offset + index * wid;

                if (header == null)
                {
                    txt.width = tmpWid;
                }
            }

            txt.transform.localPosition = tmpPos;

            if (IsSpecial && header != null)
            {
                // The background fits the wrapped label plus the same 16 used by GetHeight, and
                // the collider is sized to match and centred below the row's top.
                bg.height = (int)txt.localSize.y + 16;
                if (null != collider)
                {
                    Vector3 s = collider.size;
                    Vector3 c = collider.center;
                    s.x = bg.width;
                    s.y = bg.height;
                    c.y = -s.y * 0.5f;
                    collider.size = s;
                    collider.center = c;
                }
            }
        }

        if (bg != null)
        {
            // The selected row uses SELECT; otherwise odd indexes are dark and even ones light.
            bg.spriteName = isSelect ? SELECT : (itemIndex % 2 != 0 ? DARK : LIGHT);
        }
    }
}
