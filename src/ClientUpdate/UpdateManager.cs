/*
 * Checks for client updates through the Updater application block and reports the result as
 * events. When a form has been given, those events are marshalled onto that form's thread.
 * CheckForUpdate reads an application ID and manifest URL from app settings, falling back to the
 * static config, and fetches manifests. It records HasUpdate and IsMandatoryUpdate and copies the
 * configured process name into a WaitForApplicationExitProcessor's processName attribute. Web
 * failures go through the base class retry event, which the retry manager answers when one was
 * supplied. Static helpers gather distinct executable and entry point names from a manifest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using SyteVia.Common.Communication;
using SyteVia.Common.Client;
using SyteVia.Common.ExceptionHandling;
using SyteVia.DriverDetective.ExceptionLogging;
using Microsoft.ApplicationBlocks.Updater;
using Microsoft.ApplicationBlocks.Updater.Configuration;

namespace SyteVia.Common.Windows.ClientUpdate
{
	public class UpdateManager : CommBase
	{
		/// <summary>
		/// Built from the const declared below; a const is a compile-time value, so declaring it
		/// later does not leave this string incomplete.
		/// </summary>
		private static readonly string sCEPFileName = string.Format("{0}.dll", csActivationProcessorsFileName);
        private static readonly string sCEPNamespace = string.Format("SyteVia.API.ClientLibrary.{0}", sCEPFileName);
        #region Private Constants
		const string csActivationProcessorsFileName = "SyteVia.ClientUpdater.ActivationProcessors";
		#endregion

		#region Public Methods of Entry Points
		/// <summary>
		/// Collects names from the StartCommand element, then from the Any element. Returns null
		/// rather than an empty array when neither yields a name.
		/// </summary>
		public static string[] GetManifestEntryPoints(Manifest m)
		{
            // A null StartCommand makes GetEntryPoints hand back the null list it was given.
            List<string> entryPoints = GetEntryPoints(m.Application.StartCommand, null);
			if (m.Application.Any != null)
				entryPoints = GetEntryPoints(m.Application.Any, entryPoints);

			if (entryPoints != null)
				return entryPoints.ToArray();

			return null;
		}

		/// <summary>
		/// Returns file names whose extension matches case-insensitively, followed by any entry
		/// points not already listed, e.g. "bin\Setup.EXE" adds "Setup.EXE". The result is never
		/// null, though it may be empty.
		/// </summary>
		public static string[] GetManifestExecutables(Manifest m)
		{
			List<string> ret = new List<string>();
			string[] exeExts = new string[]{".exe", ".com", ".cmd", ".bat"};
			foreach (FileManifest fm in m.Files)
			{
				bool entryFound = false;
				// FileInfo is used only to split off the extension and bare name; only the name is
				// kept, so equal names from different folders are listed once.
				FileInfo fi = new FileInfo(fm.Source);
				foreach (string fe in exeExts)
				{
					if (string.Compare(fi.Extension, fe, true) == 0)
					{
						entryFound = true;
						break;
					}
				}

				if (entryFound)
				{
					ret = AddIfNeeded(fi.Name, ret);
				}
			}

			string[] entryPoints = GetManifestEntryPoints(m);
			if (entryPoints != null && entryPoints.Length > 0)
			{
				foreach (string ep in entryPoints)
					ret = AddIfNeeded(ep, ret);
			}

			return ret.ToArray();
		}

		#endregion

		#region Private Methods for Entry Points
		/// <summary>
		/// Recursive walk that reads a "file" attribute split on ';' or ','. It descends only into
		/// child elements whose local name contains "entryPoint". For example, file="a.exe;
		/// b.exe,a.exe" gives ["a.exe","b.exe"]. The list stays null until a non-empty name is
		/// found.
		/// </summary>
		private static List<string> GetEntryPoints(XmlElement anyParent, List<string> results)
		{
			if (anyParent == null)
				return results;

            if (anyParent.HasAttribute("file"))
			{
				string val = anyParent.Attributes["file"].Value;
                string[] files = val.Split(';', ',');
                foreach (string file in files)
                    results = AddIfNeeded(file.Trim(), results);
			}

            if (anyParent.HasChildNodes)
			{
				foreach (XmlNode subNode in anyParent.ChildNodes)
				{
					// Elements with any other name are not descended into, so entry points nested
					// beneath them are not collected.
					if (subNode is XmlElement && subNode.LocalName == "entryPoint")
						results = GetEntryPoints((XmlElement)subNode, results);
					else if (subNode is XmlElement && subNode.LocalName.Contains("entryPoint"))
						results = GetEntryPoints((XmlElement)subNode, results);
				}
			}

			return results;
		}

		/// <summary>
		/// Creates the list lazily and skips null or empty strings and exact duplicates. The
		/// comparison is case-sensitive, so "App.exe" and "app.exe" are both kept.
		/// </summary>
		private static List<string> AddIfNeeded(string s, List<string> results)
		{
			if (!string.IsNullOrEmpty(s))
			{
                if (results == null)
                    results = new List<string>();

                if (results.Contains(s))
                    return results;

                results.Add(s);
			}

			return results;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// The chained constructor runs first, so the config and thread culture are set before the
		/// Retry handler is attached. The handler is attached only for a non-null retry manager.
		/// </summary>
		public UpdateManager(ClientStaticConfigBase config, ClientRetryManager retryManager) : this(config) 
		{
			_retryManager = retryManager; 
			if (_retryManager != null) Retry += CommBase_Retry;
		}
		public UpdateManager(ClientStaticConfigBase config) 
		{
			_config = config;
			if (_config != null)
				_config.SetThreadCulture();
		}

		#endregion

		#region C/D
		object syncObj = new object();

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		#endregion

		#region Public Properties
        public ClientRetryManager RetryManager { get { return this._retryManager; } }
        public bool HasRetryManager { get { return (this.RetryManager != null); } }
        public ClientStaticConfigBase Config { get { return this._config; } }
        public bool HasConfig { get { return (this.Config != null); } }
		#endregion

        #region Private Properties
        private ClientRetryManager _retryManager;
        private ClientStaticConfigBase _config; 
        #endregion

		#region Public Event Declarations
		public event EventHandler UpdateNotFound;
		public event EventHandler UpdateFound;
		public event EventHandler EngineUpdateFound; 
		#endregion

		#region Internal Raiser Methods
		/// <summary>
		/// An update was deemed impossible -- handled through command state
		/// </summary>
		private void RaiseUpdateNotFound()
		{
			// When called off the form's thread, this re-invokes itself synchronously on that
			// thread and returns. If the form was disposed, the exception is swallowed and no
			// event is raised.
			if (ThreadForm != null)
			{
				if (ThreadForm.InvokeRequired)
				{
					try
					{
						ThreadForm.Invoke(new MethodInvoker(this.RaiseUpdateNotFound));
					}
					catch (ObjectDisposedException) { }
					return;
				}
			}

			if (UpdateNotFound == null)
				return;

			UpdateNotFound(this, EventArgs.Empty);
		}

		/// <summary>
		/// An update was found - this update may turn out to have nothing changed though
		/// </summary>
		private void RaiseUpdateFound()
		{
			if (ThreadForm != null)
			{
				// Same marshalling as RaiseUpdateNotFound.
				if (ThreadForm.InvokeRequired)
				{
					try
					{
						ThreadForm.Invoke(new MethodInvoker(this.RaiseUpdateFound));
					}
					catch (ObjectDisposedException) { }
					return;
				}
			}

			if (UpdateFound == null)
				return;

			UpdateFound(this, EventArgs.Empty);
		}

		/// <summary>
		/// The update engine was found to have changed
		/// </summary>
		private void RaiseEngineUpdateFound()
		{
			if (ThreadForm != null)
			{
				// Same marshalling as RaiseUpdateNotFound.
				if (ThreadForm.InvokeRequired)
				{
					try
					{
						ThreadForm.Invoke(new MethodInvoker(this.RaiseEngineUpdateFound));
					}
					catch (ObjectDisposedException) { }
					return;
				}
			}

			if (EngineUpdateFound == null)
				return;

			EngineUpdateFound(this, EventArgs.Empty);
		}
		#endregion

		#region Public CheckForUpdate Methods
		/// <summary>
		/// Called on the thread to check for updates
		/// </summary>
		public void CheckForUpdate() 
		{
            // App settings win; the config value is used only when the setting is missing or
            // empty.
            string appId = ConfigurationManager.AppSettings["ManifestApplicationID"];
            if (string.IsNullOrEmpty(appId))
            {
                if (HasConfig)
                    if (!string.IsNullOrEmpty(this.Config.ManifestApplicationID))
                        appId = this.Config.ManifestApplicationID;
            }

            string manifestUrl = ConfigurationManager.AppSettings["ManifestURL"];
            if (string.IsNullOrEmpty(manifestUrl))
            {
                if (HasConfig)
                    if (!string.IsNullOrEmpty(this.Config.ManifestURL))
                        manifestUrl = this.Config.ManifestURL;
            }

			CheckForUpdate(appId, manifestUrl);
		}

		public void CheckForUpdate(string manifestApplicationID, string manifestURL)
		{
			try
			{
				// The check defaults to on; any exception while reading the "CheckForUpdate"
				// setting leaves it on. When it is off, no event is raised and no state changes.
				bool doUpdateCheck = true;
				try
				{
					if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["CheckForUpdate"]))
						doUpdateCheck = SafeValue.Bool(ConfigurationManager.AppSettings["CheckForUpdate"]);
				}
				catch
				{
				}
				if(doUpdateCheck)
				{
					if(!string.IsNullOrEmpty(manifestApplicationID))
					{
						// An empty ID falls back to the updater's default application.
						Updater = ApplicationUpdaterManager.GetUpdater(manifestApplicationID);
					}
					else
					{
						Updater = ApplicationUpdaterManager.GetUpdater();
					}

					if(!string.IsNullOrEmpty(manifestURL))
					{
						// A malformed URL makes the Uri constructor throw, which lands in the
						// general handler below.
						Manifests = Updater.CheckForUpdates(new Uri(manifestURL));
					}
					else
					{
						Manifests = Updater.CheckForUpdates();
					}
					if(Manifests.Length > 0)
					{
						HasUpdate = true;

						foreach (Manifest m in Manifests)
						{
							// Any mandatory manifest sets the flag; nothing here resets it to
							// false.
							if (m.Mandatory)
								IsMandatoryUpdate = true;

							if(!HasConfig || string.IsNullOrEmpty(Config.ProcessName))
								continue;

							if(m.ActivationProcessors == null)
								continue;

							foreach(ActivationProcessorProviderData d in m.ActivationProcessors)
							{
								if(d == null)
									continue;

								// Only the first processor that matches this type name and has
								// extra attributes is examined; the break below ends the search
								// whether or not a processName was found.
								if(!d.TypeName.Contains("WaitForApplicationExitProcessor"))
									continue;

								if(d.AnyAttributes == null)
									continue;

								foreach(XmlAttribute x in d.AnyAttributes)
								{
									if(x.Name != "processName")
										continue;
									x.Value = Config.ProcessName;
									break;
								}
								break;
							}
						}

						// Raised after every manifest has been adjusted, so handlers see the
						// rewritten process names.
						RaiseUpdateFound();

						return;
					}
							
					HasUpdate = false;
					RaiseUpdateNotFound();
				}
			}
			catch(System.Threading.ThreadAbortException)
			{
				// Do nothing, fully expected
				return;
			}

            catch (System.Configuration.ConfigurationErrorsException)
            {
                // A configuration error is reported as an engine update rather than logged.
                this.RaiseEngineUpdateFound();
                return;
            }

			catch(System.Net.WebException wex)
			{
				// Tags the exception with the manifest URL. The inner try absorbs a null or
				// malformed URL so the original exception keeps propagating.
				if(!wex.Data.Contains("URI"))
				{
					try
					{
						ExceptionProvider.SetExceptionData(wex, "URI", new Uri(manifestURL).ToString());
					}
					catch {}
				}

				// The retry carries the same two arguments. If the retry function was called, that
				// call has taken over, so this one returns. If the retry was only marked handled,
				// the exception is rethrown to the caller. Otherwise, including a null result, it
				// is logged.
				RetryRaiser retry = new RetryRaiser(CheckForUpdate);
				ArrayList parameters = new ArrayList();
				parameters.Add(manifestApplicationID);
				parameters.Add(manifestURL);
				RetryEventArgs retryArgs = base.OnRetry(retry, false, parameters, wex);
				if(retryArgs != null)
				{
					if(retryArgs.RetryFunctionCalled)
					{
						return;
					}
					if(retryArgs.Handled)
					{
						throw;
					}
				}
				ExceptionUtility.HandleException(wex, "Client");
				return;
			}
			catch(Exception ex)
			{
				ExceptionUtility.HandleException(ex, "Client");
			}
		}

		/// <summary>
		/// Matches the two-argument CheckForUpdate so the base class can re-run it with the saved
		/// parameters.
		/// </summary>
		private delegate void RetryRaiser(string manifestApplicationID, string manifestURL);
		/// <summary>
		/// Conditionally call CheckForUpdate based on the retry event data
		/// </summary>
		private void CommBase_Retry(object s, RetryEventArgs e)
		{
			// Attached only by the constructor that takes a retry manager; without one, retries
			// are left to the base class defaults.
			if (HasRetryManager)
				this.RetryManager.AutoRetryAndShowMessage(e);
		}
		#endregion

		#region Public PollForUpdate Method
		/// <summary>
		/// Check for an update, raising the events on the given form's thread
		/// </summary>
		public void PollForUpdate(Form form) 
		{
			// ThreadForm stays set, so later direct CheckForUpdate calls also marshal onto this
			// form.
			ThreadForm = form;
			CheckForUpdate();
		}

		public void PollForUpdate(Form form, string manifestApplicationID, string manifestUrl) 
		{
			ThreadForm = form;
			CheckForUpdate(manifestApplicationID, manifestUrl);
		}
		#endregion

		#region Public Enums
		/// <summary>
		/// Members start at 1, so an unassigned UpdateState field holds 0, which matches no named
		/// member.
		/// </summary>
		public enum UpdateStates
		{
			/// <summary>
			/// No updates were found
			/// </summary>
			NoneFound = 1,
			/// <summary>
			/// Update was downloaded and the state was signaled successfully
			/// </summary>
			Success = 2,
			/// <summary>
			/// The update was cancelled
			/// </summary>
			Canceled = 3,
			/// <summary>
			/// There was an error
			/// </summary>
			Error = 4,
		} 
		#endregion

		#region Public Properties
		public Form ThreadForm 
		{ 
			get { return _threadForm; }
			private set { _threadForm = value; }
		}
		public ApplicationUpdaterManager Updater 
		{
			get { return _updater; }
			private set { _updater = value; }
		}
		public Manifest[] Manifests 
		{
			get { return _manifests; }
			private set { _manifests = value; }
		}
		public int ManifestDownloaded
		{
			get { return _manifestDownloaded; }
			set { _manifestDownloaded = value; }
		}
		public Manifest CurrentManifest 
		{
			get { return _currentManifest; }
			set { _currentManifest = value; }
		}
		public bool HasUpdate { get { return _hasUpdate; } private set { _hasUpdate = value; } }

		/// <summary>
		/// Based both on manifest settings and specific code conditions, will a manifest be _forced_ on a client
		/// </summary>
		public bool IsMandatoryUpdate 
		{ 
			// Returns true unless no mandatory manifest was seen and a debugger is attached. For
			// example, with no mandatory manifest and no debugger, updates are still forced.
			get 
			{
                if (_isMandatoryUpdate) return _isMandatoryUpdate;

                if (System.Diagnostics.Debugger.IsAttached)
                    return false;

                return true;
			}
			private set
			{
				_isMandatoryUpdate = value;
			}
		}
		public UpdateStates UpdateState
		{
			get { return _updateState; }
			set { _updateState = value; }
		}
		#endregion

		#region Private Properties
		private Form _threadForm;
		private ApplicationUpdaterManager _updater;
        private Manifest[] _manifests;
		private int _manifestDownloaded;
		private Manifest _currentManifest;
		private bool _hasUpdate;
		private bool _isMandatoryUpdate;
		private UpdateStates _updateState; 
		#endregion
	}
}
