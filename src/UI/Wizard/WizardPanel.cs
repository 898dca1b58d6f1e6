using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Security;
using System.ComponentModel;

namespace SyteVia.Common.Windows.UI.Wizard
{
    // FXCOP - all public constructors should have a chaining constructor
    //         most of the children panels will have more arguments
    //         to override - however there is nothing wrong with having 
    //         a default constructor...

    public class WizardPanel : UserControl, IWizardPanel
    {
        /// <summary>
        /// A null or empty PanelName makes IsNavigable false, and that turns every CanNavigate*
        /// property false.
        /// </summary>
        protected string _PanelName = null;
        protected string _NextPanelName = null;
        protected string _PreviousPanelName = null;

        protected bool _IsNavigable = true;

        /// <summary>
        /// The Previous and Next flags are checked together with their target names, so both must
        /// be set for navigation to be allowed.
        /// </summary>
        private bool _bNavigatePrevious = false;
        private bool _bNavigateNext = false;
        private bool _bNavigateFinish = false;

        private object _args = null;

        private bool _IsEnabled = true;
        /// <summary>
        /// True only while the Enabled setter runs. It keeps OnEnabledChanged from overwriting
        /// _IsEnabled during that time.
        /// </summary>
        private bool _bSettingEnabled = false;

        public WizardPanel()
            : base()
        {
        }

        /// <summary>
        /// Delegates with null arguments, so Arguments is null until Initialize is called.
        /// </summary>
        public WizardPanel(string name, string prev, string next, bool finish)
            : this(name, prev, next, finish, null)
        {
        }

        public WizardPanel(string name, string prev, string next, bool finish, object args)
            : this()
        {
            _PanelName = name;

            _PreviousPanelName = prev;
            // The flag comes only from the name given here. For example, if prev is "", the flag
            // is false, and assigning PreviousTargetName later does not raise CanNavigatePrevious
            // until CanNavigatePrevious is also set to true.
            this._bNavigatePrevious = !(string.IsNullOrEmpty(prev));

            _NextPanelName = next;
            this._bNavigateNext = !(string.IsNullOrEmpty(next));

            this._args = args;

            // This goes through the virtual setter, so a subclass override runs here, before the
            // subclass constructor body.
            this.CanNavigateFinish = finish;
        }

        #region IWizardPanel

        /// <summary>
        /// The name of the panel
        /// </summary>
        [Category("Wizard"), Description("Sets the name of this wizard panel for navigation purposes.  Each panel"
            + "within a WizardController must have a unique name."), 
            Browsable(true)]
        public virtual string PanelName
        {
            get
            {
                return(_PanelName);
            }
            set
            {
                _PanelName = value;
            }
        }

        /// <summary>
        /// Determines if the panel can navigate at all
        /// </summary>
        [Browsable(true), Category("Wizard"),
            Description("Sets a flag which determines if this panel is navigable.")]
        public virtual bool IsNavigable
        {
            get
            {
                // Example: a flag of true with a PanelName of null still gives false.
                return(this._IsNavigable && !(string.IsNullOrEmpty(this.PanelName)));
            }
            set
            {
                _IsNavigable = value;
            }
        }

        /// <summary>
        /// Sets the name of the 'Next' target.
        /// </summary>
        [Browsable(true), Category("Wizard"),
            Description("Sets the name of the next panel in the series." +
            "  This property, if set, enables"
            + "the SupportNamedNavigation feature and the display of the "
            + "Next button within"
            + "a WizardDialog")]
        public virtual string NextTargetName
        {
            get
            {
                return(_NextPanelName);
            }
            set
            {
                _NextPanelName = value;
            }
        }

        /// <summary>
        /// Sets the name of the 'Previous' target
        /// </summary>
        [Browsable(true), Category("Wizard"),
            Description("Sets the name of the previous panel in the series." +
            "  This property, if set, enables"
            +"the SupportNamedNavigation feature and the display of the "
            +"Previous button within"
            +"a WizardDialog")]
        public virtual string PreviousTargetName
        {
            get
            {
                return (_PreviousPanelName);
            }
            set
            {
                _PreviousPanelName = value;
            }
        }

        /// <summary>
        /// Determines if the panel can navigate back to the 'PreviousTargetName'
        /// </summary>
        [Browsable(true), Category("Wizard"),
            Description("Determines if the Previous button is activated when this panel is displayed")]
        public virtual bool CanNavigatePrevious
        {
            get
            {
                // checking for the target instead of the condition
                if (this._bNavigatePrevious && !(string.IsNullOrEmpty(this.PreviousTargetName)))
                {
                    return(this.IsNavigable);
                }

                return(false);
            }
            set
            {
                // Only the flag is stored, so reading the property back can still give false when
                // the target name is empty or the panel is not navigable.
                this._bNavigatePrevious = value;
            }
        }

        /// <summary>
        /// Determines if the panel can navigate forward to the 'NextTargetName'
        /// </summary>
        [Browsable(true), Category("Wizard"),
            Description("Determines if the Next button is activated when this panel is displayed")]
        public virtual bool CanNavigateNext
        {
            get
            {
                // checking for the target instead of the condition
                if (this._bNavigateNext && !(string.IsNullOrEmpty(this.NextTargetName)))
                {
                    return (this.IsNavigable);
                }

                return(false);
            }
            set
            {
                this._bNavigateNext = value;
            }
        }

        /// <summary>
        /// Determines if the panel can finish or not
        /// </summary>
        [Browsable(true), Category("Wizard"),
            Description("Determines if the Finish button is activated when this panel is displayed")]
        public virtual bool CanNavigateFinish
        {
            get
            {
                // Finish needs no target name, only the flag and IsNavigable.
                if (_bNavigateFinish)
                {
                    return(this.IsNavigable);
                }

                return(false);
            }
            set
            {
                this._bNavigateFinish = value;
            }
        }

        /// <summary>
        /// Gets the arguments passed from the WizzardController into this wizard panel.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public object Arguments
        {
            get
            {
                return(_args);
            }
            // After construction, only Initialize changes this value.
            private set
            {
                _args = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this supports Enabling and Disabling
        /// </summary>
        [Browsable(true), Description("Gets or sets enabled property of control"), Category("Appearance")]
        public new virtual bool Enabled
        {
            get
            {
                // if wizard support enabling - is wizard enableable?
                if (this._IsEnabled)
                {
                    // Even when _IsEnabled is true, base.Enabled can still be false, for example
                    // under a disabled parent.
                    return(base.Enabled);
                }
                // otherwise the panel is disabled
                return(false);
            }
            set
            {
                // track that we are going inside this function (to 
                // avoid infinite recursion
                try
                { 
                    // The flag is raised before base.Enabled is set, because that setter triggers
                    // OnEnabledChanged. The finally clears the flag even when an EnabledChanged
                    // handler throws.
                    _bSettingEnabled = true;
                    // setup our appearance and enable the sub controls
                    this.SuspendLayout();
                    // set up enable flag
                    _IsEnabled = value;
                    // enable the control, which forwards the request

                    base.Enabled = value;
                    this.ResumeLayout();
                }
                finally
                {
                    // no more reentrancy
                    _bSettingEnabled = false;
                }
            }
        }

        #endregion

        #region IWizardPanel Extension points

        // called when this panel is initially displayed to pass
        // any arguments from the wizardcontroller
        public virtual void Initialize(object args)
        {
            // Replaces the arguments given at construction, including with null.
            this.Arguments = args;
        }

        /// <summary>
        /// Extension point for child classes to allow them to do something when 
        /// they are shown
        /// </summary>
        public virtual void PanelShown()
        {
            // This is an empty hook, so overrides do not need to call the base method.
            ;
        }

        /// <summary>
        /// Extension point for child classes to allow them to do something when 
        /// they are hidden
        /// </summary>
        public virtual void PanelHidden()
        {
            ;
        }

        /// <summary>
        /// Filter before navigation is allowed (for errors and such)
        /// </summary>
        /// <param name="reason"></param>
        /// <returns></returns>
        public virtual bool QueryNavigateFrom(NavigateFromReasons reason)
        {
            // By default, navigation is allowed for every reason. An override returns false to
            // keep the panel shown.
            return(true);
        }

        #endregion


        #region Implementation

        protected override void OnEnabledChanged(EventArgs e)
        {
            // only set this if we AREN'T setting this at the top level
            // FXCOP - CA2119 - call the base class implementation
            if (!_bSettingEnabled)
            {
                // When the change comes from outside the Enabled setter, such as a write to base
                // Enabled or a parent's change, _IsEnabled follows the base value.
                _IsEnabled = base.Enabled;
            }

            base.OnEnabledChanged(e);
        }

        #endregion

        #region Explicit Members

        // FXCOP - Adding Nonbrowsable to reduce visibility
        [Browsable(false)]
        bool IWizardPanel.SupportNamedNavigation
        {
            get
            {
                // The Finish flag does not count here. Only Next or Previous navigation switches
                // named navigation on.
                return (CanNavigateNext || CanNavigatePrevious);
            }
        }

        [Browsable(false)]
        string IWizardPanel.NavigateName
        {
            get
            {
                return (this.PanelName);
            }
        }

        [Browsable(false)]
        string IWizardPanel.NavigateNamePreviousTarget
        {
            get
            {
                return(this.PreviousTargetName);
            }
        }
        [Browsable(false)]
        string IWizardPanel.NavigateNameNextTarget
        {
            get
            {
                return(this.NextTargetName);
            }
        }
        [Browsable(false)]
        bool IWizardPanel.CanNavigatePrevious
        {
            get
            {
                return (this.CanNavigatePrevious);
            }
        }
        [Browsable(false)]
        bool IWizardPanel.CanNavigateNext
        {
            get
            {
                return (this.CanNavigateNext);
            }
        }
        [Browsable(false)]
        bool IWizardPanel.CanNavigateFinish
        {
            get
            {
                return (this.CanNavigateFinish);
            }
        }

        #endregion
    }
}
