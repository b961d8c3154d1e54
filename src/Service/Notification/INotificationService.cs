/*
 * Schedules a notification from a message and an int time, and clears notifications.
 */
namespace Planet.Service.Notification
{
    public interface INotificationService
    {
        void ScheduleNotification(string message, int time);

        void ClearNotifications();
    }
}
