/*
 * Hides the given object 0.2 s after its position tween finishes, but only while this troop is
 * active, because its coroutine needs an active host.
 */
using UnityEngine;
using System.Collections;

public class DrillgroundsTroop : MonoBehaviour
{
    public void onPositionTweenFinished(GameObject gameObject)
    {
        if (base.gameObject.activeInHierarchy)
        {
            StartCoroutine(hideTrail(gameObject));
        }
    }
    
    private IEnumerator hideTrail(GameObject gameObject)
    {
        yield return new WaitForSeconds(0.2f);
        gameObject.SetActive(false);
    }
}
