/*
 * The tests start the host with and without an open document and check the ribbon and button
 * availability. They run the main and secondary commands, including one run in a separate
 * application domain that the main command refuses. They then read the log file for the debug line
 * that appears only after debug mode is switched on. EnvironmentRunner carries the run across the
 * domain boundary.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.UI;
using log4net;
using Xunit;

namespace alleBex.Tests
{
    public class BootstrapperTests
    {
        [Fact]
        public void StartBuildsTheRibbonAndShutdownStopsTheAddin()
        {
            var host = HostSession.Start();
            // The add-in gets its own tab, a main button with a large image, a secondary button,
            // and a main entry on the Add-Ins tab.
            Assert.Contains("alleBex", host.Ribbon.RibbonTabs);
            Assert.Contains(host.Buttons, b => b.ClassName == "alleBex.MainCommand" && b.ItemText == "alleBex" && b.LargeImage != null);
            Assert.Contains(host.Buttons, b => b.ClassName == "alleBex.SecondaryCommand");
            Assert.Contains(host.Ribbon.Panels, p => p.TabName == UIControlledApplication.AddInsTab && p.Items.Any(i => i.Name == "alleBex.MainCommand"));
            host.Shutdown();
            // After Shutdown the add-in is stopped, so its command is cancelled instead of run.
            Assert.Equal(Result.Cancelled, host.Run("MainCommand"));
        }

        [Fact]
        public void FlagAndDefaultAvailabilityGreyTheButtonsWithoutADocument()
        {
            // Passing null starts the host with no document, so every button checked here must be
            // greyed.
            var none = HostSession.Start(null);
            Assert.False(none.IsAvailable(none.Button("MainCommand")));
            Assert.False(none.IsAvailable(none.Button("SecondaryCommand")));
            Assert.False(none.IsAvailable(none.Button("AxisZCommand")));
            var open = HostSession.Start();
            Assert.True(open.IsAvailable(open.Button("MainCommand")));
            none.Shutdown();
            open.Shutdown();
        }

        [Fact]
        public void MainCommandSucceedsUnderTheHost()
        {
            var host = HostSession.Start();
            Assert.Equal(Result.Succeeded, host.Run("MainCommand"));
            host.Shutdown();
        }

        [Fact]
        public void MainCommandRefusesAnotherHostingEnvironment()
        {
            // The new domain copies the current setup so it can load the same assemblies.
            AppDomain environment = AppDomain.CreateDomain("environment", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var runner = (EnvironmentRunner)environment.CreateInstanceAndUnwrap(typeof(EnvironmentRunner).Assembly.FullName, typeof(EnvironmentRunner).FullName);
                Assert.Equal(Result.Cancelled, runner.RunMainCommand(out int dialogs));
                Assert.Equal(1, dialogs);
            }
            finally
            {
                // Unloads in finally so the domain is released even when an assertion fails.
                AppDomain.Unload(environment);
            }
        }

        [Fact]
        public void SecondaryCommandTurnsDebugModeOn()
        {
            var host = HostSession.Start();
            ILog log = LogManager.GetLogger(typeof(BootstrapperTests));
            // Debug logging starts off and only SecondaryCommand turns it on.
            Assert.False(log.IsDebugEnabled);
            Assert.Equal(Result.Succeeded, host.Run("SecondaryCommand"));
            Assert.True(log.IsDebugEnabled);
            host.Shutdown();
        }

        [Fact]
        public void TheLogFileTakesTheLayoutsLinesAndTheDebugLinesOnlyInDebugMode()
        {
            string file = Path.Combine(new CommandContext().UserFolder, "alleBex.log");
            // Deletes the old log so only this test's lines are read.
            File.Delete(file);
            var host = HostSession.Start();
            HostSession.CloseDialogs(() => host.Run("PlaceSleevesByRulesCommand"));
            HostSession.CloseDialogs(() => host.Run("PlaceSleevesByRulesCommand"));
            host.Run("SecondaryCommand");
            // Two runs before debug mode and one after, yet only one line may mention
            // ExternalCommandBase, so the first two wrote no debug line.
            HostSession.CloseDialogs(() => host.Run("PlaceSleevesByRulesCommand"));
            host.Shutdown();
            // FileShare.ReadWrite lets the test read the file while the logger may still hold it
            // open.
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                string line = Assert.Single(reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None), l => l.Contains("ExternalCommandBase"));
                // Expects date, time with comma milliseconds, DEBUG, a bracketed thread, the
                // logger name, and an Executing message naming the command and its Execute call.
                Assert.Matches(@"^\d{4}-\d\d-\d\d [\d:,]+ DEBUG \[[^\]]+\] alleBex\.ExternalCommandBase - Executing \S+ \(\S*Execute, \S*:\S*; alleBex\.ExternalCommandBase\.\S*Execute\(.*\)\)$", line);
            }
        }
    }

    /// <summary>Runs the host's path in another application domain, as an environment that hosts the add-in.</summary>
    public class EnvironmentRunner : MarshalByRefObject
    {
        /// <summary>
        /// Inherits MarshalByRefObject so the test domain calls it through a proxy, and the result
        /// and dialog count return across the boundary.
        /// </summary>
        public Result RunMainCommand(out int dialogs)
        {
            var host = HostSession.Start();
            Result result = Result.Failed;
            dialogs = HostSession.CloseDialogs(() => result = host.Run("MainCommand"));
            host.Shutdown();
            return result;
        }
    }
}
