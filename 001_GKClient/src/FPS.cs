/*
 * Sets the application's target frame rate to 30 when this component wakes.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    float updateInterval = 0.5f;
    float accum = 0.0f;
    int frames = 0;
    float timeleft;
    string lastFps;

    private void Awake()
    {
        Application.targetFrameRate = 30;
    }
}
