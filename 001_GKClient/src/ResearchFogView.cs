/*
 * Content view for fog research, tied to ResearchFogViewMediator.
 */
using SELSAVIO.MVC;
using UnityEngine;

[ContentID("researchfogview_content")]
[RegisterAttribute(typeof(ResearchFogViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ResearchFogView : ResearchView
{
}
