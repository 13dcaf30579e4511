/*
 * The development skill tree's content, registered with SkillTreeViewMediator under its own
 * mediator name.
 */
using UnityEngine;
using SELSAVIO.MVC;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(SkillTreeViewMediator))]
[ContentID("skilltreeviewdevelop_content")]
public class SkillTreeViewDevelop : SkillTreeView
{
}
