/*
 * Content view for military research, tied to ResearchMilitaryViewMediator.
 */
using SELSAVIO.MVC;
using UnityEngine;

[ContentID("researchmilitaryview_content")]
[RegisterAttribute(typeof(ResearchMilitaryViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ResearchMilitaryView : ResearchView
{
}
