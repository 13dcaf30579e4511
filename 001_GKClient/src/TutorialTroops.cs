/*
 * Turns on the gather walking group and fires its "walking" animator trigger. The helper ignores
 * its argument and returns early if the group is inactive.
 */
using UnityEngine;

public class TutorialTroops : MonoBehaviour
{
    public GameObject obj3d;
    public Transform gatherWalkingGroup;

    private void ShowGather ()
    {
        gatherWalkingGroup.gameObject.SetActive (true);
        setGatherWalkingAnimation (gatherWalkingGroup);
    }

    private void setGatherWalkingAnimation (Transform general)
    {
        if (!gatherWalkingGroup.gameObject.activeSelf)
            return;

        Animator animator = gatherWalkingGroup.GetComponent<Animator> ();
        animator.SetTrigger ("walking");
    }
}
