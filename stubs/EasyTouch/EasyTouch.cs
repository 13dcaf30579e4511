// Stand-in for the EasyTouch input plug-in, not the plug-in: its touch events, raised by whoever
// reads the input (the program's start or a test) through the Raise methods.
public class EasyTouch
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

    public static void RaiseSimpleTap(Gesture gesture) { if (On_SimpleTap != null) On_SimpleTap(gesture); }
    public static void RaiseTouchUp(Gesture gesture) { if (On_TouchUp != null) On_TouchUp(gesture); }
    public static void RaiseDragStart(Gesture gesture) { if (On_DragStart != null) On_DragStart(gesture); }
    public static void RaiseDrag(Gesture gesture) { if (On_Drag != null) On_Drag(gesture); }
    public static void RaiseDragEnd(Gesture gesture) { if (On_DragEnd != null) On_DragEnd(gesture); }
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
