using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SyteVia.DriverDetective.ExceptionLogging;

namespace SyteVia.Common.Windows.UI.Wizard
{
    /// <summary>
    /// This is the base wizard class.  It handles control of the dialogs as
    /// well as navigation of panels.
    /// </summary>
	public class WizardController
        : ApplicationContext,
        IDisposable
	{
        /// <summary>
        /// Wizard starting, occurs before the wizard starts.  This event can
        /// be cancelled.
        /// </summary>
		public event CancelEventHandler WizardStarting;

        /// <summary>
        /// Wizard started, occurs after the wizard begins.
        /// </summary>
        public event EventHandler WizardStarted;

        /// <summary>
        /// Navigating from panel, occurs before navigating from a panel.  This
        /// event can be cancelled.
        /// </summary>
        public event WizardPanelCancelEventHandler NavigatingFromPanel;

        /// <summary>
        /// Navigated from panel, occurs after navigating from a panel.
        /// </summary>
        public event WizardPanelEventHandler NavigatedFromPanel;

        /// <summary>
        /// Navigating to panel, occurs before navigating to a panel.  This
        /// event can be cancelled.
        /// </summary>
        public event WizardPanelCancelEventHandler NavigatingToPanel;

        /// <summary>
        /// Navigated to panel, occurs after navigating to a panel.
        /// </summary>
        public event WizardPanelEventHandler NavigatedToPanel;

        /// <summary>
        /// Wizard closing occurs before the wizard is being closed.  This
        /// event can be cancelled.
        /// </summary>
        public event CancelEventHandler WizardClosing;

        /// <summary>
        /// Wizard closed, occurs after the wizard is closed.
        /// </summary>
        public event EventHandler WizardClosed;

        /// <summary>
        /// Stays -1 until the first navigation. Any index outside _panels makes ActivePanel null.
        /// Shutdown does not reset it, so the last panel stays active.
        /// </summary>
        private int _currentPanelIndex = -1;
        /// <summary>
        /// Position in _navigationHistory of the entry now shown; -1 while the history is empty.
        /// </summary>
        private int _currentNavigationIndex = -1;
        private bool _hasLifeCycleCompleted = false;
        private bool _isWizardInitialized = false;
        private bool _isWizardInitializing = false;
        private bool _isWizardStarting = false;
        private bool _isWizardStarted = false;
        /// <summary>
        /// Set by OnWizardDialogShown, while _wizardDialogShown is set by Dialog_Shown itself. An
        /// override of OnWizardDialogShown that skips the base call leaves only the latter true.
        /// </summary>
        private bool _isWizardDialogShown = false;
        /// <summary>
        /// List order is the order used by sequential Next and Previous and by the first and last
        /// panel searches.
        /// </summary>
        private List<IWizardPanel> _panels = new List<IWizardPanel>();
        /// <summary>
        /// Keyed with the default ordinal, case-sensitive comparer, while IsNavigatedTo(string)
        /// compares names ignoring case.
        /// </summary>
        private Dictionary<string, IWizardPanel> _namedPanels =
            new Dictionary<string, IWizardPanel>();
        /// <summary>
        /// History entries keep the args, so moving back or forward re-initializes a panel with the
        /// args it first received.
        /// </summary>
        private List<PanelNavHistoryEntry> _navigationHistory =
            new List<PanelNavHistoryEntry>();
        private IWizardDialog _wizardDialog;
        private bool _wizardDialogShown;
        private bool _forceClose;

        /// <summary>
        /// This is a simple class used by the controller to store implicit
        /// navigation history.
        /// </summary>
        private class PanelNavHistoryEntry
        {
            public readonly IWizardPanel Panel;
            public readonly object NavigationArgs;

            public PanelNavHistoryEntry(IWizardPanel panel, object args)
            {
                this.Panel = panel;
                this.NavigationArgs = args;
            }
        }

        /// <summary>
        /// Used to re-run InitPanel on the panel's UI thread.
        /// </summary>
        delegate void InitPanelDelegate(IWizardPanel panel, object args);

        /// <summary>
        /// Gets a flag indicating whether the wizard has completed its life
        /// cycle.  This should be used whenever the IWizardDialog.Closed is
        /// raised.
        /// </summary>
        public bool Complete
        {
            get
            {
                return _hasLifeCycleCompleted;
            }
        }

        /// <summary>
        /// Gets the active wizard panel.  If the wizard has not started then
        /// null is returned.
        /// </summary>
        public IWizardPanel ActivePanel
        {
            get
            {
                if (_currentPanelIndex >= 0 && _currentPanelIndex < _panels.Count)
                    return _panels[_currentPanelIndex];
                return null;
            }
        }

        /// <summary>
        /// Gets the wizard dialog
        /// </summary>
        public IWizardDialog WizardDialog
        {
            get
            {
                return _wizardDialog;
            }
        }

        /// <summary>
        /// Gets the wizard dialog as a Form instance.  If the
        /// IWizardDialog is not a Form then this value is null.  This
        /// is a convenience property.
        /// </summary>
        public Form WizardForm
        {
            get
            {
                return _wizardDialog as Form;
            }
        }

        /// <summary>
        /// Gets or Sets the IWizardDialog.Enabled state
        /// </summary>
        public bool WizardDialogEnabled
        {
            get
            {
                // SetDialog must have been called first; with no dialog this throws.
                return WizardDialog.Enabled;
            }
            set
            {
                WizardDialog.Enabled = value;
            }
        }

        /// <summary>
        /// Gets a flag indicating that the wizard dialog has been shown or not.
        /// </summary>
        public bool WizardDialogShown
        {
            get
            {
                return _wizardDialogShown;
            }
        }

        /// <summary>
        /// Gets a list of panels managed by the wizard.
        /// </summary>
        public List<IWizardPanel> Panels
        {
            get
            {
                // This is the live list. Panels added here directly skip the name registration and
                // duplicate check done by AddPanel.
                return _panels;
            }
        }

        /// <summary>
        /// Gets or Sets a flag to force the wizard to close.  This flag
        /// adds unconditional support when the wizard is closing. It will
        /// ignore a cancelled WizardClosing event.
        /// </summary>
        public bool ForceClose
        {
            get
            {
                return _forceClose;
            }
            set
            {
                _forceClose = value;
            }
        }

        /// <summary>
        /// Gets a flag indicating if the wizard has been initialized or
        /// not
        /// </summary>
        public bool IsWizardInitialized
        {
            get
            {
                return _isWizardInitialized;
            }
            private set
            {
                _isWizardInitialized = value;
            }
        }

        /// <summary>
        /// Gets a flag indicating if the wizard is being initialized
        /// </summary>
        public bool IsWizardInitializing
        {
            get
            {
                return _isWizardInitializing;
            }
            private set
            {
                _isWizardInitializing = value;
            }
        }

        /// <summary>
        /// Gets a flag indicating
        /// if the wizard is in the process of starting
        /// </summary>
        public bool IsWizardStarting
        {
            get
            {
                return _isWizardStarting;
            }
            private set
            {
                _isWizardStarting = value;
            }
        }

        /// <summary>
        /// Gets a flag indicating if the wizard has started
        /// </summary>
        public bool IsWizardStarted
        {
            get
            {
                return _isWizardStarted;
            }
            private set
            {
                _isWizardStarted = value;
            }
        }

        /// <summary>
        /// Gets a flag indicating if the wizard dialog has shown
        /// </summary>
        public bool IsWizardDialogShown
        {
            get
            {
                return _isWizardDialogShown;
            }
            private set
            {
                _isWizardDialogShown = value;
            }
        }

        #region Setup
        /// <summary>
        /// Initializes the wizard and its panels
        /// </summary>
        /// <returns>Returns true if the wizard is successfully initialized.</returns>
        public bool Initialize()
        {
            // Both guards return true, so a call made from inside OnInitializing reports success
            // before initialization has finished.
            if (this.IsWizardInitialized)
                return true;

            if (this.IsWizardInitializing)
                return true;

            IsWizardInitializing = true;

            try
            {
                bool ret = OnInitializing();
                // Only success is remembered. After a false result, a later call runs
                // OnInitializing again.
                if (ret)
                    this.IsWizardInitialized = true;

                return ret;
            }
            finally
            {
                // Cleared even when OnInitializing throws, so initialization can be tried again.
                IsWizardInitializing = false;
            }
        }

        /// <summary>
        /// Adds a wizard panel which is used in the wizard navigation
        /// </summary>
        /// <param name="panel">The panel to be added</param>
        public void AddPanel(IWizardPanel panel)
        {
            // Panels without a NavigateName are still added for sequential navigation. They cannot
            // be reached by name or used as a start panel.
            if (panel == null)
                throw new Exception("Wizard panels must support IWizardPanel");

            // Should we keep track of this panel for navigation?
            if (!string.IsNullOrEmpty(panel.NavigateName)) {
                // Does the name already exist?
                if (_namedPanels.ContainsKey(panel.NavigateName)) {
                    // Throws before anything is added, so a duplicate name leaves both collections
                    // unchanged.
                    throw new Exception("Wizard Navigation Panels can't share names");
                } else {
                    _namedPanels[panel.NavigateName] = panel;
                }
            }

            _panels.Add(panel);
        }
        #endregion

        #region Navigation
        #region Support
        /// <summary>
        /// Enables or disables the navigation buttons depending on the active
        /// panel
        /// </summary>
        public void EnableDisableNavigationButtons()
        {
            EnableDisableNavigationButtons(this.ActivePanel as System.Windows.Forms.Control);
        }

        /// <summary>
        /// Enables or disables the navigation buttons depending on the panel
        /// provided
        /// </summary>
        /// <param name="wizardPanel">The panel determining if the navigation buttons are enabled or disabled</param>
        public void EnableDisableNavigationButtons(System.Windows.Forms.Control wizardPanel)
        {
            // Perform null check, if null then leave the buttons as they are
            if (wizardPanel == null) {
                return;
            }

            // Get the panel
            IWizardPanel panel = (IWizardPanel)wizardPanel;

            // Each navigation control is optional. The cast above throws if the control is not an
            // IWizardPanel, and SetDialog must have run.
            if (_wizardDialog.NavigatePreviousControl != null) {
                _wizardDialog.NavigatePreviousControl.Enabled =
                    panel.CanNavigatePrevious;
            }

            if (_wizardDialog.NavigateNextControl != null) {
                _wizardDialog.NavigateNextControl.Enabled =
                    panel.CanNavigateNext;
            }

            if (_wizardDialog.NavigateFinishControl != null) {
                _wizardDialog.NavigateFinishControl.Enabled =
                    panel.CanNavigateFinish;
            }
        }

        /// <summary>
        /// Queries the wizard to see if it is currently navigated to the panel
        /// by the panel index provided.
        /// </summary>
        /// <param name="index">The ordinal panel index</param>
        /// <returns>Returns true if the wizard has navigated to the panel, false otherwise</returns>
        public bool IsNavigatedTo(int index)
        {
            if (this.ActivePanel == null)
                return false;

            return _currentPanelIndex == index;
        }

        /// <summary>
        /// Queries the wizard to see if it is currently navigated to the panel
        /// by the panel name provided.
        /// </summary>
        /// <param name="panelName">Then panel name</param>
        /// <returns>Returns true if the wizard has navigated to the panel, false otherwise</returns>
        public bool IsNavigatedTo(string panelName)
        {
            if (this.ActivePanel == null)
                return false;

            // Case-insensitive, unlike the lookups in _namedPanels.
            return string.Compare(this.ActivePanel.NavigateName, panelName, true) == 0;
        }
        #endregion

        #region Navigation by Assignment
        /// <summary>
        /// Navigates to the first panel.  This can be used to reset
        /// the wizard.
        /// </summary>
        public void NavigateFirst()
        {
            NavigateFirst(null);
        }

        /// <summary>
        /// Navigates to the first panel.  This can be used to reset
        /// the wizard.
        /// </summary>
        /// <param name="args">User data supplied to the panels</param>
        public void NavigateFirst(object args)
        {
            // If no panel supports named navigation, the search returns -1 and the indexer in
            // NavigateTo(int) throws.
            NavigateTo(FindFirstNavigablePanel(), args);
        }

        /// <summary>
        /// Navigates to the last panel.  This can be used to reset the
        /// wizard.
        /// </summary>
        public void NavigateLast()
        {
            NavigateLast(null);
        }

        /// <summary>
        /// Navigates to the last panel.  This can be used to reset the
        /// wizard.
        /// </summary>
        /// <param name="args">User data supplied to the panels</param>
        public void NavigateLast(object args)
        {
            NavigateTo(FindLastNavigablePanel(), args);
        }

        /// <summary>
        /// Navigates to the panel specified by panel name.
        /// </summary>
        /// <param name="panelName">The panel name to navigate to.</param>
        public void NavigateTo(string panelName)
        {
            NavigateTo(panelName, null);
        }


        /// <summary>
        /// Navigates to the panel specified by panel name.
        /// </summary>
        /// <param name="panelName">The panel name to navigate to.</param>
        /// <param name="args">User data supplied to the panels</param>
        public void NavigateTo(string panelName, object args)
        {
            // Unknown names throw here, and a null name makes ContainsKey throw.
            if (!_namedPanels.ContainsKey(panelName)) {
                throw new ArgumentException(string.Format("Wizard Panel '{0}' does not exist", panelName));
            }

            IWizardPanel panel = _namedPanels[panelName];
            int panelIndex = _panels.IndexOf(panel);
            // A named panel that has been taken out of the Panels list is skipped silently.
            if (panelIndex < 0) {
                return;
            }

            NavigateTo(panelIndex, args);
        }

        /// <summary>
        /// Navigates to the panel at the supplied index.  If the wizard
        /// is not started then the wizard is started.
        /// </summary>
        /// <param name="index">The panel index to navigate to.</param>
        public void NavigateTo(int index)
        {
            NavigateTo(index, null);
        }

        /// <summary>
        /// Navigates to the panel at the supplied index.  If the wizard
        /// is not started then the wizard is started.
        /// </summary>
        /// <param name="index">The panel index to navigate to.</param>
        /// <param name="args">User data supplied to the panels</param>
        public void NavigateTo(int index, object args)
        {
            // An index outside the list throws here.
            IWizardPanel panel = _panels[index];
            NavigateTo(panel, index, args, true);
        }

        /// <summary>
        /// Navigates to the panel at the supplied index.  If the wizard
        /// is not started then the wizard is started at the panel.
        /// </summary>
        /// <param name="panel">The panel for the panel index to navigate to.</param>
        /// <param name="index">The panel index to navigate to.</param>
        /// <param name="args">User data supplied to the panels</param>
        /// <param name="implicitHistory">Causes the navigation to be added to the navigation history</param>
        private void NavigateTo(IWizardPanel panel, int index, object args, bool implicitHistory)
        {
            // Verify the panel
            if (panel == null)
                return;

            // Has the wizard been started
            if (!this.IsWizardStarting && !this.IsWizardStarted)
            {
                // Before the wizard runs, navigating starts it instead. The start re-enters this
                // method by the panel's name while IsWizardStarting is true, so the index is
                // looked up again rather than taken from here.
                StartWizard(panel.NavigateName, args);
                return;
            }

            // Vetoes are checked in this order: the current panel's QueryNavigateFrom, then
            // NavigatingFromPanel, then NavigatingToPanel. Any veto returns before anything
            // changes.
            IWizardPanel previousPanel = this.ActivePanel;

            // Fire off the navigation events
            if (previousPanel != null)
            {
                // Query the panels
                if (!previousPanel.QueryNavigateFrom(NavigateFromReasons.WizardNavigation))
                    return;

                WizardPanelCancelEventArgs navigateArgs = new WizardPanelCancelEventArgs(previousPanel);
                OnNavigatingFromPanel(navigateArgs);
                if (navigateArgs.Cancel)
                {
                    return;
                }
            }

            WizardPanelCancelEventArgs navigateToArgs = new WizardPanelCancelEventArgs(panel);
            OnNavigatingToPanel(navigateToArgs);
            if (navigateToArgs.Cancel)
            {
                return;
            }

            // Wire in the new panel
            InitPanel(panel, args);
            // Set only after InitPanel succeeds. If it throws, the index still names the old
            // panel, although the container may already hold the new one.
            _currentPanelIndex = index;
            // History moves pass false and adjust _currentNavigationIndex themselves.
            if (implicitHistory)
            {
                // Toss away the remainder of history
                if (_currentNavigationIndex >= 0 && _navigationHistory.Count > 0 &&
                    _currentNavigationIndex < _navigationHistory.Count - 1)
                {
                    // Forward entries are dropped first. Example: history A,B,C,D at index 1;
                    // navigating to E removes C and D, giving A,B,E at index 2.
                    int startIndex = Math.Max(_currentNavigationIndex + 1, 0);
                    int length = Math.Max(_navigationHistory.Count - _currentNavigationIndex - 1, 1);
                    _navigationHistory.RemoveRange(startIndex, length);
                }

                _navigationHistory.Add(new PanelNavHistoryEntry(panel, args));
                _currentNavigationIndex = _navigationHistory.Count - 1;
            }

            // Fire off the navigation events
            if (previousPanel != null)
            {
                // The old panel is hidden only after the new one has run Initialize and PanelShown
                // inside InitPanel.
                previousPanel.PanelHidden();
                OnNavigatedFromPanel(previousPanel);
            }

            OnNavigatedToPanel(panel);
        }

        /// <summary>
        /// Navigates to the previous navigable panel if one is available.
        /// Previous is calculated using the dependant navigation not
        /// history navigation.
        /// </summary>
        public void NavigatePrevious()
        {
            NavigatePrevious(null);
        }

        /// <summary>
        /// Navigates to the previous navigable panel if one is available.
        /// Previous is calculated using the dependant navigation not
        /// history navigation.
        /// </summary>
        /// <param name="args">User data supplied to the panels</param>
        public void NavigatePrevious(object args)
        {
            // Requires an active panel; at index -1 the indexer throws.
            int panelIndex = _currentPanelIndex;
            IWizardPanel panel = _panels[panelIndex];

            // A panel with named navigation must name an existing previous target, otherwise this
            // throws. Unlike NavigateNext, there is no fallback.
            if (panel != null && panel.SupportNamedNavigation)
            {
                bool targetInNavigableHistory = false;
                if (panel.NavigateNamePreviousTarget != null && _namedPanels.ContainsKey(panel.NavigateNamePreviousTarget))
                {
                    // Get the target
                    IWizardPanel target = _namedPanels[panel.NavigateNamePreviousTarget];
                    if (target != null)
                    {
                        // Get the target index
                        panelIndex = _panels.IndexOf(target);

                        // The target is the delegated panel for explicit support
                        targetInNavigableHistory = true;
                    }
                }

                if (!targetInNavigableHistory)
                {
                    // Hard wizard class fault
                    throw new ApplicationException("Previous navigation panel not found.");
                }
            }
            else if (panelIndex > 0)
            {
                // The previous panel in the sequence
                panelIndex--;
            }

            // At the first panel without named navigation the index stays 0, so that panel is
            // navigated to again.
            NavigateTo(panelIndex, args);
        }

        /// <summary>
        /// Navigates to the next navigable panel if one is available.
        /// Next is calculated using the dependant navigation not
        /// history navigation.
        /// </summary>
        public void NavigateNext()
        {
            NavigateNext(null);
        }

        /// <summary>
        /// Navigates to the next navigable panel if one is available,
        /// otherwise the wizard is finished.  Next is calculated using
        /// the dependant navigation not history navigation.
        /// </summary>
        /// <param name="args">User data supplied to the panels</param>
        public void NavigateNext(object args)
        {
            int panelIndex = _currentPanelIndex;
            IWizardPanel panel = _panels[panelIndex];

            // A named panel without a valid next target finishes the wizard instead of throwing.
            // The increment below only runs for panels without named navigation, and stepping past
            // the last panel also finishes.
            if (panel != null && panel.SupportNamedNavigation)
            {
                bool targetInNavigableHistory = false;
                if (panel.NavigateNameNextTarget != null && _namedPanels.ContainsKey(panel.NavigateNameNextTarget))
                {
                    // Get the target
                    IWizardPanel target = _namedPanels[panel.NavigateNameNextTarget];
                    if (target != null)
                    {
                        // Get the index
                        panelIndex = _panels.IndexOf(target);
                        targetInNavigableHistory = true;
                    }
                }

                if (!targetInNavigableHistory)
                {
                    // No next panel, finish the wizard
                    NavigateFinish();
                    return;
                }
            }
            else if (++panelIndex >= _panels.Count)
            {
                // No next panel in the sequence, finish the wizard
                NavigateFinish();
                return;
            }

            // Navigate to the next panel in the sequence
            NavigateTo(panelIndex, args);
        }

        /// <summary>
        /// Navigates to the last panel that the wizard navigated to.
        /// </summary>
        public void NavigateHistoryBack()
        {
            if (_navigationHistory == null)
                return;

            if (_navigationHistory.Count <= 1)
                return;

            if (_currentNavigationIndex <= 0)
                return;

            PanelNavHistoryEntry entry = _navigationHistory[_currentNavigationIndex - 1];
            // Passes false so that moving through the history does not rewrite it.
            NavigateTo(entry.Panel, _panels.IndexOf(entry.Panel), entry.NavigationArgs, false);
            // The index moves only if the panel is now active, that is, no veto stopped the
            // navigation.
            if (this.ActivePanel == entry.Panel)
                _currentNavigationIndex--;
        }

        /// <summary>
        /// Navigates to the next panel in the navigation history.
        /// </summary>
        public void NavigateHistoryForward()
        {
            if (_navigationHistory == null)
                return;

            if (_navigationHistory.Count <= 1)
                return;

            if (_currentNavigationIndex < 0)
                return;

            // Already at the newest entry, so there is nothing to move to.
            if (_currentNavigationIndex >= (_navigationHistory.Count - 1))
                return;

            PanelNavHistoryEntry entry = _navigationHistory[_currentNavigationIndex + 1];
            NavigateTo(entry.Panel, _panels.IndexOf(entry.Panel), entry.NavigationArgs, false);
            if (this.ActivePanel == entry.Panel)
                _currentNavigationIndex++;
        }

        /// <summary>
        /// Raises the CancelEventArgs with it's e.Cancel = false.
        /// Afterward, wizard shutdown is attempted through the Shutdown() method.
        /// </summary>
        public void NavigateFinish()
        {
            NavigateFinish(new CancelEventArgs());
        }

        /// <summary>
        /// Raises the CancelEventArgs supplied, wizard shutdown is attempted
        /// through the Shutdown() method.
        /// </summary>
        /// <param name="e">A cancel event arg to filter IWizardPanel.NavigateFrom and IWizardDialog.NavigateFinish.</param>
        protected virtual void NavigateFinish(CancelEventArgs e)
        {
            // Query the panels
            if (this.ActivePanel != null)
            {
                // A panel refusing to close sets Cancel. When the call comes from Dialog_Closing,
                // this also keeps the form open.
                if (!this.ActivePanel.QueryNavigateFrom(NavigateFromReasons.WizardClosing))
                {
                    e.Cancel = true;
                }
                else // OK
                {
                    Shutdown(e);
                }
            }
            else // OK
            {
                Shutdown(e);
            }
        }
        #endregion
        #endregion

        #region Dialogs
        /// <summary>
        /// Sets the controllers dialog to the Form supplied.  
        /// </summary>
        /// <param name="dialog">The dialog to use with this controller.  This dialog's root UI container must support UserInterfaceContainerControl otherwise this control does not know how to wire the dialog in.</param>
        public virtual void SetDialog(Form dialog)
        {
            IWizardDialog wizardDialog = dialog as IWizardDialog;
            if (wizardDialog == null)
                throw new Exception("Wizard dialogs must support IWizardDialog");

            // Verify the root UI container
            if (wizardDialog.UserInterfaceContainerControl == null)
                throw new Exception("Wizard dialogs must have a non null UI Root");

            // Stored before the click handlers are wired, since those handlers navigate through
            // _wizardDialog.
            _wizardDialog = wizardDialog;

            if (_wizardDialog.NavigatePreviousControl != null)
                _wizardDialog.NavigatePreviousControl.Click += NavigatePreviousControl_Click;

            if (_wizardDialog.NavigateNextControl != null)
                _wizardDialog.NavigateNextControl.Click += NavigateNextControl_Click;

            if (_wizardDialog.NavigateFinishControl != null)
                _wizardDialog.NavigateFinishControl.Click += NavigateFinishControl_Click;

            // Wire the dialog's own events
            dialog.Shown += Dialog_Shown;
            // Closing the form by any other means runs the same finish checks as the Finish
            // control.
            dialog.Closing += Dialog_Closing;
        }

        private void Dialog_Shown(object sender, EventArgs e)
        {
            _wizardDialogShown = true;
            OnWizardDialogShown();
        }

        private void Dialog_Closing(object sender, CancelEventArgs e)
        {
            // After Shutdown the life cycle is complete, so the close caused by Application.Exit
            // does not run the finish sequence a second time.
            if (!_hasLifeCycleCompleted)
                NavigateFinish(e);
        }

        private void NavigatePreviousControl_Click(object sender, EventArgs e)
        {
            NavigatePrevious();
        }

        private void NavigateNextControl_Click(object sender, EventArgs e)
        {
            NavigateNext();
        }

        private void NavigateFinishControl_Click(object sender, EventArgs e)
        {
            NavigateFinish();
        }
        #endregion

        #region Lifecycle
        #region Support
        private void InitPanel(IWizardPanel panel, object args)
        {
            // Finally get the panel
            Control panelControl = panel as Control;
            if (panelControl == null)
                throw new ArgumentNullException("Invalid Wizard Panel Supplied to InitPanel");

            // Wire the panel
            if (_wizardDialog == null)
                throw new ApplicationException("Wizard Dialog is not set");

            if (_wizardDialog.UserInterfaceContainerControl == null)
                throw new ApplicationException("UserInterfaceContainerControl is not set");

            if (panelControl.InvokeRequired)
            {
                // Marshals to the thread that owns the panel and returns; the rest of the method
                // runs there.
                InitPanelDelegate del = InitPanel;
                panelControl.Invoke(del, panel, args);
                return;
            }

            int codeStep = 0;

            try
            {
                try 
                {
                    // Layout failures here are swallowed so they never stop the panel swap.
                    _wizardDialog.UserInterfaceContainerControl.SuspendLayout();
                } 
                catch 
                {
                    
                }
                try 
                {
                    codeStep = 1;

                    // Docked before it is added, so the first layout already fills the container.
                    panelControl.Dock = DockStyle.Fill;

                    codeStep = 2;

                    // The buttons reflect the panel's Can flags as they stand before Initialize
                    // runs.
                    EnableDisableNavigationButtons(panelControl);

                    codeStep = 3;

                    // Clear removes the previous panel without disposing it; panels are disposed
                    // with the controller.
                    _wizardDialog.UserInterfaceContainerControl.Controls.Clear();
                    _wizardDialog.UserInterfaceContainerControl.Controls.Add(panelControl);
                    // Pumps pending messages, paints and clicks included, before Initialize runs.
                    Application.DoEvents();

                    codeStep = 4;

                    panel.Initialize(args);

                    codeStep = 5;

                    panel.PanelShown();
                } 
                finally 
                {
                    codeStep = 6;

                    try 
                    {
                        _wizardDialog.UserInterfaceContainerControl.ResumeLayout();
                    } 
                    catch 
                    {
                        
                    }
                }
            }
            catch (Exception e)
            {
                if (panel != null)
                {
                    // The panel name is attached to the exception, which is rethrown with its
                    // stack intact.
                    ExceptionProvider.SetExceptionData(e, "PanelKey", panel.NavigateName);
                }
                
                ExceptionProvider.SetExceptionData(e, "CodeStep", codeStep.ToString());
                throw;
            }
        }

        /// <summary>
        /// Disposes of the controller and all panels
        /// </summary>
        /// <param name="disposing">True if disposing false if finalize</param>
        protected override void Dispose(bool disposing)
        {
            // Clean up managed objects
            if (disposing)
            {
                // Try to dispose of the dialog
                if (_wizardDialog != null)
                {
                    // Each Dispose is wrapped so that one failure does not stop the dialog or the
                    // other panels from being disposed.
                    if (_wizardDialog is IDisposable)
                    {
                        try
                        {
                            ((IDisposable)_wizardDialog).Dispose();
                        }
                        catch { } // Swallow
                    }

                    _wizardDialog = null;
                }

                // Now dispose of all panels
                if (_panels != null)
                {
                    foreach (IWizardPanel panel in _panels)
                    {
                        if (panel is IDisposable)
                        {
                            try
                            {
                                ((IDisposable)panel).Dispose();
                            }
                            catch { } // Swallow
                        }
                    }

                    // After clearing, ActivePanel returns null.
                    _panels.Clear();
                }

                // Clear any named panels
                if (_namedPanels != null)
                {
                    try
                    {
                        _namedPanels.Clear();
                    }
                    catch { } // Swallow
                }

            }


                
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Initiates the start of the wizard, if the wizard has been
        /// initialized already else triggers initialize
        /// before starting the wizard.
        /// </summary>
        public void StartWizard()
        {
            if (!this.IsWizardInitializing && !this.IsWizardInitialized)
                Initialize();

            // The cast selects the object overload. A bare null would bind to the string overload
            // and be looked up as a panel name.
            StartWizard((object)null);
        }

        /// <summary>
        /// Initiates the start of the wizard, if the wizard has been initialized
        /// already else triggers initialize
        /// before starting the wizard.
        /// </summary>
        /// 
        /// <param name="startPanelArgs">The arguments to pass to the start panel.</param>
        public void StartWizard(object startPanelArgs)
        {
            if (!IsWizardInitializing)
            {
                if (!IsWizardInitialized)
                    Initialize();
            }

            // Find the first navigable page.
            int panelIndex = FindFirstNavigablePanel();

            // Requires a panel with SupportNamedNavigation. Because the start goes by name, that
            // panel must also have a NavigateName.
            if (panelIndex < 0)
                throw new Exception("Navigable starter panel not found.");

            IWizardPanel panel = _panels[panelIndex];
            StartWizard(panel.NavigateName, startPanelArgs);
        }

        /// <summary>
        /// Starts the wizard at a specified panel.  This method is 
        /// useful when programatically restarting the wizard.
        /// </summary>
        /// <param name="startPanelName">
        /// <para>The panel name to start the </para>
        /// <see cref="WizardController"/>
        /// </param>
        public void StartWizard(string startPanelName)
        {
            if (!IsWizardInitializing)
            {
                if (!IsWizardInitialized)
                    Initialize();
            }

            StartWizard(startPanelName, null);
        }

        /// <summary>
        /// Starts the wizard at a specified panel.  This method is 
        /// useful when programatically restarting the wizard.
        /// </summary>
        /// <param name="startPanelName">
        /// <para>The panel name to start the </para>
        /// <see cref="WizardController"/>
        /// </param>
        /// <param name="startPanelArgs">The arguments to pass to the start panel.</param>
        public void StartWizard(string startPanelName, object startPanelArgs)
        {
            if (!IsWizardInitializing)
            {
                if (!IsWizardInitialized)
                    Initialize();
            }

            // Re-entry during start, including the start-up navigation itself, returns here.
            if (this.IsWizardStarting)
                return;

            if (this.IsWizardStarted)
                return;

            IsWizardStarting = true;

            try
            {
                if (_panels.Count == 0)
                    throw new Exception("Must add panels to the wizard");

                // A restart is allowed once a previous run has completed. A panel that is active
                // without completion means a run is still live.
                if (_currentPanelIndex != -1 && !_hasLifeCycleCompleted)
                    throw new Exception("Wizard has already been started");

                // Complete reads false again for the new run.
                _hasLifeCycleCompleted = false;

                // Call this event
                CancelEventArgs e = new CancelEventArgs();
                OnWizardStarting(e);
                // A cancelled start returns before the inner finally is reached, so
                // IsWizardStarted stays false.
                if (e.Cancel)
                    return;

                // Navigate to the panel
                NavigateTo(startPanelName, startPanelArgs);

                // Show the dialog
                _wizardDialog.Display = true;

                // Call post event
                try
                {
                    // By this point the first panel is in place and the dialog has been displayed.
                    // IsWizardStarted is set in finally, so it is true even if a WizardStarted
                    // handler throws.
                    OnWizardStarted();
                }
                finally
                {
                    IsWizardStarted = true;
                }
            }
            finally
            {
                IsWizardStarting = false;
            }
        }
        #endregion
        #region Callbacks
        /// <summary>
        /// This method causes a shutdown, preferably you should call NavigateFinish
        /// since shutdown skips the completion state checks of the wizard dialog
        /// and panels
        /// </summary>
        public virtual void Shutdown()
        {
            Shutdown(new CancelEventArgs());
        }

        /// <summary>
        /// This method causes a shutdown, preferably you should call NavigateFinish
        /// since shutdown skips the completion state checks of the wizard dialog
        /// and panels
        /// </summary>
        /// <param name="e">This is the canceable argument supplied by the wizard flow</param>
        protected virtual void Shutdown(CancelEventArgs e)
        {
            // Close the tool window
            try
            {
                // Handler exceptions are swallowed and only Cancel counts. ForceClose overrides
                // Cancel without clearing it.
                OnWizardClosing(e);
            }
            catch
            {
                // Swallow
            }

            if (e.Cancel)
            {
                if (!ForceClose)
                    return;
            }

            // Hide the window
            try
            {
                if (_wizardDialog != null)
                {
                    if (_wizardDialog.UserInterfaceContainerControl != null)
                    {
                        if (_wizardDialog.UserInterfaceContainerControl.Controls != null)
                        {
                            // Panels leave the container here but are not disposed.
                            _wizardDialog.UserInterfaceContainerControl.Controls.Clear();
                        }
                    }

                    _wizardDialog.Display = false;
                }
            }
            catch
            {
                // Swallow
            }

            // Set before WizardClosed so handlers see Complete as true, and so Dialog_Closing
            // ignores the close that follows.
            _hasLifeCycleCompleted = true;
            IsWizardStarted = false;

            // Call closed
            try
            {
                OnWizardClosed();
            }
            catch
            {
                // Swallow
            }
            // ExitThread ends this context's message loop and Application.Exit closes all forms,
            // so finishing the wizard ends the application's message loops, not just the dialog.
            ExitThread();
            Application.Exit();
        }

        /// <summary>
        /// Called when the wizard is being initialized.
        /// </summary>
        /// <returns>True if successfull, false otherwise</returns>
        protected virtual bool OnInitializing()
        {
            return true;
        }

        /// <summary>
        /// Event trigger
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnWizardStarting(CancelEventArgs e)
        {
            if (WizardStarting != null)
                WizardStarting(this, e);
        }

        /// <summary>
        /// Event trigger
        /// </summary>
        protected virtual void OnWizardStarted()
        {
            if (WizardStarted != null)
                WizardStarted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event trigger
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnWizardClosing(CancelEventArgs e)
        {
            if (WizardClosing != null)
                WizardClosing(this, e);
        }

        /// <summary>
        /// Event trigger
        /// </summary>
        protected virtual void OnWizardClosed()
        {
            if (WizardClosed != null)
                WizardClosed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event trigger
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNavigatingFromPanel(WizardPanelCancelEventArgs e)
        {
            if (NavigatingFromPanel != null)
                NavigatingFromPanel(this, e);
        }

        /// <summary>
        /// Event trigger
        /// </summary>
        /// <param name="panel"></param>
        protected virtual void OnNavigatedFromPanel(IWizardPanel panel)
        {
            if (NavigatedFromPanel != null)
                NavigatedFromPanel(this, new WizardPanelEventArgs(panel));
        }

        /// <summary>
        /// Event trigger
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNavigatingToPanel(WizardPanelCancelEventArgs e)
        {
            if (NavigatingToPanel != null)
                NavigatingToPanel(this, e);
        }

        /// <summary>
        /// Event trigger
        /// </summary>
        /// <param name="panel"></param>
        protected virtual void OnNavigatedToPanel(IWizardPanel panel)
        {
            if (NavigatedToPanel != null)
                NavigatedToPanel(this, new WizardPanelEventArgs(panel));
        }

        /// <summary>
        /// Event trigger
        /// </summary>
        protected virtual void OnWizardDialogShown()
        {
            // Overrides must call the base for IsWizardDialogShown to be set.
            this.IsWizardDialogShown = true;
        }
        #endregion

        /// <summary>
        /// Finds the index of the last navigable panel in the wizard.
        /// </summary>
        /// <returns>
        /// Returns the index of the navigable panel, otherwise -1 if not found.
        /// </returns>
        private int FindLastNavigablePanel()
        {
            for (int panelIndex = _panels.Count - 1; panelIndex >= 0; panelIndex--)
            {
                IWizardPanel panel = _panels[panelIndex];
                if (panel != null)
                {
                    if (panel.SupportNamedNavigation)
                        return panelIndex;
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds the index of the first navigable panel in the wizard.
        /// </summary>
        /// <returns>
        /// Returns the index of the navigable panel, otherwise -1 if not found.
        /// </returns>
        private int FindFirstNavigablePanel()
        {
            // Null entries are skipped, and only panels with SupportNamedNavigation count; -1
            // means none was found.
            for (int panelIndex = 0; panelIndex < _panels.Count; panelIndex++)
            {
                IWizardPanel panel = _panels[panelIndex];
                if (panel != null)
                {
                    if (panel.SupportNamedNavigation)
                        return panelIndex;
                }
            }
            return -1;
        }
    }
}
