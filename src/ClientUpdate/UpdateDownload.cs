/*
 * Shows a progress window while an updater downloads and then activates a set of manifests on a
 * background worker. Loading the form starts a BackgroundWorker, whose DoWork sets the thread's UI
 * culture, subscribes to the updater's download and activation events, marks manifests to apply
 * and starts the download. Updater events arrive off the UI thread, so progress goes through
 * ReportProgress and the Invoke-based setters, which run on the form's thread. The manager's
 * UpdateState holds the outcome (Canceled, Error or Success), and the FormClosing handler copies
 * it into the process exit code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using Microsoft.ApplicationBlocks.Updater;

using SyteVia.Common.Communication;
using SyteVia.Common.Windows.UI.Controls;
using SyteVia.Common.Windows.UI.Dialogs;
using SyteVia.Common.Windows.Properties;
using SyteVia.Common.ExceptionHandling;

namespace SyteVia.Common.Windows.ClientUpdate
{
	public class UpdateDownload : ChromeLessForm
	{
		/// <summary>
		/// Created once in Initialize and started from the Load handler; Dispose requests
		/// cancellation if it is still busy.
		/// </summary>
		protected BackgroundWorker _workThread; //threading task is being worked on
		protected UpdateManager _updateManager; //Updater controller we are using

		/// <summary>
		/// Initialize fills this from the constructing thread, and the two-argument constructor
		/// then overwrites it. DoWork copies it onto the worker thread so resource strings resolve
		/// in that culture.
		/// </summary>
		private CultureInfo _currentCulture = null; //Culture of the thread calling the constructor
		/// <summary>
		/// Summed across every manifest that finishes downloading, so the files label shows a
		/// running total, not a per-manifest count.
		/// </summary>
		private int _fileCount = 0; //Keeps track of total files so we don't show the value on a per manifest basis
		bool _waitingOnUser = false; //Variable to store whether the user is being prompted.  Needed to handle events that get fired when the user clicks the message box
                         //This allows us to know that we can ignore the click events and continue
		private Manifest[] _includedMandatoryManifests = null; //Store all of the manifests that are mandatory
		private int _lastProgress = 0; //Last progress percentage shown
		/// <summary>
		/// Shared by the label setters and Updater_DownloadProgress, so label writes and progress
		/// snapshots do not overlap.
		/// </summary>
		private readonly object _syncRoot=new object(); //synchronization object
		#region controls
		private System.ComponentModel.IContainer components = null; //Components
		private CustomPanel pnlNews;
		private Label lblFilesTransfered;
		private Label label5;
		private ProgressBar progressDownload;
		private Button btnCancel;
		private Label label4;
		private Label label3;
		private Label lblDownloadProgress;
		private Label lblStatus;
		private Label label1;
		#endregion

		#region constructors
		/// <summary>
		/// InitializeComponent must run before Initialize, because Initialize clears the designer's
		/// labels and formats the designer's "{0}" titles.
		/// </summary>
		public UpdateDownload(UpdateManager updateManager)  : base(updateManager.Config)
		{
			InitializeComponent();
			UpdateManager = updateManager;
			Initialize();
		}

		/// <summary>
		/// The chained constructor has already run Initialize, so assigning here replaces the
		/// culture that Initialize captured.
		/// </summary>
		public UpdateDownload(UpdateManager updateManager, CultureInfo culture)
			: this(updateManager)
		{
			_currentCulture = culture;
		}
		#endregion

		#region Properties
		/// <summary>
		/// When true, Updater_ActivationCompleted records success but leaves the dialog open.
		/// </summary>
		private bool WaitingOnUser
		{
			get{ return _waitingOnUser; }
			set
			{
				_waitingOnUser = value;
			}
		}

		private int FileCount
		{
			get{ return _fileCount; }
			set{ _fileCount = value; }
		}

		private UpdateManager UpdateManager
		{
			get{ return _updateManager; }
			set{ _updateManager = value; }
		}

		private BackgroundWorker WorkerThread
		{
			get{ return _workThread; }
			set{ _workThread = value; }
		}

		private CultureInfo CurrentCulture
		{
			get
			{
				return _currentCulture;
			}
			set
			{
				_currentCulture = value;
			}
		}
		#endregion

		#region Initializer
		/// <summary>
		/// Called once from the constructor, so each "{0}" placeholder is still present when the
		/// product name is formatted into it.
		/// </summary>
		private void Initialize()
		{
			lblDownloadProgress.Text = String.Empty;
			lblFilesTransfered.Text = string.Empty;
			lblStatus.Text = String.Empty;

			CurrentCulture = Thread.CurrentThread.CurrentUICulture;
			// The state starts as Canceled, so closing before any handler sets Success or Error
			// yields the Canceled exit code.
			UpdateManager.UpdateState = UpdateManager.UpdateStates.Canceled;

			WorkerThread = new BackgroundWorker();
			WorkerThread.WorkerReportsProgress = true;
			WorkerThread.WorkerSupportsCancellation = true;

			//Subscibe to events on the threads so we can signal back to the display
			WorkerThread.DoWork += new DoWorkEventHandler(WorkerThread_DoWork);
			WorkerThread.ProgressChanged += new ProgressChangedEventHandler(WorkerThread_ProgressChanged);
			WorkerThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerThread_RunWorkerCompleted);

			// The designer text "Updating {0}" becomes "Updating " followed by the configured
			// product name.
			this.Text = String.Format(this.Text, Config.ProductName);
			this.pnlNews.HeaderText = String.Format(this.pnlNews.HeaderText, Config.ProductName);
		}
		#endregion

		#region Status invokers
		/// <summary>
		/// When called from a non-UI thread, it re-invokes itself through Invoke, which blocks the
		/// caller until the UI thread has set the label.
		/// </summary>
		private void SetFileHistoryText(string status)
		{
			if (this.InvokeRequired)
			{
				SetTextCallback d = new SetTextCallback(SetFileHistoryText);
				this.Invoke(d, new object[] { status });
			}
			else
			{
				lock (_syncRoot)
				{
					lblFilesTransfered.Text = status;
				}
			}
		}
		private void SetStatusText(string status)
		{
			if (this.InvokeRequired)
			{
				SetTextCallback d = new SetTextCallback(SetStatusText);
				this.Invoke(d, new object[] { status });
			}
			else
			{
				lock (_syncRoot)
				{
					lblStatus.Text = status;
				}

			}
		}

		/// <summary>
		/// Uses the same Invoke re-entry pattern as the other setters, but returns early instead of
		/// using an else branch.
		/// </summary>
		private void SetCancelButtonText(string text)
		{
			if (this.InvokeRequired)
			{
				SetTextCallback d = new SetTextCallback(SetCancelButtonText);
				this.Invoke(d, new object[] { text });
				return;
			}
			btnCancel.Text = text;
		}

		private delegate void SetTextCallback(string status);
		#endregion

		#region Close control invokers
		/// <summary>
		/// Can be called from updater event threads. The IsDisposed check skips Close when the form
		/// has already been torn down.
		/// </summary>
		public void CloseDialog()
		{
			if (this.InvokeRequired)
			{
				CloseDialogCallback d = new CloseDialogCallback(CloseDialog);
				this.Invoke(d);
			}
			else
			{
				if (!this.IsDisposed)
				{
					Close();
				}
			}
		}
		private delegate void CloseDialogCallback();
		#endregion

		#region Download code
		#region Load event
		/// <summary>
		/// Starting the worker here, not in the constructor, means the window handle exists before
		/// any handler calls Invoke.
		/// </summary>
		private void UpdateDownload_Load(object sender, EventArgs e)
		{
			WorkerThread.RunWorkerAsync();
		}
		#endregion

		#region Thread event handlers
		/// <summary>
		/// Raised on the UI thread. A DoWork exception is recorded as Error and then rethrown with
		/// its original stack trace.
		/// </summary>
		private void WorkerThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				UpdateManager.UpdateState = UpdateManager.UpdateStates.Error;
				ExceptionUtility.PreserveStackTraceAndThrow(e.Error);
			}
		}

		/// <summary>
		/// Normally raised on the UI thread through the worker; the InvokeRequired branch covers
		/// any other caller.
		/// </summary>
		private void WorkerThread_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			//By doing this IN the method, we do not have to repeat the half dozen lines in each section of code that handle this delegate
			//We could do it in the DownloadProgress, since that is the only time progress is changed, but it seams cleaner to simply write it each time
			//we are in here
			if (this.InvokeRequired == true)
			{
				ProgressChangedCallback d = new ProgressChangedCallback(WorkerThread_ProgressChanged);
				this.Invoke(d, new object[] { sender, e });
			}
			else
			{
				try
				{
					// Skips small steps. For example, with _lastProgress 40, a value of 41 returns
					// early and 42 is shown. A value of 100, or any value while _lastProgress is
					// 0, always passes.
					if (e.ProgressPercentage - _lastProgress < 2 && _lastProgress != 0 && e.ProgressPercentage != 100)
					{
						return;
					}
					else
					{
						// UserState is the Progress snapshot built in Updater_DownloadProgress.
						Progress p = (Progress)e.UserState;
						this.Text = String.Format("({0}%) {1}", e.ProgressPercentage.ToString(), String.Format(Resources.UpdatingApplication, Config.ProductName));
						// Integer division truncates kilobytes; for example, 1536 bytes shows as
						// 1.
						lblDownloadProgress.Text = String.Format("({0} {1} {2} {3})", (p.BytesTransferred / 1024).ToString(), Resources.KBOf, (p.BytesTotal / 1024).ToString(), Resources.KBReceived);
                        lblFilesTransfered.Text = String.Format(Resources.FilesTransfered, p.FilesTransferred.ToString(), p.FilesTotal.ToString());
						// A percentage outside the bar's range throws here, and the empty catch
						// below swallows it.
						this.progressDownload.Value = e.ProgressPercentage;
					}
				}
				catch
				{
					//The progress is final, its already at 100
				}
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread, which does not inherit the form thread's UI culture.
		/// </summary>
		private void WorkerThread_DoWork(object sender, DoWorkEventArgs e)
		{
			if (this.CurrentCulture != null)
			{
				//Set the current thread culture so the worker thread shows messages
				//in the correct language.  This is not a normal operation, but we
                //want to make sure the thread is the spawning thread and not the caller
				if (!HasConfig || this.Config.SetThreadCulture() == false)
				{
					try
					{
						// Only reached when there is no config or its SetThreadCulture returns
						// false. A failure is ignored and the thread keeps its default culture.
						Thread.CurrentThread.CurrentUICulture = CurrentCulture;
					}
					catch{} //Do not want non-english messages
				}
			}

			// Handlers are attached before DownloadManifests starts, so no early updater event is
			// missed.
			UpdateManager.Updater.DownloadStarted		+= new DownloadStartedEventHandler(Updater_DownloadStarted);
			UpdateManager.Updater.DownloadProgress		+= new DownloadProgressEventHandler(Updater_DownloadProgress);
			UpdateManager.Updater.DownloadCompleted		+= new DownloadCompletedEventHandler(Updater_DownloadCompleted);
			UpdateManager.Updater.DownloadError			+= new DownloadErrorEventHandler(Updater_DownloadError);
			UpdateManager.Updater.DownloadRetry			+= new DownloadRetryEventHandler(Updater_DownloadRetry);
			UpdateManager.Updater.ActivationError		+= new ActivationErrorEventHandler(Updater_ActivationError);
			UpdateManager.Updater.ActivationStarted		+= new ActivationStartedEventHandler(Updater_ActivationStarted);
			UpdateManager.Updater.ActivationInitializing+= new ActivationInitializingEventHandler(Updater_ActivationInitializing);
			UpdateManager.Updater.ActivationInitializationAborted		+= new ActivationInitializationAbortedEventHandler(Updater_ActivationInitializationAborted);
			UpdateManager.Updater.ActivationCompleted	+= new ActivationCompletedEventHandler(Updater_ActivationCompleted);
			DownloadManifests();
		}
		#endregion

		#region helper functions
		/// <summary>
		/// Computed lazily. It is used only when there are at least two manifests and the first is
		/// not mandatory; it then collects the mandatory ones from index 1 on. For example, [A
		/// optional, B mandatory, C optional] gives [B]. An empty result leaves the field null, so
		/// the next read recomputes it and DownloadManifests falls back to applying all manifests.
		/// </summary>
		private Manifest[] IncludedMandatoryManifests
		{
			get
			{
				if (_includedMandatoryManifests == null)
				{
					List<Manifest> list = new List<Manifest>();
					if (UpdateManager.Manifests != null)
					{
						if (UpdateManager.Manifests.Length > 1 && !UpdateManager.Manifests[0].Mandatory)
						{
							for (int i = 1; i < UpdateManager.Manifests.Length; i++)
							{
								if (UpdateManager.Manifests[i].Mandatory)
								{
									list.Add(UpdateManager.Manifests[i]);
								}
							}
						}
					}

					if (list.Count > 0)
					{
						_includedMandatoryManifests = list.ToArray();
					}
				}
				return _includedMandatoryManifests;
			}

		}

		/// <summary>
		/// Returns the first element equal to sourceManifest by the == operator, or null when none
		/// matches.
		/// </summary>
		private Manifest FindManifestMatch(Manifest sourceManifest, Manifest[] manifestList)
		{
			foreach (Manifest mani in manifestList)
			{
				if (sourceManifest == mani)
				{
					return mani;
                }
			}
			return null;
		}
		#endregion
		#region Downloading

		/// <summary>
		/// turnOnCount is the number of manifests marked Apply, either the included mandatory ones
		/// or every manifest. It is later compared with the completed-download count.
		/// </summary>
		private void DownloadManifests()
        {
			int turnOnCount = 0;
			if (IncludedMandatoryManifests != null)
			{
				foreach (Manifest turnOnManifest in IncludedMandatoryManifests)
				{
					turnOnManifest.Apply = true;
					turnOnCount += 1;
				}
			}
			else
			{
				foreach (Manifest turnOnManifest in UpdateManager.Manifests)
				{
					turnOnManifest.Apply = true;
					turnOnCount += 1;
				}
			}

            // The full manifest array is passed with a two-hour TimeSpan.
            UpdateManager.Updater.Download(UpdateManager.Manifests, new TimeSpan(2, 0, 0));

			// ManifestDownloaded is raised by Updater_DownloadCompleted. If, when Download
			// returns, it equals turnOnCount (for example 2 applied and 2 completed), activation
			// starts at once. DoWork runs off the UI thread, so this normally goes through Invoke.
			if (this.UpdateManager.ManifestDownloaded == turnOnCount)
			{
				//Manifest downloaded absent of the files, if so just launch the activate
				if (this.InvokeRequired)
				{
					this.Invoke(new MethodInvoker(ActivateManifests));
				}
				else
				{
					ActivateManifests();
				}
			}
		}

		/// <summary>
		/// The counter is reset after activation so a later comparison in DownloadManifests starts
		/// from zero.
		/// </summary>
		private void ActivateManifests()
		{
            UpdateManager.Updater.Activate(UpdateManager.Manifests);
			UpdateManager.ManifestDownloaded = 0;
        }

		#endregion

		#region Activation
		#region Activate complete
		/// <summary>
		/// Success is recorded before the WaitingOnUser check, so closing the dialog later still
		/// reports success.
		/// </summary>
		private void Updater_ActivationCompleted(object sender, ActivationCompleteEventArgs e)
		{
			SetStatusText(Resources.ActivateComplete);
			UpdateManager.UpdateState = UpdateManager.UpdateStates.Success;

			if (WaitingOnUser == true)
			{
                //User is being prompted, dont close until they say so
                return;
			}

			//Close this dialog
			this.CloseDialog();
		}
		#endregion
		#region Updater Retry Event
		/// <summary>
		/// Without a retry manager the event is ignored. When AutoRetryAndShowMessage returns
		/// false, the state becomes Error before each manifest's download is cancelled, and then
		/// the dialog closes.
		/// </summary>
		private void Updater_DownloadRetry(object sender, DownloadRetryEventArgs args)
		{
			if (UpdateManager.RetryManager == null)
			{
				return;
			}

			//Pass the event off to the class library
			ClientRetryManager rm = UpdateManager.RetryManager;

			if (!rm.AutoRetryAndShowMessage(args))
			{
				//We need to do this before we cancel download to prevent an infinite loop because
				//of how the state machine is setup in the updater class.
				UpdateManager.UpdateState = UpdateManager.UpdateStates.Error;

				//If we got no, we cancel the operation
				foreach (Manifest manifest in UpdateManager.Manifests)
				{
					this.UpdateManager.Updater.CancelDownload(manifest);
				}

				CloseDialog();
			}
		}
		#endregion
		#region Initializing event handler
		private void Updater_ActivationInitializing(object sender, ManifestEventArgs e)
		{
			SetStatusText(Resources.InitEngineUpdates);
		}
		#endregion
		#region Started event handler
		private void Updater_ActivationStarted(object sender, ManifestEventArgs e)
		{
			SetStatusText(Resources.ActivateEngineUpdates);
		}
		#endregion

		#region Initialization aborted event handler
		/// <summary>
		/// An aborted activation initialization is reported to the user and the exit code as a
		/// successful completion.
		/// </summary>
		private void Updater_ActivationInitializationAborted(object sender, ManifestEventArgs e)
		{
			SetStatusText(Resources.ActivateComplete);
			UpdateManager.UpdateState = UpdateManager.UpdateStates.Success;
			CloseDialog();
		}
		#endregion

		#region Error event handler
		/// <summary>
		/// The state is set to Error before the exception is rethrown on the updater's calling
		/// thread.
		/// </summary>
		private void Updater_ActivationError(object sender, ManifestErrorEventArgs e)
		{
			UpdateManager.UpdateState = UpdateManager.UpdateStates.Error;
			ExceptionUtility.PreserveStackTraceAndThrow(e.Exception);
		}
		#endregion
		#endregion

		#region API
		private void Updater_DownloadStarted(object sender, DownloadStartedEventArgs e)
		{
			SetStatusText(Resources.DownloadEngineUpdates);
		}

		/// <summary>
		/// Each finished manifest adds its file count; the label passes FileCount as both done and
		/// total. For example, manifests with 3 and 5 files show 8 and 8.
		/// </summary>
		private void Updater_DownloadCompleted(object sender, ManifestEventArgs e)
		{
			SetStatusText(Resources.EngineDownloadSuccess);
            UpdateManager.ManifestDownloaded +=1;
            FileCount += e.Manifest.Files.Count;
            SetFileHistoryText(string.Format(Resources.FilesTransfered, FileCount.ToString(), FileCount.ToString()));
		}
		#endregion
		#endregion

		#region cancel functions
		#region Cancel click event
        /// <summary>
        /// The state is forced to Canceled only while the button still reads the Cancel resource;
        /// the dialog closes in every case.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
		{
            if (btnCancel.Text == Resources.Cancel)
            {
                //done, close
                UpdateManager.UpdateState = UpdateManager.UpdateStates.Canceled;
            }
            CloseDialog();

		}
		#endregion

		#region API
		/// <summary>
		/// Runs on an updater thread. It records the current manifest so FormClosing can cancel it,
		/// then reports a floored percentage. For example, 512 of 2048 bytes gives 25. When
		/// BytesTotal is 0 nothing is reported, which avoids dividing by zero.
		/// </summary>
		private void Updater_DownloadProgress(object sender, DownloadProgressEventArgs e)
		{
			int percent=0;

			lock (this._syncRoot)
			{
				UpdateManager.CurrentManifest = e.Manifest;

				Progress progress = new Progress();
				try
				{
					progress.BytesTransferred = e.BytesTransferred;
					progress.BytesTotal = e.BytesTotal;
					progress.FilesTotal = e.FilesTotal;
					progress.FilesTransferred = e.FilesTransferred;
				}
				catch{}

				if (e.BytesTotal > 0)
				{
					try
					{
						percent=System.Convert.ToInt32(
							Math.Floor(System.Convert.ToDouble(e.BytesTransferred) / System.Convert.ToDouble(e.BytesTotal) * 100));
					}
					catch{}
					WorkerThread.ReportProgress(percent, progress);
				}
			}
		}

		/// <summary>
		/// The state is set to Error before the download exception is rethrown.
		/// </summary>
		private void Updater_DownloadError(object sender, ManifestErrorEventArgs e)
		{
			UpdateManager.UpdateState = UpdateManager.UpdateStates.Error;
			ExceptionUtility.PreserveStackTraceAndThrow(e.Exception);
		}
		#endregion
		#endregion


		#region Form events
		/// <summary>
		/// The exit code is the integer value of UpdateState. Any outcome other than Success
		/// cancels the manifest last seen in progress. All exceptions are swallowed so closing
		/// always proceeds.
		/// </summary>
		private void UpdateDownload_FormClosing(object sender, FormClosingEventArgs e)
		{

			try
			{
				System.Environment.ExitCode = (int)UpdateManager.UpdateState;

				if (UpdateManager.UpdateState != UpdateManager.UpdateStates.Success)
				{
					if (UpdateManager.CurrentManifest != null)
					{
						UpdateManager.Updater.CancelDownload(UpdateManager.CurrentManifest);
                    }
				}
            }
			catch (System.Exception)
			{
			}
        }
		#endregion

		#region Form Designer Code
		/// <summary>
		/// Besides the designer components, this requests cancellation of a busy worker and
		/// disposes the update manager passed to the constructor. Failures in either step are
		/// ignored.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                if (components != null)
				{
					components.Dispose();
				}

	                if (_workThread != null && _workThread.IsBusy)
					{
						try
						{
							_workThread.CancelAsync();
	                    }
						catch
						{
	                    }
	                }

	                if (_updateManager != null)
					{
						try
						{
							_updateManager.Dispose();
	                    }
						catch
						{
	                    }
	                }
			}

            base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			CustomPanel.CustomPanelCurvature curvature1 = new SyteVia.Common.Windows.UI.Controls.CustomPanel.CustomPanelCurvature();
			this.btnCancel = new System.Windows.Forms.Button();
            this.pnlNews = new SyteVia.Common.Windows.UI.Controls.CustomPanel();
			this.lblStatus = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.lblFilesTransfered = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.lblDownloadProgress = new System.Windows.Forms.Label();
			this.progressDownload = new System.Windows.Forms.ProgressBar();
			this.pnlNews.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(452, 192);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 21;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// pnlNews
			// 
			this.pnlNews.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
			this.pnlNews.BackColor = System.Drawing.Color.White;
			this.pnlNews.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(227)), ((System.Byte)(254)), ((System.Byte)(199)));
			this.pnlNews.BorderColor = System.Drawing.Color.Gray;
			this.pnlNews.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlNews.Controls.Add(this.lblStatus);
			this.pnlNews.Controls.Add(this.label1);
			this.pnlNews.Controls.Add(this.label4);
			this.pnlNews.Controls.Add(this.label3);
			this.pnlNews.Controls.Add(this.lblFilesTransfered);
			this.pnlNews.Controls.Add(this.label5);
			this.pnlNews.Controls.Add(this.lblDownloadProgress);
			this.pnlNews.Controls.Add(this.progressDownload);
			curvature1.All = new System.Nullable<int>(20);
			curvature1.Bottom = new System.Nullable<int>(20);
			curvature1.BottomLeft = 20;
			curvature1.BottomRight = 20;
			curvature1.Top = new System.Nullable<int>(20);
			curvature1.TopLeft = 20;
			curvature1.TopRight = 20;
			this.pnlNews.Curvature = curvature1;
			this.pnlNews.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pnlNews.GradientDirection = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this.pnlNews.HeaderColor = System.Drawing.Color.LightGray;
			this.pnlNews.HeaderColor2 = System.Drawing.Color.White;
			this.pnlNews.HeaderFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pnlNews.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.pnlNews.HeaderGradientDirection = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.pnlNews.HeaderImage = Resources.Internet_32;
			this.pnlNews.HeaderText = "Updating {0}";
			this.pnlNews.Image = null;
			this.pnlNews.ImageLocation = new System.Drawing.Point(4, 4);
			this.pnlNews.ImageSize = new System.Drawing.Size(0, 0);
			this.pnlNews.Location = new System.Drawing.Point(0, 0);
			this.pnlNews.Margin = new System.Windows.Forms.Padding(0, 6, 0, 9);
			this.pnlNews.Name = "pnlNews";
			this.pnlNews.ShadowColor = System.Drawing.Color.Gray;
			this.pnlNews.ShadowThickness = 3;
			this.pnlNews.Size = new System.Drawing.Size(528, 188);
			this.pnlNews.TabIndex = 17;
			this.pnlNews.TextLocation = new System.Drawing.Point(0, 0);
			// 
			// lblStatus
			// 
			this.lblStatus.AutoEllipsis = true;
			this.lblStatus.Location = new System.Drawing.Point(176, 156);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(332, 16);
			this.lblStatus.TabIndex = 24;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(56, 156);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 14);
			this.label1.TabIndex = 23;
			this.label1.Text = "Status:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(52, 52);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(436, 28);
			this.label4.TabIndex = 22;
			this.label4.Text = "This may take several minutes.  You can use your computer to do other tasks during the installation.";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(56, 108);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(106, 14);
			this.label3.TabIndex = 21;
			this.label3.Text = "Download progress:";
			// 
			// lblFilesTransfered
			// 
			this.lblFilesTransfered.AutoEllipsis = true;
			this.lblFilesTransfered.Location = new System.Drawing.Point(176, 132);
			this.lblFilesTransfered.Name = "lblFilesTransfered";
			this.lblFilesTransfered.Size = new System.Drawing.Size(332, 16);
			this.lblFilesTransfered.TabIndex = 19;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(56, 132);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(86, 14);
			this.label5.TabIndex = 16;
			this.label5.Text = "Files transfered:";
			// 
			// lblDownloadProgress
			// 
			this.lblDownloadProgress.AutoEllipsis = true;
			this.lblDownloadProgress.Location = new System.Drawing.Point(176, 108);
			this.lblDownloadProgress.Name = "lblDownloadProgress";
			this.lblDownloadProgress.Size = new System.Drawing.Size(332, 16);
			this.lblDownloadProgress.TabIndex = 15;
			// 
			// progressDownload
			// 
			this.progressDownload.Location = new System.Drawing.Point(52, 88);
			this.progressDownload.Name = "progressDownload";
			this.progressDownload.Size = new System.Drawing.Size(456, 12);
			this.progressDownload.Step = 1;
			this.progressDownload.TabIndex = 13;
			// 
			// UpdateDownload
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(550, 224);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.pnlNews);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateDownload";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Updating {0}";
			this.Load += new System.EventHandler(this.UpdateDownload_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateDownload_FormClosing);
			this.pnlNews.ResumeLayout(false);
			this.pnlNews.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		//Keep track of progress statistics
		private class Progress
		{
			/// <summary>
			/// A snapshot of one DownloadProgress event, handed to ReportProgress as UserState and
			/// read back in WorkerThread_ProgressChanged.
			/// </summary>
			long _bytesTransferred;
            long _bytesTotal;
			int _filesTransferred;
			int _filesTotal;

			public long BytesTransferred
			{
				get{ return _bytesTransferred; }
				set{ _bytesTransferred = value; }
			}

			public long BytesTotal
			{
				get{ return _bytesTotal; }
				set{ _bytesTotal = value; }
			}

			public int FilesTotal
			{
				get{ return _filesTotal; }
				set{ _filesTotal = value; }
			}

			public int FilesTransferred
			{
				get{ return _filesTransferred; }
				set{_filesTransferred = value; }
			}
		}

		/// <summary>
		/// Its signature matches WorkerThread_ProgressChanged, so that handler can re-invoke itself
		/// through Invoke.
		/// </summary>
		private delegate void ProgressChangedCallback(object sender,ProgressChangedEventArgs e);
	}
}
