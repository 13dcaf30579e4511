/*
 * Drives the city dragon through a cycle of idle, random gesture, flight and landing animations.
 * Each enable restores the saved rotation and position, resets the path, plays idle and starts a
 * repeating timer. The timer crossfades a random clip every 8 s and returns to idle near the
 * clip's end. After more than 22 clips the timer stops, and the dragon starts its path, lifts off
 * and flies around. PathMovingChanged, keyed on the path's node index, tilts the head into turns,
 * schedules the landing near the last node and restarts the idle cycle at node 1. Tapping the
 * dragon slot opens the dragon dialog.
 */
using UnityEngine;

public class DragonPoint: MonoBehaviour
{
    /// <summary>
    /// Seconds between random clips, which is also the delay before the first one.
    /// </summary>
    private const float RANDOM_ANI_REPEAT_SPACE = 8;
    private const float CROSS_FADE_DURATION = 0.2f;
    /// <summary>
    /// Follow-up animations are scheduled at 88% of a clip's length, so the next crossfade starts
    /// before the clip ends. For example, a 2 s clip queues its follow-up at 1.76 s.
    /// </summary>
    private const float ANI_TIME_PERCENT = 0.88f;

	public GameObject dragonSlot;
	public Animator dragonAni;
    public PathMoving3D dragonMoving;
    public GameObject dragonShadow;

	/// <summary>
	/// Identity means the rotation has not been captured yet. The first enable stores the move
	/// object's rotation here, and later enables restore it.
	/// </summary>
	private Quaternion dragonRotation = Quaternion.identity;
    private Vector3 resSelfRotation;
    private TweenRotation revolution;
    private int randomAniRepeatCount;

    private void Awake()
	{
        resSelfRotation = new Vector3(0, 180, 0);
        revolution = dragonMoving.moveObject.GetComponent<TweenRotation>();

        dragonMoving.InitPath();    
    }
    
	void OnEnable()
	{
		EasyTouch.On_TouchUp += OnClickSlot;
        EnabelPlayAnimation();
	}
    
	void OnDisable()
	{
		EasyTouch.On_TouchUp -= OnClickSlot;

        // Cancels every pending Invoke, so a disabled dragon does not keep switching animations.
        this.CancelInvoke();
	}
    
	private void OnClickSlot(Gesture gesture)
	{
		if (gesture.pickedObject != null && dragonSlot != null &&
            gesture.pickedObject.name == dragonSlot.name)
        {
            DragonProxy.Instance.OpenDragonDialog(DragonProxy.Instance.getDefaultDragon());
		}
	}
    
    private void EnabelPlayAnimation()
	{
        if (dragonRotation == Quaternion.identity)
        {
            dragonRotation = dragonMoving.moveObject.localRotation;
        }
        dragonMoving.moveObject.localRotation = dragonRotation;
        dragonMoving.moveObject.localPosition = Vector3.zero;

        // 动画开始前初始化
        dragonMoving.InitMoveObject();
       
        playSelfRotation(dragonAni.GetComponent<TweenRotation>().from, resSelfRotation, 0.1f);
	
        StartPlayAnimation();
	}

	private void StartPlayAnimation(bool isIdle = true)
    {
        // Does nothing while the path is playing, so the idle cycle starts only once the movement
        // has stopped.
        if (!dragonMoving.isPlaying())
        {
            // Turns the move object back to the saved rotation if the flight left it facing
            // another way.
            if (dragonMoving.moveObject.localRotation != dragonRotation)
            {
                playRevolution(dragonMoving.moveObject.localRotation.eulerAngles, dragonRotation.eulerAngles);
            }
            dragonShadow.SetActive(true);
            if (isIdle)
            {
                PlayDragonIdle();
            }
            randomAniRepeatCount = 0;
            // Prevents scheduling a second timer while one is already running.
            if (!IsInvoking("RandomPlayDragonAnimation"))
            {
                InvokeRepeating("RandomPlayDragonAnimation", RANDOM_ANI_REPEAT_SPACE, RANDOM_ANI_REPEAT_SPACE);
            }
        }
    }

    private void RandomPlayDragonAnimation()
    {
        string aniName = "";
        // The integer form of Range(0, 4) returns 0 to 3, so the default branch is not reached.
        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0 :
                aniName = "Casual_1";
                break;
            case 1 :
                aniName = "Shake_Hands";
                break;
            case 2 :
                aniName = "Casual_2";
                break;
            case 3 :
                aniName = "Head_Pat";
                break;
            default :
                aniName = "Shake_Hands";
                break;
        }
        dragonAni.CrossFade(aniName, CROSS_FADE_DURATION);
        float length = Utils.GetClipLength(dragonAni, aniName) * ANI_TIME_PERCENT;
        Invoke("PlayDragonIdle", length);

        randomAniRepeatCount++;
        // StartPlayAnimation resets the counter, so after 23 clips the dragon waits 4 s and then
        // starts moving.
        if (randomAniRepeatCount > 22)
        {
            CancelInvoke("RandomPlayDragonAnimation");
            Invoke("PlayDragonMoving", 4f);
        }
    }

    private void PlayDragonIdle()
    {
        dragonAni.CrossFade("Idle", CROSS_FADE_DURATION);
    }

    private void PlayDragonMoving()
    {
        // Starts the path, then lift-off 2 s later. The shadow is hidden when lift-off begins.
        dragonMoving.Play();
        Invoke("PlayFlyStart", 2f);
    }

    private void PlayFlyStart()
    {
        dragonAni.CrossFade("Fly_start", CROSS_FADE_DURATION);
        float length = Utils.GetClipLength(dragonAni, "Fly_start") * ANI_TIME_PERCENT;
        Invoke("PlayFlyAround", length);
        dragonShadow.SetActive(false);
    }

    private void PlayFlyAround()
    {
        dragonAni.CrossFade("Fly_Around", CROSS_FADE_DURATION);
    }
    
	public void PathMovingChanged()
	{
        Vector3 rotation = dragonAni.transform.localRotation.eulerAngles;
        Vector3 to = rotation;
        // At node 1 the ground cycle restarts without replaying idle, since the landing already
        // queues it.
        if (dragonMoving.getNodeIndex() == 1)
        {
            //还原面部的朝向
            to.z = 0;
            StartPlayAnimation(false);
        }
        else if (dragonMoving.isLastNote())
        {
            //还原面部的朝向
            to.z = 0;
            float time = dragonMoving.toTargetTime();
            float flyDownLength = Utils.GetClipLength(dragonAni, "Fly_down") * ANI_TIME_PERCENT;
            // Schedules Fly_down so that it ends about when the target is reached. For example, 3
            // s to the target and a 1 s clip (0.88 s after scaling) give a 2.12 s delay, and a
            // negative result becomes 0.
            float delay = Mathf.Max(time - flyDownLength, 0);
            Invoke("PlayFlyDown", delay);
        }
        else
        {
            //改变面部的朝向，更生动
            to.z = (dragonMoving.isAnticlockwise() ? -0.6f : 0.6f) * dragonMoving.getRotateAngle();
        }

        // Maps angles above 180 to negative values, for example 350 to −10, so the tween to a
        // small z turns the short way.
        if (rotation.z > 180)
        {
            rotation.z = rotation.z - 360;
        }

        // The head tilt finishes in 70% of the time to the next node.
        playSelfRotation(rotation, to, dragonMoving.toTargetTime() * 0.7f);
	}

    private void PlayFlyDown()
    {
        dragonAni.CrossFade("Fly_down", CROSS_FADE_DURATION);
        float length = Utils.GetClipLength(dragonAni, "Fly_down") * ANI_TIME_PERCENT;
        Invoke("PlayDragonIdle", length);
    }

    private void playSelfRotation(Vector3 from, Vector3 to, float duration)
    {
        // Reuses the single TweenRotation on the animator object, restarting it from the new from
        // value.
        TweenRotation rotationTween = dragonAni.GetComponent<TweenRotation>();
        rotationTween.from = from;
        rotationTween.to = to;
        rotationTween.duration = duration;
        rotationTween.ResetToBeginning();
        rotationTween.PlayForward();
    }
    private void playRevolution(Vector3 from, Vector3 to)
    {
        revolution.from = from;
        revolution.to = to;
        revolution.ResetToBeginning();
        revolution.PlayForward();
    }
}
