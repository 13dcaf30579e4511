/*
 * Shows a report row for an invalid attack on a monster or barbarian camp. SetData first sets the
 * shared captions, the hidden new flag and a default icon, then branches on the content's runtime
 * type to fill the coordinates, time and description. Content of any other type leaves those
 * fields unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GKClient;
using SELSAVIO;

public class NoMonsterListItem : ViewListItem
{
    public static string TypeName = "NoMonsterListItem";
    public override string Type { get { return TypeName; } }

    public UILabel lblResType;
    public LinkButton linkCoord;
    public UILabel lblTime;
    public GameObject newFlag;
    public UILabel lblFlag;
    public UITexture ico_monster;
    public UILabel lblDesc;

    public void Awake()
    {
       
    }

    public void SetData(MessageContentVO vo)
    {
        lblFlag.text = SELSAVIO.I18N.I18n.T("common.new");
        // The new flag is hidden every time; only its caption is localized here.
        newFlag.gameObject.SetActive(false);
        lblResType.text = SELSAVIO.I18N.I18n.T("dialogs.message.monster.invalidattack");
        ico_monster.mainTexture =PlayerProxy.Instance.loadIcoTexture(0);
        // MonsterContent is tested first, then ReportContent; each supplies a different
        // description key and parameters.
        if (vo is MonsterContent)
        {
            MonsterContent content = vo as MonsterContent;
            SetLinkcoord(content.x, content.y);
            lblTime.text = content.formatTime();
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["monster"] = content.monsterName;
            param["level"] = content.level;
            lblDesc.text = SELSAVIO.I18N.I18n.T("dialogs.message.monster.invaliddesc", param);
        }
        else if (vo is ReportContent)
        {
            ReportContent content = vo as ReportContent;
            SetLinkcoord(content.x, content.y);
            lblTime.text = content.formatTime();
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["level"] = content.campsite_level;
            lblDesc.text = SELSAVIO.I18N.I18n.T("dialogs.message.barbariancamp.invaliddesc", param);
        }
    }

    void SetLinkcoord(int x, int y)
    {
        //把linkCoord定位放到monsterName后面
        Vector3 pos = linkCoord.transform.localPosition;
        // Places the link 10 units after the title's right edge; the title text must already be
        // set so that its width is current.
        pos.x = lblResType.transform.localPosition.x + lblResType.width + 10;
        linkCoord.transform.localPosition = pos;
        linkCoord.SetLinkText(x, y, -1);
        // Remove-then-add keeps a single subscription when the row is reused.
        linkCoord.OnLinkHandler -= OnLinkHandler;
        linkCoord.OnLinkHandler += OnLinkHandler;
    }

    private void OnLinkHandler(int x, int y, int kingdomID)
    {
        MapProxy.Instance.SafeGoToMap(x, y);
    }

    
}
