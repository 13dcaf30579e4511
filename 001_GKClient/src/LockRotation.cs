/*
 * Keeps the object's world rotation fixed at its Awake value by writing it back after each frame's
 * Update calls.
 */
using UnityEngine;

public class LockRotation : MonoBehaviour
{
    private Quaternion rotation;

    private void Awake()
    {
        rotation = transform.rotation;
    }

    private void LateUpdate()
    {
        transform.rotation = rotation;
    }
}
