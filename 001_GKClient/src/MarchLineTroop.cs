/*
 * Exposes four Transform groups, for soldiers and heroes, walking and attacking.
 */
using UnityEngine;

public class MarchLineTroop : MonoBehaviour
{
    public Transform soldierWalkingGroup;
    public Transform heroWalkingGroup;
    public Transform soldierAttackingGroup;
    public Transform heroAttackingGroup;
}
