/*
 * Mediates the research info panel. On creation it takes the ResearchNode passed in, titles the
 * window with that research's name and fills the view. Afterwards it re-runs initData on the same
 * node when resources change, a worker finishes, or the player's research levels change.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class ResearchInfoViewMediator : GKContentMediator
{
    public new const string NAME = "ResearchInfoViewMediator";

    /// <summary>
    /// Shared with the view's initData; playerResearchChange updates its level in place before
    /// re-rendering.
    /// </summary>
    private ResearchNode researchNode;

    public ResearchInfoViewMediator(object viewComponent) : base(ResearchInfoViewMediator.NAME, viewComponent) { }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        // A direct cast, so data of another type throws InvalidCastException.
        researchNode = (ResearchNode)data;
        SetTitle(ResearchProxy.Instance.getResearchName(researchNode.ID));
        ResearchInfoView.initData(researchNode);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>() {
            { "resource_change",new Action<INotification>(ResourceChange)},
            { "player_research_change",new Action<INotification>(playerResearchChange)},
            { "finishworker",new Action<INotification>(ResourceChange)},
        };
    }

    /// <summary>
    /// Also handles finishworker, so gold prices and the worker bar refresh whenever either event
    /// arrives.
    /// </summary>
    private void ResourceChange(INotification obj)
    {
        if (ResearchInfoView == null)
        {
            return;
        }
        ResearchInfoView.initData(researchNode);
    }
    private void playerResearchChange(INotification obj)
    {
        // Refreshes only while this content is the one the window shows. The level comes from the
        // proxy's map for this research type, keyed by ID string; an ID missing from the map means
        // level 0.
        if (ResearchInfoView != null && ResearchInfoView.window != null && ResearchInfoView.window.CurrentContentId == "researchinfoview_content")
        {
            Dictionary<string, int> research = ResearchProxy.Instance.getResearchsByType(researchNode.Type);
            String IdStr = (researchNode.ID).ToString();
            if (research.ContainsKey(IdStr))
            {
               researchNode.set(researchNode.ID, research[IdStr], researchNode.Type,false,true);
            }
            else
            {
                researchNode.set(researchNode.ID, 0, researchNode.Type, false,true);
            }
            ResearchInfoView.initData(researchNode);
        }
    }

    //--------- Accessors ------------------------
    public ResearchInfoView ResearchInfoView { get { return ViewComponent as ResearchInfoView; } }
}
