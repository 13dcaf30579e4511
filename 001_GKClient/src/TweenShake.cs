using UnityEngine;

/// <summary>
/// Shakes its object to draw the eye (a tip, a free count): added with AddComponent, it rocks the
/// object about its z axis now and again, each shake an iTween value run on the frame loop, until
/// the component is destroyed; then the object stands as it was.
/// </summary>
public class TweenShake : MonoBehaviour
{
    const string TWEEN_NAME = "TweenShake";
    const float ANGLE = 15f;
    const float SHAKE_TIME = 0.6f;
    const float PAUSE = 1.2f;
    const int SWINGS = 3;

    Vector3 startAngles;
    bool shaking;

    void Start()
    {
        startAngles = transform.localEulerAngles;
        shaking = true;
        Shake(0f);
    }

    void Shake(float delay)
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "name", TWEEN_NAME,
            "from", 0f,
            "to", 1f,
            "time", SHAKE_TIME,
            "delay", delay,
            "onupdate", "OnShakeUpdate",
            "onupdatetarget", gameObject,
            "oncomplete", "OnShakeComplete",
            "oncompletetarget", gameObject));
    }

    /// <summary>t runs 0..1 over one shake: SWINGS swings that die down to rest.</summary>
    void OnShakeUpdate(float t)
    {
        float angle = ANGLE * (1f - t) * Mathf.Sin(t * SWINGS * 2f * Mathf.PI);
        transform.localEulerAngles = startAngles + new Vector3(0f, 0f, angle);
    }

    void OnShakeComplete()
    {
        transform.localEulerAngles = startAngles;
        if (shaking)
            Shake(PAUSE);
    }

    void OnDestroy()
    {
        if (!shaking)
            return;
        shaking = false;
        iTween.StopByName(gameObject, TWEEN_NAME);
        transform.localEulerAngles = startAngles;
    }
}
