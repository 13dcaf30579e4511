/*
 * A lord log tab that keeps all of ActivityTabLogView's behaviour and only adds registration of
 * its mediator.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[Register(typeof(ActivityLordViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ActivityLordView : ActivityTabLogView {

	
}
