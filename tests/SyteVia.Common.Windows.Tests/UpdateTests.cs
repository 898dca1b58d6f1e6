/*
 * Exercises UpdateManager and the UpdateDownload dialog against manifests built in a temporary
 * folder, read from file URIs or from small loopback HTTP servers. ManifestXml writes payload
 * files and one manifest element, and WriteManifests wraps the elements into manifest.xml.
 * CheckedManager runs a check that must find an update; the tests then follow events, retries,
 * copied files, UpdateState and Environment.ExitCode. xUnit builds a new instance for each test,
 * so each test has its own folder and application id. Dispose removes both install folders, resets
 * the exit code and stops the listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.Updater;
using SyteVia.Common.Client;
using SyteVia.Common.Communication;
using SyteVia.Common.Windows.ClientUpdate;
using SyteVia.Common.Windows.UI;
using Xunit;

namespace SyteVia.Common.Windows.Tests
{
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// Unique per instance, so repeated or parallel runs do not share files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "updates " + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A fresh application id per test; the manifests carry it and the checks ask for it.
        /// </summary>
        private readonly string _appId = "Tests." + Guid.NewGuid().ToString("N");
        /// <summary>
        /// Folder beside the test binaries, named after the application id, where a manifest with a
        /// relative location is expected to install.
        /// </summary>
        private readonly string _besideTests;
        /// <summary>
        /// Port 0 lets the system choose a free port; the real port is read after Start.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        /// <summary>
        /// Minimal configuration: a process name that no running process has, with the manifest id
        /// and URL left null.
        /// </summary>
        private class TestConfig : ClientStaticConfigBase
        {
            public override string ProductName { get { return "Tested"; } }

            public override string ProcessName { get { return "NoSuchProcessRuns"; } }

            public override string ManifestApplicationID { get { return null; } }

            public override string ManifestURL { get { return null; } }
        }

        public UpdateTests()
        {
            Directory.CreateDirectory(_folder);
            _besideTests = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _appId);
        }

        public void Dispose()
        {
            // Reset because the download tests expect UpdateDownload to leave exit code 2, 3 or 4
            // behind.
            Environment.ExitCode = 0;
            Directory.Delete(_folder, true);
            if (Directory.Exists(_besideTests))
                Directory.Delete(_besideTests, true);
            _listener.Stop();
        }

        private string ManifestXml(string id, bool mandatory, string files, string baseUri = null, string location = null)
        {
            string payload = Path.Combine(_folder, "payload", id);
            Directory.CreateDirectory(payload);
            foreach (string file in files.Split(';'))
                File.WriteAllText(Path.Combine(payload, file), id + " " + file);
            return string.Format(
                "<manifest id='{0}' applicationId='{1}' mandatory='{2}'>" +
                "<application location='{5}'><startCommand file='a.exe;b.exe' /><entryPoints file='b.exe,c.dll'><entryPoint file='d.exe' /></entryPoints></application>" +
                "<files base='{3}'>{4}</files>" +
                "<activation><task type='Updater.WaitForApplicationExitProcessor' processName='Manifest' /><task type='Updater.FileCopyProcessor' /></activation>" +
                "</manifest>",
                id, _appId, mandatory ? "true" : "false", baseUri ?? "payload/" + id + "/",
                string.Concat(files.Split(';').Select(f => "<file source='" + f + "' />")), location ?? Path.Combine(_folder, "installed") + "/");
        }

        /// <summary>
        /// Every call overwrites the same manifest.xml, wrapping the elements in one manifests
        /// root, and returns its file URI.
        /// </summary>
        private string WriteManifests(params string[] manifests)
        {
            string path = Path.Combine(_folder, "manifest.xml");
            File.WriteAllText(path, "<manifests>" + string.Concat(manifests) + "</manifests>");
            return new Uri(path).AbsoluteUri;
        }

        // Serves the test's folder on loopback, one request at a time, until the test ends
        private string ServeFolder()
        {
            _listener.Start();
            // A background thread, so it cannot keep the process alive. Stop in Dispose makes
            // AcceptTcpClient throw SocketException, which ends the loop.
            new Thread(() =>
            {
                try
                {
                    // Each connection gets one read of at most 4096 bytes. The path is the second
                    // space-separated word of the request line, so "GET /manifest.xml HTTP/1.1"
                    // gives /manifest.xml. Files are served from _folder, which holds both
                    // manifest.xml and the payload folders.
                    while (true)
                        using (TcpClient client = _listener.AcceptTcpClient())
                        using (NetworkStream stream = client.GetStream())
                        {
                            byte[] request = new byte[4096];
                            string path = System.Text.Encoding.ASCII.GetString(request, 0, stream.Read(request, 0, request.Length)).Split(' ')[1];
                            byte[] body = File.ReadAllBytes(Path.Combine(_folder, path.TrimStart('/')));
                            byte[] head = System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + body.Length + "\r\n\r\n");
                            stream.Write(head, 0, head.Length);
                            stream.Write(body, 0, body.Length);
                        }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
            return "http://localhost:" + ((IPEndPoint)_listener.LocalEndpoint).Port + "/";
        }

        /// <summary>
        /// Runs one check for this test's id and fails the test at once if no update is found.
        /// </summary>
        private UpdateManager CheckedManager(string url, ClientRetryManager retryManager = null)
        {
            UpdateManager manager = new UpdateManager(new TestConfig(), retryManager);
            manager.CheckForUpdate(_appId, url);
            Assert.True(manager.HasUpdate);
            return manager;
        }

        /// <summary>
        /// Returns the installed file's text, or null when the file was not copied.
        /// </summary>
        private string Installed(string file)
        {
            string path = Path.Combine(_folder, "installed", file);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        // Runs in a domain whose configuration sets CheckForUpdate false
        private static void CheckWithUpdatesOff()
        {
            // Static, so the callback carries no test object into the other domain. The id and URL
            // come in, and the raised events go out, as domain data strings.
            AppDomain domain = AppDomain.CurrentDomain;
            UpdateManager manager = new UpdateManager(new TestConfig());
            string raised = "";
            manager.UpdateFound += (s, e) => raised += "found";
            manager.UpdateNotFound += (s, e) => raised += "not found";
            manager.EngineUpdateFound += (s, e) => raised += "engine";
            manager.CheckForUpdate((string)domain.GetData("appId"), (string)domain.GetData("url"));
            domain.SetData("raised", raised);
        }

        [Fact]
        public void EntryPointsAndExecutablesOfAManifest()
        {
            // The files mix .exe, .txt and .BAT, and b.exe appears both as a file and in the start
            // command.
            string url = WriteManifests(ManifestXml("1", true, "x.exe;y.txt;z.BAT;b.exe"));
            Manifest manifest = ApplicationUpdaterManager.GetUpdater(_appId).CheckForUpdates(new Uri(url)).Single();

            // Entry points come from startCommand split at ';', the entryPoints attribute split at
            // ',', and the nested entryPoint element, with b.exe listed only once.
            Assert.Equal(new[] { "a.exe", "b.exe", "c.dll", "d.exe" }, UpdateManager.GetManifestEntryPoints(manifest));
            // Executables are the .exe and .bat files in file order, case ignored and y.txt left
            // out, followed by the entry points not yet listed, which adds a.exe, c.dll and d.exe.
            Assert.Equal(new[] { "x.exe", "z.BAT", "b.exe", "a.exe", "c.dll", "d.exe" }, UpdateManager.GetManifestExecutables(manifest));
        }

        [Fact]
        public void TheCheckRaisesWhatItFinds()
        {
            string url = WriteManifests(ManifestXml("1", true, "a.txt"));
            List<string> raised = new List<string>();
            UpdateManager manager = new UpdateManager(new TestConfig());
            manager.UpdateFound += (s, e) => raised.Add("found");
            manager.UpdateNotFound += (s, e) => raised.Add("not found");
            manager.EngineUpdateFound += (s, e) => raised.Add("engine");

            using (Form form = new Form())
            {
                // CreateControl gives the form a handle before PollForUpdate receives it; exactly
                // one found event is expected once the block ends.
                form.CreateControl();
                manager.PollForUpdate(form, _appId, url);
            }
            Assert.Equal(new[] { "found" }, raised);
            Assert.True(manager.HasUpdate);
            // The wait task's processName, "Manifest" in the XML, is expected to read the
            // configured ProcessName.
            Assert.Equal("NoSuchProcessRuns", manager.Manifests.Single().ActivationProcessors[0].AnyAttributes.Single(a => a.Name == "processName").Value);

            // The same manifest asked for under another id raises not found.
            manager.CheckForUpdate("Tests.Other", url);
            Assert.Equal("not found", raised.Last());

            // With no arguments, the check raises EngineUpdateFound.
            manager.CheckForUpdate();
            Assert.Equal("engine", raised.Last());

            // A manager without a configuration finds the update too
            UpdateManager bare = new UpdateManager(null);
            bare.UpdateFound += (s, e) => raised.Add("found without configuration");
            bare.CheckForUpdate(_appId, url);
            Assert.Equal("found without configuration", raised.Last());

            // A second domain reads off.config as its configuration, which turns CheckForUpdate
            // off in appSettings; none of the three events may be raised there.
            string configFile = Path.Combine(_folder, "off.config");
            File.WriteAllText(configFile, "<configuration><appSettings><add key='CheckForUpdate' value='false' /></appSettings></configuration>");
            AppDomain domain = AppDomain.CreateDomain("updates off", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configFile });
            try
            {
                domain.SetData("appId", _appId);
                domain.SetData("url", url);
                domain.DoCallBack(CheckWithUpdatesOff);
                Assert.Equal("", domain.GetData("raised"));
            }
            finally
            {
                // Unloading in finally frees the domain even when the assertion fails.
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void AnUnreachableManifestGoesToTheRetryManager()
        {
            // AutoRetryCount 1, with a manifest path that does not exist.
            UpdateManager manager = new UpdateManager(new TestConfig(), new ClientRetryManager { AutoRetryCount = 1 });
            List<bool> called = new List<bool>();
            manager.Retry += (s, e) => called.Add(e.RetryFunctionCalled);
            int asked = 0;

            // CheckForUpdate is not a dialog, so show returns None. The message box raised during
            // the retries is what ShowAndClose waits for and cancels.
            UiHelper.ShowAndClose<TalroroMessageBox>(() =>
            {
                manager.CheckForUpdate(_appId, new Uri(Path.Combine(_folder, "missing.xml")).AbsoluteUri);
                return DialogResult.None;
            }, box =>
            {
                asked++;
                UiHelper.All<Button>(box).Single(b => b.Text == "Cancel").PerformClick();
            });

            // Retry is expected first with RetryFunctionCalled false, then true, with the box
            // shown once; after Cancel, no update is left.
            Assert.Equal(new[] { false, true }, called);
            Assert.Equal(1, asked);
            Assert.False(manager.HasUpdate);
        }

        [Fact]
        public void UpdateDownloadDownloadsAndActivates()
        {
            // Read over http, a relative location is a folder beside the updating program
            WriteManifests(ManifestXml("1", true, "app.exe;data.txt", location: _appId + "/"));
            UpdateManager manager = CheckedManager(ServeFolder() + "manifest.xml");
            int downloaded = 0;
            // ManifestDownloaded is read when activation starts, so the manifest must count as
            // downloaded before any file is copied.
            manager.Updater.ActivationStarted += (s, e) => downloaded = manager.ManifestDownloaded;

            using (UpdateDownload dialog = new UpdateDownload(manager))
                dialog.ShowDialog();

            Assert.Equal(1, downloaded);
            // The files land in _besideTests, carrying their payload text.
            Assert.Equal("1 app.exe", File.ReadAllText(Path.Combine(_besideTests, "app.exe")));
            Assert.Equal("1 data.txt", File.ReadAllText(Path.Combine(_besideTests, "data.txt")));
            Assert.Equal(UpdateManager.UpdateStates.Success, manager.UpdateState);
            // Success is expected to leave exit code 2.
            Assert.Equal(2, Environment.ExitCode);
            // A new check against a rewritten manifest with the same id 1 finds nothing, so an
            // applied manifest is not offered again.
            Assert.Empty(ApplicationUpdaterManager.GetUpdater(_appId).CheckForUpdates(new Uri(WriteManifests(ManifestXml("1", true, "app.exe")))));
        }

        [Fact]
        public void BehindAnOptionalManifestOnlyTheMandatoryOnesApply()
        {
            // Manifests 1 and 3 are optional and 2 is mandatory; only two.txt is expected to be
            // installed.
            UpdateManager manager = CheckedManager(WriteManifests(ManifestXml("1", false, "one.txt"), ManifestXml("2", true, "two.txt"), ManifestXml("3", false, "three.txt")));

            using (UpdateDownload dialog = new UpdateDownload(manager))
                dialog.ShowDialog();

            Assert.Equal(UpdateManager.UpdateStates.Success, manager.UpdateState);
            Assert.Equal("2 two.txt", Installed("two.txt"));
            Assert.Null(Installed("one.txt"));
            Assert.Null(Installed("three.txt"));
        }

        [Fact]
        public void CancelStopsTheDownload()
        {
            // A loopback server that answers the first request whole, then sends half of the file and waits.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            ManualResetEvent release = new ManualResetEvent(false);
            // 64 KiB body. The second request gets 32 KiB, and its connection then stays open
            // until release is set or 10 seconds pass.
            byte[] body = new byte[64 * 1024];
            Thread server = new Thread(() =>
            {
                for (int request = 0; request < 2; request++)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        stream.Read(new byte[4096], 0, 4096);
                        byte[] head = System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + body.Length + "\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(body, 0, request == 0 ? body.Length : body.Length / 2);
                        if (request == 1)
                            release.WaitOne(10000);
                    }
                }
            }) { IsBackground = true };
            server.Start();

            // Only the payload base points to this server; the manifest itself is read from a file
            // URI.
            string baseUri = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            UpdateManager manager = CheckedManager(WriteManifests(ManifestXml("1", true, "big.bin", baseUri)));

            using (UpdateDownload dialog = new UpdateDownload(manager))
            {
                EventHandler idle = null;
                // Waits until a manifest is being downloaded and the dialog is shown, then presses
                // its only button.
                idle = (s, e) =>
                {
                    if (manager.CurrentManifest == null || !dialog.Visible)
                        return;
                    Application.Idle -= idle;
                    UiHelper.All<Button>(dialog).Single().PerformClick();
                };
                Application.Idle += idle;
                dialog.ShowDialog();
            }
            // Releasing the stalled connection lets the server thread finish its loop before Join.
            release.Set();
            server.Join();
            listener.Stop();

            // Cancel is expected to leave state Canceled, exit code 3 and nothing installed.
            Assert.Equal(UpdateManager.UpdateStates.Canceled, manager.UpdateState);
            Assert.Equal(3, Environment.ExitCode);
            Assert.Null(Installed("big.bin"));
        }

        [Fact]
        public void ADownloadThatKeepsFailingEndsInErrorWhenTheRetryManagerSaysNo()
        {
            string url = WriteManifests(ManifestXml("1", true, "gone.txt"));
            // The manifest still lists gone.txt, but the payload file is deleted, so its download
            // fails.
            File.Delete(Path.Combine(_folder, "payload", "1", "gone.txt"));
            UpdateManager manager = CheckedManager(url, new ClientRetryManager { AutoRetryCount = 1 });

            // ShowAndClose waits for a visible TalroroMessageBox, so the UpdateDownload dialog
            // itself is passed over until the retry question appears.
            UiHelper.ShowAndClose<TalroroMessageBox>(() => new UpdateDownload(manager).ShowDialog(),
                box => UiHelper.All<Button>(box).Single(b => b.Text == "Cancel").PerformClick());

            // Cancel on that question ends the update in Error, with exit code 4.
            Assert.Equal(UpdateManager.UpdateStates.Error, manager.UpdateState);
            Assert.Equal(4, Environment.ExitCode);
        }
    }
}
