/*
 * Research list view for city defense; all behavior comes from ResearchView.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(ResearchCityDefViewMediator))]
[ContentID("researchcitydefview_content")]
public class ResearchCityDefView : ResearchView {
	//主城防御
}
