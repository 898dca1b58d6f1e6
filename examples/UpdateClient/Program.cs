using System;
using System.Windows.Forms;
using SyteVia.Common.Client;
using SyteVia.Common.Communication;
using SyteVia.Common.Windows.ClientUpdate;
using SyteVia.Common.Windows.UI;

namespace UpdateClient
{
    /// <summary>
    /// Checks for an update of SampleApp and applies it:
    /// UpdateClient [manifest URL] [application id], else the ManifestURL / ManifestApplicationID of App.config.
    /// Exits with the UpdateState it leaves.
    /// </summary>
    public static class Program
    {
        private class SampleConfig : ClientStaticConfigBase
        {
            public override string ProductName { get { return "SampleApp"; } }

            // The program being updated, which activation waits on to exit
            public override string ProcessName { get { return "SampleApp"; } }

            /// <summary>
            /// Null leaves the App.config setting, or the updater's default, in force.
            /// </summary>
            public override string ManifestApplicationID { get { return null; } }

            public override string ManifestURL { get { return null; } }
        }

        [STAThread]
        public static int Main(string[] args)
        {
            UpdateManager manager = new UpdateManager(new SampleConfig(), new ClientRetryManager());
            manager.UpdateFound += (s, e) =>
            {
                using (UpdateDownload download = new UpdateDownload(manager))
                    download.ShowDialog();
            };
            manager.UpdateNotFound += (s, e) =>
            {
                manager.UpdateState = UpdateManager.UpdateStates.NoneFound;
                TalroroMessageBox.Show("SampleApp is up to date: no update was found.", "SampleApp");
            };

            // The URL comes first on the command line, so the two arguments are swapped for
            // CheckForUpdate(id, url). Any other count falls back to App.config.
            if (args.Length == 2)
                manager.CheckForUpdate(args[1], args[0]);
            else
                manager.CheckForUpdate();

            // If neither event fires, as when the CheckForUpdate setting is false, this is 0,
            // which no UpdateStates member uses.
            return (int)manager.UpdateState;
        }
    }
}
