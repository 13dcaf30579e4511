// Stand-in for the NGUI UI kit's NGUITools: helpers on the object tree (children, layers, active
// state, cameras).
using UnityEngine;

public static class NGUITools
{
    /// <summary>A new child object of parent, on parent's layer, holding a new T.</summary>
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go.AddComponent<T>();
    }

    /// <summary>Puts go and everything below it on layer.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
    }

    /// <summary>Whether mb is enabled on an active object.</summary>
    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    /// <summary>The UI camera (else the main camera) that draws the layer, or null.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (UICamera uiCam in UICamera.list)
        {
            Camera cam = uiCam.GetComponent<Camera>();
            if (cam != null && (cam.cullingMask & mask) != 0) return cam;
        }
        Camera main = Camera.main;
        return main != null && (main.cullingMask & mask) != 0 ? main : null;
    }
}
