/*
 * Content view for craft research, tied by attributes to ResearchCraftViewMediator.
 */
using SELSAVIO.MVC;
using UnityEngine;

[ContentID("researchcraftview_content")]
[RegisterAttribute(typeof(ResearchCraftViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ResearchCraftView : ResearchView
{
}
