/*
 * The monster skill tree's content; its class name keeps its mediator's name apart.
 */
using UnityEngine;
using SELSAVIO.MVC;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(SkillTreeViewMediator))]
[ContentID("skilltreeviewmonster_content")]
public class SkillTreeViewMonster : SkillTreeView
{
}
