using UnityEngine;

/// <summary>
/// The arrival of a city or an alliance building on the map, on the object that carries its art:
/// play drops it from above onto its place, AlliedCityPlay grows it out of the ground, both over
/// the frame loop; reset stops either and puts the object back as it stands at rest (a cell
/// going back to the pool resets it).
/// </summary>
public class CityTeleportAnimation : MonoBehaviour
{
    const float DURATION = 0.6f;
    const float DROP_HEIGHT = 300f;

    enum Mode { None, Drop, Grow }

    Vector3 restPosition;
    Vector3 restScale;
    bool rested;
    Mode mode = Mode.None;
    float elapsed;

    /// <summary>The city lands: it falls from DROP_HEIGHT above its place.</summary>
    public void play()
    {
        Begin(Mode.Drop);
    }

    /// <summary>A building raised for the alliance: it grows from nothing to its size.</summary>
    public void AlliedCityPlay()
    {
        Begin(Mode.Grow);
    }

    public void reset()
    {
        if (rested)
        {
            transform.localPosition = restPosition;
            transform.localScale = restScale;
        }
        mode = Mode.None;
    }

    void Begin(Mode next)
    {
        reset();
        restPosition = transform.localPosition;
        restScale = transform.localScale;
        rested = true;
        mode = next;
        elapsed = 0f;
        Sample(0f);
    }

    void Update()
    {
        if (mode == Mode.None)
            return;
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / DURATION);
        Sample(t);
        if (t >= 1f)
            reset();
    }

    /// <summary>t runs 0..1; the move eases in, as a fall does.</summary>
    void Sample(float t)
    {
        if (mode == Mode.Drop)
            transform.localPosition = restPosition + new Vector3(0f, DROP_HEIGHT * (1f - t * t), 0f);
        else if (mode == Mode.Grow)
            transform.localScale = restScale * t;
    }
}
