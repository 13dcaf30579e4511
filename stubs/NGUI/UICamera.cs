// Stand-in for the NGUI UI kit's UICamera: the UI's input. The first enabled UICamera reads the
// mouse (or the first touch, as the engine reports it) each frame, casts it into the scene and
// sends "OnPress", "OnDrag" and "OnClick" to the object hit, as the widgets expect.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch,
    }

    /// <summary>The enabled UI cameras, the first one reading the input.</summary>
    public static List<UICamera> list = new List<UICamera>();
    /// <summary>The object under the pointer at the last cast.</summary>
    public static GameObject hoveredObject;
    /// <summary>What the last cast hit.</summary>
    public static RaycastHit lastHit;
    /// <summary>The movement of the drag being sent, in screen pixels.</summary>
    public static Vector2 currentDrag;

    /// <summary>The layers whose objects get this camera's events (the engine's LayerMask, its bits here).</summary>
    public int eventReceiverMask = -1;
    public bool useMouse = true;
    public bool useTouch = true;

    private static UICamera mCurrent;
    private static GameObject mPressed;
    private static Vector3 mLastPos;
    private static bool mDragged;

    /// <summary>The camera sending the current event, else the first UI camera.</summary>
    public static UICamera current
    {
        get { return mCurrent != null ? mCurrent : (list.Count > 0 ? list[0] : null); }
    }

    public static Camera currentCamera
    {
        get { return current != null ? current.GetComponent<Camera>() : null; }
    }

    public static Camera mainCamera
    {
        get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
    }

    /// <summary>Whether go is being pressed now.</summary>
    public static bool IsPressed(GameObject go)
    {
        return go != null && mPressed == go;
    }

    /// <summary>Casts a screen point through the UI cameras; true where it hit something, which
    /// becomes hoveredObject and lastHit. Each camera hits the objects of the layers it shows and takes events from.</summary>
    public static bool Raycast(Vector3 inPos)
    {
        foreach (UICamera cam in list)
        {
            Camera c = cam.GetComponent<Camera>();
            if (c == null) continue;
            RaycastHit hit;
            if (Physics.Raycast(c.ScreenPointToRay(inPos), out hit, float.PositiveInfinity, c.cullingMask & cam.eventReceiverMask))
            {
                lastHit = hit;
                hoveredObject = hit.collider.gameObject;
                return true;
            }
        }
        hoveredObject = null;
        return false;
    }

    protected virtual void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
        if (mCurrent == this) mCurrent = null;
    }

    protected virtual void Update()
    {
        if (list.Count == 0 || list[0] != this || (!useMouse && !useTouch)) return;
        Vector3 pos = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            Raycast(pos);
            mPressed = hoveredObject;
            mLastPos = pos;
            mDragged = false;
            Notify(mPressed, "OnPress", true);
        }
        else if (Input.GetMouseButton(0) && mPressed != null && pos != mLastPos)
        {
            currentDrag = new Vector2(pos.x - mLastPos.x, pos.y - mLastPos.y);
            mLastPos = pos;
            mDragged = true;
            Notify(mPressed, "OnDrag", currentDrag);
        }
        if (Input.GetMouseButtonUp(0) && mPressed != null)
        {
            GameObject pressed = mPressed;
            Notify(pressed, "OnPress", false);
            Raycast(pos);
            if (!mDragged && hoveredObject == pressed) Notify(pressed, "OnClick", null);
            mPressed = null;
        }
    }

    private void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null) return;
        mCurrent = this;
        try
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
        finally
        {
            mCurrent = null;
        }
    }
}
