using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Host;

namespace alleBex.Tests
{
    /// <summary>The host stand-in started on a model that a test writes, with the add-ins beside the tests.</summary>
    internal static class HostSession
    {
        internal const string Model =
            "<Model>" +
            "<Element Id='1' Class='Level' Name='Level 1' Elevation='0' />" +
            "<Element Id='10' Class='Element' Category='Generic Models' Name='Box' Level='1'><Point X='1' Y='2' Z='0' /></Element>" +
            "</Model>";

        /// <summary>Starts the host on <paramref name="model"/>, or on no model when it is null.</summary>
        internal static AddinHost Start(string model = Model)
        {
            string path = null;
            if (model != null)
            {
                path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
                File.WriteAllText(path, model);
            }
            var host = new AddinHost(path);
            host.LoadAddins(Path.GetDirectoryName(typeof(HostSession).Assembly.Location));
            return host;
        }

        internal static PushButton Button(this AddinHost host, string className) => host.Buttons.First(b => b.ClassName == "alleBex." + className);

        internal static Result Run(this AddinHost host, string className) => host.Run(className, out _);

        /// <summary>Runs <paramref name="action"/> and closes each dialog that it opens, giving how many it closed.</summary>
        internal static int CloseDialogs(Action action)
        {
            int count = 0;
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        count++;
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return count;
        }
    }
}
