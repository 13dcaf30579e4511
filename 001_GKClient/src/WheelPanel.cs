/*
 * Spins a wheel transform at a constant deceleration so that it stops after a chosen number of
 * segments. StartSpin records the starting z angle, works out the total travel and the
 * deceleration, and sets spinFlag. Update then sets the angle from elapsed time each frame until
 * the speed reaches zero. wheelSpinStarted and wheelSpinFinished are sent up the hierarchy at the
 * start and end of the spin. When isBlur is set, motion blur is on for the duration of the spin.
 */
using UnityEngine;

public class WheelPanel : MonoBehaviour {
    /// <summary>
    /// Deceleration in degrees per second squared, set by StartSpin; it is negative whenever
    /// targetAngle is positive.
    /// </summary>
    private float a;
    private bool spinFlag = false;
    private float passTime;
    private float targetAngle;
    private float angle;
    private float startSpinAngle;
    public Transform wheel;

    private float localEulerAnglesZ; // 缓存Z轴初始角度值
    public float v0 = 360;
    /// <summary>
    /// Each segment spans 45 degrees, so 8 segments make a full turn.
    /// </summary>
    private float eachTriangleAngle = 45;
    public bool isBlur = true;

    // 正转为  - ; 反转为  +
    // 顺时针为正转 反之为反之
    private bool isClockwise = true;

    void Start()
    {

    }
    void Update()
    {
        try
        {
            if (spinFlag)
            {
                // The speed v0 + a·t is still positive, so the angle is taken from the start angle
                // using s = v0·t + a·t²/2.
                if (v0 + a * passTime > 0)
                {
                    angle = v0 * passTime + a * passTime * passTime * 0.5f;
                    Vector3 v = wheel.localEulerAngles;
                    v.z = localEulerAnglesZ + (isClockwise ? -angle : angle);
                    wheel.localEulerAngles = v;
                    passTime += Time.deltaTime;
                }
                else
                {
                    spinFlag = false;
                    // DontRequireReceiver means no error is raised if no parent handles the
                    // message.
                    SendMessageUpwards("wheelSpinFinished", SendMessageOptions.DontRequireReceiver);
                    if (isBlur)
                    {
                        Utils.setMotionBlur(false);
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            // Any exception in the frame, such as an unassigned wheel, is logged and the next
            // frame tries again.
            Debug.Log(e.Message);
        }

    }

    /// <summary>
    /// 开始旋转
    /// </summary>
    /// <param name="targetTriangle"></param>
    public void StartSpin(int targetTriangle)
    {
        localEulerAnglesZ = wheel.localEulerAngles.z;
        // Three full turns plus the target segments plus the current z. With v0 360, target 2 and
        // z 0, that is 1080 + 90 = 1170 degrees.
        targetAngle = 360 * 3 + targetTriangle * eachTriangleAngle + localEulerAnglesZ;
        // From v² = v0² + 2as with a final speed of 0. In the example a = -360²/(2·1170) ≈ -55.4,
        // so the wheel stops after v0/|a| ≈ 6.5 s, having turned about 1170 degrees.
        a = -v0 * v0 / (2 * targetAngle);

        passTime = 0;
        spinFlag = true;
        SendMessageUpwards("wheelSpinStarted", SendMessageOptions.DontRequireReceiver);
        if (isBlur)
        {
            Utils.setMotionBlur(true);
        }
    }

    void OnDestroy()
    {
        if (isBlur)
        {
            // Also turns blur off if the panel is destroyed in the middle of a spin.
            Utils.setMotionBlur(false);
        }
    }

    public bool isSpin()
    {
        return spinFlag;
    }
}
