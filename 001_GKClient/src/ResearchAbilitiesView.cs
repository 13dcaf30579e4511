/*
 * Research list view for abilities; all behavior comes from ResearchView.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(ResearchAbilitiesViewMediator))]
[ContentID("researchabilitiesview_content")]
public class ResearchAbilitiesView : ResearchView {
}
