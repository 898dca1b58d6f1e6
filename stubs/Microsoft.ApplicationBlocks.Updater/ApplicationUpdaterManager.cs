// Stand-in for Microsoft's Updater Application Block (see Manifest.cs): checks a manifest file at a
// file: or http: address, downloads the files of the manifests switched on, and activates them.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;
using Microsoft.ApplicationBlocks.Updater.Configuration;

namespace Microsoft.ApplicationBlocks.Updater
{
	public class ApplicationUpdaterManager
	{
		private const int Tries = 3;
		private const int BufferSize = 16 * 1024;

		private static readonly string StoreFolder = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft.ApplicationBlocks.Updater");

		private readonly string _applicationId;

		public event DownloadStartedEventHandler DownloadStarted;
		public event DownloadProgressEventHandler DownloadProgress;
		public event DownloadCompletedEventHandler DownloadCompleted;
		public event DownloadErrorEventHandler DownloadError;
		public event DownloadRetryEventHandler DownloadRetry;
		public event ActivationInitializingEventHandler ActivationInitializing;
		public event ActivationInitializationAbortedEventHandler ActivationInitializationAborted;
		public event ActivationStartedEventHandler ActivationStarted;
		public event ActivationErrorEventHandler ActivationError;
		public event ActivationCompletedEventHandler ActivationCompleted;

		private ApplicationUpdaterManager(string applicationId)
		{
			_applicationId = applicationId;
		}

		public static ApplicationUpdaterManager GetUpdater(string applicationId)
		{
			return new ApplicationUpdaterManager(applicationId);
		}

		/// <summary>
		/// The updater of the program's default application: appSettings UpdaterApplicationId
		/// </summary>
		public static ApplicationUpdaterManager GetUpdater()
		{
			return new ApplicationUpdaterManager(Setting("UpdaterApplicationId"));
		}

		/// <summary>
		/// Checks the program's default manifest address: appSettings UpdaterManifestUri
		/// </summary>
		public Manifest[] CheckForUpdates()
		{
			return CheckForUpdates(new Uri(Setting("UpdaterManifestUri")));
		}

		/// <summary>
		/// The manifests there for this application that have not been activated here yet
		/// </summary>
		public Manifest[] CheckForUpdates(Uri location)
		{
			XmlDocument document = new XmlDocument();
			using (WebResponse response = WebRequest.Create(location).GetResponse())
			using (Stream stream = response.GetResponseStream())
				document.Load(stream);

			HashSet<string> activated = new HashSet<string>(File.Exists(RecordFile) ? File.ReadAllLines(RecordFile) : new string[0]);
			return document.DocumentElement.ChildNodes.OfType<XmlElement>()
				.Where(e => e.LocalName == "manifest" && e.GetAttribute("applicationId") == _applicationId && !activated.Contains(e.GetAttribute("id")))
				.Select(e => new Manifest(e, location))
				.ToArray();
		}

		public void CancelDownload(Manifest manifest)
		{
			manifest.Canceled = true;
		}

		public void Download(Manifest[] manifests, TimeSpan maxWaitTime)
		{
			foreach (Manifest manifest in manifests.Where(m => m.Apply))
			{
				manifest.Canceled = false;
				string folder = Path.Combine(StoreFolder, "downloads", _applicationId, manifest.Id);
				Directory.CreateDirectory(folder);
				DownloadStarted?.Invoke(this, new DownloadStartedEventArgs(manifest));

				Uri[] sources = manifest.Files.Select(f => new Uri(manifest.BaseUri, f.Source)).ToArray();
				long[] lengths = new long[sources.Length];
				bool done = true;
				for (int i = 0; done && i < sources.Length; i++)
					done = Attempt(manifest, () => { using (WebResponse response = Request(sources[i], maxWaitTime)) lengths[i] = response.ContentLength; });

				long transferred = 0;
				for (int i = 0; done && i < sources.Length; i++)
				{
					long fileStart = transferred;
					done = Attempt(manifest, () =>
					{
						transferred = fileStart;
						using (WebResponse response = Request(sources[i], maxWaitTime))
						using (Stream source = response.GetResponseStream())
						using (Stream target = File.Create(Path.Combine(folder, manifest.Files[i].Source)))
						{
							byte[] buffer = new byte[BufferSize];
							int read;
							while (!manifest.Canceled && (read = source.Read(buffer, 0, buffer.Length)) > 0)
							{
								target.Write(buffer, 0, read);
								transferred += read;
								DownloadProgress?.Invoke(this, new DownloadProgressEventArgs(manifest, transferred, lengths.Sum(), i, sources.Length));
							}
						}
					});
				}

				if (!done)
					continue;
				manifest.DownloadFolder = folder;
				DownloadCompleted?.Invoke(this, new ManifestEventArgs(manifest));
			}
		}

		public void Activate(Manifest[] manifests)
		{
			foreach (Manifest manifest in manifests.Where(m => m.Apply))
			{
				ActivationInitializing?.Invoke(this, new ManifestEventArgs(manifest));
				if (manifest.DownloadFolder == null)
				{
					ActivationInitializationAborted?.Invoke(this, new ManifestEventArgs(manifest));
					continue;
				}

				ActivationStarted?.Invoke(this, new ManifestEventArgs(manifest));
				try
				{
					foreach (ActivationProcessorProviderData task in manifest.ActivationProcessors)
						RunTask(manifest, task);
					Directory.CreateDirectory(StoreFolder);
					File.AppendAllLines(RecordFile, new[] { manifest.Id });
				}
				catch (Exception e)
				{
					ActivationError?.Invoke(this, new ManifestErrorEventArgs(manifest, e));
					continue;
				}
				ActivationCompleted?.Invoke(this, new ActivationCompleteEventArgs(manifest));
			}
		}

		private string RecordFile
		{
			get { return Path.Combine(StoreFolder, _applicationId + ".activated"); }
		}

		private static string Setting(string name)
		{
			string value = ConfigurationManager.AppSettings[name];
			if (string.IsNullOrEmpty(value))
				throw new ConfigurationErrorsException("The updater's appSettings lack " + name);
			return value;
		}

		private static WebResponse Request(Uri uri, TimeSpan maxWaitTime)
		{
			WebRequest request = WebRequest.Create(uri);
			request.Timeout = (int)Math.Min(maxWaitTime.TotalMilliseconds, int.MaxValue);
			return request.GetResponse();
		}

		/// <summary>
		/// Runs a step of a manifest's download, trying again where it fails; false where the
		/// download stops: canceled, or the tries spent (DownloadError)
		/// </summary>
		private bool Attempt(Manifest manifest, Action step)
		{
			for (int tries = 1; ; tries++)
			{
				try
				{
					step();
					return !manifest.Canceled;
				}
				catch (Exception e) when (e is WebException || e is IOException)
				{
					if (manifest.Canceled)
						return false;
					if (tries == Tries)
					{
						DownloadError?.Invoke(this, new ManifestErrorEventArgs(manifest, e));
						return false;
					}
					DownloadRetry?.Invoke(this, new DownloadRetryEventArgs(manifest, e));
					if (manifest.Canceled)
						return false;
				}
			}
		}

		/// <summary>
		/// This stub runs only wait-for-exit and file-copy tasks, matched by a fragment of the type
		/// name, and throws for any other type. The real block instead creates each activation
		/// processor from the type named in its configuration and ships further processors.
		/// </summary>
		private static void RunTask(Manifest manifest, ActivationProcessorProviderData task)
		{
			if (task.TypeName.Contains("WaitForApplicationExitProcessor"))
			{
				while (Process.GetProcessesByName(task["processName"]).Length > 0)
					Thread.Sleep(500);
			}
			else if (task.TypeName.Contains("FileCopyProcessor"))
			{
				Directory.CreateDirectory(manifest.Application.Location);
				foreach (FileManifest file in manifest.Files)
					File.Copy(Path.Combine(manifest.DownloadFolder, file.Source), Path.Combine(manifest.Application.Location, file.Source), true);
			}
			else
			{
				throw new NotSupportedException("Unknown activation task " + task.TypeName);
			}
		}
	}
}
