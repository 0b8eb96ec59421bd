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
        /// <summary>
        /// The add-in's windows leave no WinForms synchronization context on the test's thread: xunit would post its
        /// continuations to it, and no message loop runs them after the test.
        /// </summary>
        static HostSession() => WindowsFormsSynchronizationContext.AutoInstall = false;

        internal const string Model =
            "<Model>" +
            "<Element Id='1' Class='Level' Name='Level 1' Elevation='0' />" +
            "<Element Id='2' Class='ViewPlan' Name='Plan' ViewType='FloorPlan' Level='1' />" +
            "<Element Id='3' Class='View' Name='Elevation' ViewType='Elevation' Right='1,0,0' Up='0,0,1' ViewDirection='0,-1,0' />" +
            "<Element Id='10' Class='Element' Category='Generic Models' Name='Box' Level='1'><Point X='1' Y='2' Z='0' /></Element>" +
            "<Element Id='11' Class='Element' Category='Walls' Name='Wall' Level='1'><Line X0='0' Y0='0' Z0='0' X1='20' Y1='0' Z1='0' /></Element>" +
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

        /// <summary>
        /// Runs <paramref name="action"/> and answers each dialog that it opens with <paramref name="answer"/>,
        /// or closes it; gives how many dialogs it met.
        /// </summary>
        internal static int CloseDialogs(Action action, Action<Form> answer = null)
        {
            int count = 0;
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        count++;
                        (answer ?? (f => f.Close()))(form);
                    }
                };
                timer.Start();
                action();
            }
            return count;
        }
    }
}
