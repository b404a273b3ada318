/*
 * Names the background styles a notification window can use, including motion-detected variants of
 * the indoor, outdoor and spy styles.
 */
namespace SyriRen.Evrotec.Alerts
{
    public enum NotificationWindowBackgroundType
    {
        IndoorMotionDetected,
        OutdoorMotionDetected,
        SpyMotionDetected,
        Indoor,
        Outdoor,
        Spy,
        EvrotecGeneral,
        EvrotecProblem,
        Problem,
        EmailNotification,
        ScheduleItemNotification,
    }
}
