namespace alleBex.Core.Revit.Notifications
{
    /// <summary>The notification data: the version of the add-in that it announces.</summary>
    public class NotificationData
    {
        public string Version { get; set; }
    }
}
