// Stand-in for the EasyTouch input plug-in, not the plug-in: the component that stands in the main
// scene (MainGame.touch). Each frame it reads the engine's Input, the mouse (which the first finger
// moves, as the engine simulates it from touches), and raises its one-finger events, for a lone finger:
// On_DragStart once the finger has gone more than 24 pixels from where it came down, then On_Drag as it
// moves; on its lift On_DragEnd after a drag, else On_SimpleTap, and then On_TouchUp, with the object
// that a ray through the main camera hits there. Once a second finger comes down (Input.touchCount), the
// touch is a pinch, which the game's cameras take: a drag begun ends there (On_DragEnd), and the touch
// raises no more events, no tap and no touch-up at its lift.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public delegate void SimpleTapHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void DragStartHandler(Gesture gesture);
    public delegate void DragHandler(Gesture gesture);
    public delegate void DragEndHandler(Gesture gesture);

    public static event SimpleTapHandler On_SimpleTap;
    public static event TouchUpHandler On_TouchUp;
    public static event DragStartHandler On_DragStart;
    public static event DragHandler On_Drag;
    public static event DragEndHandler On_DragEnd;

    private bool down, dragging, pinched;
    private Vector2 start, last;

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Vector2 position = Input.mousePosition;
            if (!down)
            {
                down = true;
                dragging = pinched = false;
                start = last = position;
            }
            if (Input.touchCount > 1 && !pinched)
            {
                pinched = true;
                if (dragging && On_DragEnd != null) On_DragEnd(new Gesture { position = last, startPosition = start });
            }
            if (pinched) return;
            if (!dragging && Vector2.Distance(position, start) > 24)
            {
                dragging = true;
                if (On_DragStart != null) On_DragStart(new Gesture { position = position, startPosition = start });
            }
            if (dragging && position != last && On_Drag != null) On_Drag(new Gesture { position = position, startPosition = start });
            last = position;
            return;
        }
        if (!down) return;
        down = false;
        if (pinched) return;
        Gesture up = new Gesture { position = last, startPosition = start };
        RaycastHit hit;
        if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(last), out hit)) up.pickedObject = hit.collider.gameObject;
        if (dragging)
        {
            if (On_DragEnd != null) On_DragEnd(up);
        }
        else if (On_SimpleTap != null) On_SimpleTap(up);
        if (On_TouchUp != null) On_TouchUp(up);
    }
}

/// <summary>
/// One touch as EasyTouch reports it: where it is, where it began, and the object under it.
/// </summary>
public class Gesture
{
    public UnityEngine.Vector2 position;
    public UnityEngine.Vector2 startPosition;
    public UnityEngine.GameObject pickedObject;
}
