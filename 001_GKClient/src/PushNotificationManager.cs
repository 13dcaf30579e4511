/*
 * Tells AndroidLocalNotification the app is running whenever Unity reports it unpaused, and not
 * running while paused.
 */
using UnityEngine;

public class PushNotificationManager : MonoBehaviour
{
    public void OnApplicationPause(bool paused)
    {
        AndroidLocalNotification.SetAppRunning(!paused);
    }
}
