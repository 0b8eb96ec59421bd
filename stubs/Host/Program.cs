// Stand-in for the host program: `Host.exe [MODEL.xml] [--run CLASS] [--pick ID[,ID...]]... [--point X,Y,Z]...`.
// Opens the model, loads the add-ins whose manifests lie beside it and starts them; then either shows the
// window, or with --run runs one command, saves the model and exits. --pick queues the answers to the picks,
// --point the points that a placement of family instances takes. OnShutdown runs at exit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Host
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            string model = null;
            string run = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--run")
                {
                    run = args[++i];
                }
                else if (args[i] == "--pick")
                {
                    Selection.QueuedPicks.Enqueue(args[++i].Split(',').Select(id => new ElementId(int.Parse(id))).ToArray());
                }
                else if (args[i] == "--point")
                {
                    double[] c = args[++i].Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    Selection.QueuedPoints.Enqueue(new XYZ(c[0], c[1], c[2]));
                }
                else
                {
                    model = args[i];
                }
            }
            var host = new AddinHost(model);
            host.LoadAddins(AppDomain.CurrentDomain.BaseDirectory);
            try
            {
                if (run == null)
                {
                    Application.EnableVisualStyles();
                    Application.Run(new HostWindow(host));
                    return 0;
                }
                Result result = host.Run(run, out string message);
                Console.WriteLine(run + ": " + result + (string.IsNullOrEmpty(message) ? "" : " - " + message));
                host.Document?.Save();
                return result == Result.Failed ? 1 : 0;
            }
            finally
            {
                host.Shutdown();
            }
        }
    }
}
