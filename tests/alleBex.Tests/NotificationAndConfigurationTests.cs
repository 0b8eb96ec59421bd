/*
 * Tests the startup notification check and how configurations load and persist.
 * StartWithNotificationsAt points the notification setting in the add-in assembly's config file at
 * a URL and starts and stops a host. It always writes the original config back, even if the start
 * fails. NewNotificationAvailable is static, so it is read after shutdown.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using alleBex.Core.Revit.Points;
using Autodesk.Revit.DB;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class NotificationAndConfigurationTests
    {
        /// <summary>Starts the host with the notification setting pointing at <paramref name="url"/>, and waits until the download's check has run.</summary>
        private static void StartWithNotificationsAt(string url)
        {
            // The settings sit in the .config file beside the assembly, as add elements holding a
            // key and a value.
            string settings = typeof(NotificationsApplication).Assembly.Location + ".config";
            string original = File.ReadAllText(settings);
            XDocument document = XDocument.Parse(original);
            foreach (XElement setting in document.Descendants("add"))
            {
                if ((string)setting.Attribute("key") == "StartupNotificationApi")
                {
                    setting.SetAttributeValue("value", url);
                }
            }
            File.WriteAllText(settings, document.ToString());
            // Deleting the notification file first lets its reappearance show that the check has
            // run.
            File.Delete(NotificationsApplication.EffectiveNotificationFile);
            try
            {
                AddinHost host = HostSession.Start();
                // Polls every 50 ms for up to 100 tries, about five seconds, then waits 200 ms
                // more before shutting down.
                for (int wait = 0; wait < 100 && !File.Exists(NotificationsApplication.EffectiveNotificationFile); wait++)
                {
                    Thread.Sleep(50);
                }
                Thread.Sleep(200);
                host.Shutdown();
            }
            finally
            {
                File.WriteAllText(settings, original);
            }
        }

        [Fact]
        public void TheDownloadedNotificationDataSetsTheFlagByItsVersion()
        {
            string data = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(data, "{\"Version\":\"9.0.0.0\"}");
            StartWithNotificationsAt(new Uri(data).AbsoluteUri);
            Assert.True(NotificationsApplication.NewNotificationAvailable);
            File.WriteAllText(data, "{\"Version\":\"0.9.0.0\"}");
            StartWithNotificationsAt(new Uri(data).AbsoluteUri);
            Assert.False(NotificationsApplication.NewNotificationAvailable);
            File.WriteAllText(data, "{\"Version\":\"9.0.0.0\"}");
            // The URL names a file that does not exist, so although the written data is newer the
            // flag ends false.
            StartWithNotificationsAt(new Uri(data + ".missing").AbsoluteUri);
            Assert.False(NotificationsApplication.NewNotificationAvailable);
        }

        [Fact]
        public void AConfigurationComesFromItsFileThenItsDefaultsAndStaysInTheDocument()
        {
            AddinHost host = HostSession.Start();
            var data = new PointCoordinateSystemData();
            string file = data.GetConfigurationPath();
            // OriginPoint is written by its number, and the test expects 2 to read as SurveyPoint.
            File.WriteAllText(file, "{\"OriginPoint\":2,\"UseTrueNorth\":true}");
            try
            {
                Assert.Equal(OriginPoint.SurveyPoint, host.Document.LoadConfiguration<PointCoordinateSystemData>().OriginPoint);
            }
            finally
            {
                File.Delete(file);
            }
            // The file is gone, yet UseTrueNorth stays true, because the first load kept the
            // configuration in the document.
            Assert.True(host.Document.LoadConfiguration<PointCoordinateSystemData>().UseTrueNorth);
            host.Document.Save();
            Document reopened = host.Application.OpenDocumentFile(host.Document.PathName);
            // Saving and reopening by path keeps the stored value.
            Assert.True(reopened.LoadConfiguration<PointCoordinateSystemData>().UseTrueNorth);
            // A new session's document, without the file, reads the default of false.
            Assert.False(HostSession.Start().Document.LoadConfiguration<PointCoordinateSystemData>().UseTrueNorth);
        }
    }
}
