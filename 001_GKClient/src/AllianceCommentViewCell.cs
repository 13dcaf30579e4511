/*
 * One recycled row of the comment list. Setting Data rebinds its name, time, text, blacklist
 * overlay, badge or avatar, edit button and translation icon. The cell owns an AllianceCommentOp
 * pop-up that is toggled by the edit button. Copy, View and Block act on the bound comment. Block
 * and translation requests, and closing every pop-up, go up to AllianceCommentView through
 * SendMessageUpwards.
 */
using System;
using SELSAVIO;
using GKClient;
using UnityEngine;

public class AllianceCommentViewCell : ViewListItem
{
    /// <summary>
    /// The list view uses this key to pool and reuse cells, and Type returns it.
    /// </summary>
    public static string TypeName = "AllianceCommentViewCell";
    public UILabel lblleftTime;
    public UILabel lblUserName;
    public UILabel lblComment;
    public AllianceBadge badge;

    public UITexture avatar;
    public GameObject avatarGroup;
    public UISprite black;

    private AllianceComment _allianceComment;
    public TranslationIcon _translationIcon;


    #region Alliance Comment Edit Options
    public AllianceCommentOp CommentOp;
    public UIButton btnEdit;
    #endregion

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public override object Data
    {
        get
        {
            return data;
        }
        set
        {
            data = null;
            data = value;
            // Recycled cells are rebound here, so SetData has to reset every widget rather than
            // rely on earlier state.
            SetData(data as AllianceComment);
        }
    }

    public void SetData(AllianceComment _Comment)
    {
        _allianceComment = _Comment;
        
        SetTranslation();
        lblUserName.text = _allianceComment.GetName();
        lblleftTime.text = Utils.FormatTime(_allianceComment.sendtime);
        // The translation is shown only when it is both toggled on and already fetched.
        if(_allianceComment.isShowTranslation && _allianceComment.hasTranslation)
        {
            lblComment.text = _allianceComment.translation_msg;
        }
        else
        {
            lblComment.text = _allianceComment.source_msg;
        }
        
        if (_allianceComment.IsInBlackList)
        {
            black.gameObject.SetActive(true);
        }
        else
        {
            black.gameObject.SetActive(false);
        }
        // The same badge field serves either as alliance badge data or, converted to an int, as a
        // player icon id.
        if (_allianceComment.isShowBadge())
        {
            badge.gameObject.SetActive(true);
            avatarGroup.gameObject.SetActive(false);
            badge.SetBadge(new AllianceBadgeVO(_Comment.badge));
        }
        else
        {
            avatarGroup.gameObject.SetActive(true);
            badge.gameObject.SetActive(false);
            PlayerProxy.Instance.loadIconTexture(Convert.ToInt32(_Comment.badge), (x) =>
            {
                avatar.mainTexture = x;
            });
        }
        btnEdit.gameObject.SetActive(_Comment.GetOperationPermission());
        // Closes any pop-up left open from the comment that this recycled cell showed before.
        HideEdit();
    }

    /// <summary>
    /// 隐藏信息编辑框
    /// </summary>
    public void HideEdit()
    {
        btnEdit.normalSprite = "alliance_menu_ranknew_btn";
        CommentOp.HideWin();
    }

    public void OnClickEdit()
    {
        // A second click closes the pop-up. Otherwise HideAllEdit closes every pop-up, this one
        // included, before this one opens. The button sprite swaps to show the state.
        if (CommentOp.gameObject.activeSelf)
            HideEdit();
        else
        {
            gameObject.SendMessageUpwards("HideAllEdit");
            CommentOp.ShowWin(btnEdit.gameObject, _allianceComment.GetBlackPermission());
            btnEdit.normalSprite = "alliance_menu_rank_btn";
        }
    }

    public void OnClickComment()
    {
        gameObject.SendMessageUpwards("HideAllEdit");
    }

    public void OnClickView()
    {
        NetProxy.Instance.OnGetOtherPlayerInfo(_allianceComment.playerid);
        HideEdit();
    }

    public void OnClickCopy()
    {
        ClipboardManager.CopyToClipboard(_allianceComment.source_msg);
        HideEdit();
    }

    public void OnClickBlock()
    {
        // Sends {id, kind} upward: the alliance id and 2 when the comment came from an alliance,
        // otherwise the player id and 1. For example, a from_allianceid of 77 gives {77, 2}.
        gameObject.SendMessageUpwards("OnBlockUser", 
            new long[] { _allianceComment.from_allianceid > 0 ? _allianceComment.from_allianceid : _allianceComment.playerid,
                _allianceComment.from_allianceid > 0 ? 2 : 1 });
        HideEdit();
    }

    public void SetTranslation()
    {
        _translationIcon.SetData(_allianceComment);
        _translationIcon.RefreshUI();
    }

    public void OnClickTranslation()
    {
        // While a request is pending, clicks are ignored. An existing translation only flips which
        // text is shown. Otherwise the comment is marked as translating and its source text,
        // md5Key and language go up to the view.
        if(_allianceComment.isTranslating)   return;
        if(_allianceComment.hasTranslation)
        {
            _allianceComment.isShowTranslation = !_allianceComment.isShowTranslation;
            if(_allianceComment.isShowTranslation)
            {
                lblComment.text = _allianceComment.translation_msg;
            }
            else
            {
                lblComment.text = _allianceComment.source_msg;
            }
            _translationIcon.UpdateTranslationState();
        }
        else
        {
            _allianceComment.isTranslating = true;
            _translationIcon.PlayAnimation();
            gameObject.SendMessageUpwards("ClickTranslation",new string[]{_allianceComment.source_msg, _allianceComment.md5Key,_allianceComment.from_lang});
        }
    }
}
