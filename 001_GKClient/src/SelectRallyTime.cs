/*
 * Empty content registered as "select_rally_time" with its mediator.
 */
using UnityEngine;

using SELSAVIO;
using SELSAVIO.MVC;

[RegisterAttribute(typeof(SelectRallyTimeMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentID("select_rally_time")]
public class SelectRallyTime : GKContent
{

}
