/*
 * At Revit startup, optionally runs the auto-launch routine under a debugger, then sets a static
 * flag telling whether notification data carries a version above the running assembly's. The flag
 * is first set from embedded resource data. A download of the configured endpoint into a temp file
 * then starts, and its completion handler sets the flag again from that file.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace alleBex
{
    internal class NotificationsApplication : IAppLifecycle
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(NotificationsApplication));

        internal static string NotificationsDataUrl { get; set; }
        /// <summary>
        /// The download target, shared with the completion handler, which reads it back from this
        /// path.
        /// </summary>
        internal static string EffectiveNotificationFile { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "alleBexNotificationData.json");
        internal static bool NewNotificationAvailable { get; set; } = false;

        public bool OnStartup(Autodesk.Revit.UI.UIControlledApplication application)
        {
            // Both settings must equal exactly "true".
            if (Debugger.IsAttached && Utility.ReadSetting("AutoLaunchAttached") == "true")
            {
                if (Utility.ReadSetting("AutoLaunchRFAWithDebug") == "true")
                {
                    Utility.AutoLaunchRFA();
                }
            }   

            CheckForNewNotifications();
            System.Net.WebClient wc = new System.Net.WebClient();
            try
            {
                // Reruns the check when the download ends: on the downloaded file, or after an
                // error or cancel on the stored data again.
                wc.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler((sender, e) => CheckForNewNotifications(e.Error == null && !e.Cancelled ? EffectiveNotificationFile : null));
                wc.DownloadFileAsync(new Uri(Utility.ReadSetting("StartupNotificationApi")), EffectiveNotificationFile);
            }
            finally
            {
                if (wc != null) ((IDisposable)wc).Dispose();
            }
            return true;
        }

        public void OnShutdown(Autodesk.Revit.UI.UIControlledApplication application)
        {
        }

        internal static void CheckForNewNotifications(string downloadedFile = null)
        {
            // A null path selects the embedded resource instead of a file; either source is
            // decoded as UTF-8 before deserializing.
            var eveNotification = Utility.DeserializeObject<alleBex.Core.Revit.Notifications.NotificationData>(System.Text.Encoding.UTF8.GetString(downloadedFile == null ? Properties.Resources.eveNotificationData : System.IO.File.ReadAllBytes(downloadedFile)), true, true);
            var newVersionHigher = eveNotification != null ? eveNotification.Version : null;
            Version installed = Assembly.GetExecutingAssembly().GetName().Version;
            NewNotificationAvailable = !string.IsNullOrEmpty(newVersionHigher) && (Version.TryParse(newVersionHigher, out Version newer) ? newer > installed : string.Compare(newVersionHigher, installed.ToString()) > 0);
            Log.Info("New notification available: " + NewNotificationAvailable + " (" + (downloadedFile ?? "stored data") + ")");
        }

    }
}
