// Stand-in for the Unity engine's iOS NotificationServices (not the engine): there is no iOS device
// here; registering records the types asked for.
namespace UnityEngine.iOS
{
    public static class NotificationServices
    {
        internal static LocalNotificationType s_Registered;

        public static void RegisterForLocalNotificationTypes(LocalNotificationType notificationTypes)
        {
            s_Registered = notificationTypes;
        }
    }
}
