/*
 * Research list view for city development; all behavior comes from ResearchView.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(ResearchCityDevViewMediator))]
[ContentID("researchcitydevview_content")]
public class ResearchCityDevView : ResearchView {
}
