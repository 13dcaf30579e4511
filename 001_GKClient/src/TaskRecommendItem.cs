using System;
using SELSAVIO;
using UnityEngine;

public class TaskRecommendItem : TaskItem
{
    public new static string TypeName = "TaskRecommendItem";

    public UILabel title;
    public UISprite star;

    public override string Type
    {
        get { return TypeName; }
    }

    public override void initUI()
    {
        base.initUI();
        title.text = "common.recommend".T();
        Vector3 pos = title.transform.localPosition;
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            // For the Arabic build, the star is placed by half of the title's width. Other builds
            // use the full width. The 21 units is a fixed gap.
            pos.x = pos.x + title.width/2 + 21;
        }
        else
        {
            pos.x = pos.x + title.width + 21;
        }
        star.transform.localPosition = pos;
    }
}
