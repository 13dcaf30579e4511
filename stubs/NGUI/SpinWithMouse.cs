// Stand-in for the NGUI UI kit's SpinWithMouse: dragging on its object turns target (else the
// object itself) about the vertical axis, by half a degree a pixel of sideways drag.
using UnityEngine;

public class SpinWithMouse : MonoBehaviour
{
    public Transform target;

    void OnDrag(Vector2 delta)
    {
        Transform t = target != null ? target : transform;
        t.localRotation = Quaternion.Euler(0f, -0.5f * delta.x, 0f) * t.localRotation;
    }
}
