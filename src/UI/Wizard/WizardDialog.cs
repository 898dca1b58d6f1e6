using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace SyteVia.Common.Windows.UI.Wizard
{
    // FXCOP - should have at least one constructor that takes zero parameters
    // in this case the default constructor covers this requirement.
    public class WizardDialog : Form, IWizardDialog
    {
        /// <summary>
        /// Null after the parameterless constructor, which the designer uses. A subclass then
        /// supplies it through the protected Controller setter, and OnEnabledChanged skips the
        /// panel update while it is null.
        /// </summary>
        private WizardController _WizardController = null;
        /// <summary>
        /// The navigation and container controls stay null until assigned, usually in the designer.
        /// The explicit IWizardDialog getters pass them on unchanged, null included.
        /// </summary>
        protected Control _PreviousControl = null;
        protected Control _NextControl = null;
        protected Control _FinishControl = null;
        protected Control _UserInterfaceContainer = null;

        /// <summary>
        /// Mirrors only what was written through the new Enabled property. A write to base Enabled
        /// through a Control or Form reference leaves it unchanged.
        /// </summary>
        private bool _Enabled = true;

        public WizardDialog()
            : base()
        {
        }

        public WizardDialog(WizardController controller)
            : this()
        {
            this._WizardController = controller;
        }

        [Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public WizardController Controller
        {
            get
            {
                return(_WizardController);
            }
            protected set
            {
                _WizardController = value;
            }
        }


        /// <summary>
        /// Sets the 'Previous' control
        /// </summary>
        [Browsable(true), Category("Wizard"), Description("Set the control used for previous panel navigation")]
        public virtual Control NavigatePreviousControl
        {
            get
            {
                return(_PreviousControl);
            }
            set
            {
                _PreviousControl = value;
            }
        }

        /// <summary>
        /// Sets the 'Next' control
        /// </summary>
        [Browsable(true), Category("Wizard"), Description("Set the control used for previous panel navigation")]
        public virtual Control NavigateNextControl
        {
            get
            {
                return(_NextControl);
            }
            set
            {
                _NextControl = value;
            }
        }

        /// <summary>
        /// Sets the 'Finish' control.
        /// </summary>
        [Browsable(true), Category("Wizard"), Description("Set the control used for previous panel navigation")]
        public virtual Control NavigateFinishControl
        {
            get
            {
                return(_FinishControl);
            }
            set
            {
                _FinishControl = value;
            }
        }

        /// <summary>
        /// Sets the control where the user interface panels will be put.
        /// </summary>
        [Browsable(true), Category("Wizard"), Description("Sets the control where all panels will be displayed")]
        public virtual Control UserInterfaceContainerControl
        {
            get
            {
                return(_UserInterfaceContainer);
            }
            set
            {
                _UserInterfaceContainer = value;
            }
        }

        #region Implementation

        /// <summary>
        /// This property hides Form.Enabled rather than overriding it, so only callers typed as
        /// WizardDialog reach this setter.
        /// </summary>
        [Browsable(true), Description("Gets or sets enabled property of dialog"), Category("Appearance")]
        public new virtual bool Enabled
        {
            get
            {
                return (this._Enabled);
            }
            set
            {
                // support layout when we're enabled
                this.SuspendLayout();
                // The field must be set before base.Enabled. The base setter raises
                // OnEnabledChanged, which reads this.Enabled (this field) to enable the active
                // panel. In the other order the panel would get the old value.
                this._Enabled = value;
                base.Enabled = value;
                this.ResumeLayout();
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // FXCOP - Call the base class implementation of this method from 
            // within this type's implementation of OnEnabledChanged. If this 
            // type does not override this virtual method, suppress this message.

            // need to make sure the controller's active panel gets enabled
            // if we're enable
            if (this.Controller != null && this.Controller.ActivePanel != null)
            {
                // This runs only when base Enabled actually changed, because that is the only time
                // the event is raised.
                this.Controller.ActivePanel.Enabled = this.Enabled;
            }

            // Subscribers to EnabledChanged are notified after the active panel has been updated.
            base.OnEnabledChanged(e);
        }

        #endregion


        #region Explicit Members

        /// <summary>
        /// These read through the public virtual properties, so subclass overrides also apply
        /// through the interface.
        /// </summary>
        [Browsable(false)]
        Control IWizardDialog.NavigatePreviousControl
        {
            get
            {
                return(NavigatePreviousControl);
            }
        }

        [Browsable(false)]
        Control IWizardDialog.NavigateNextControl
        {
            get
            {
                return(NavigateNextControl);
            }
        }

        [Browsable(false)]
        Control IWizardDialog.NavigateFinishControl
        {
            get
            {
                return(NavigateFinishControl);
            }
        }

        [Browsable(false)]
        Control IWizardDialog.UserInterfaceContainerControl
        {
            get
            {
                return(UserInterfaceContainerControl);
            }
        }

        /// <summary>
        /// Maps onto Visible, so true shows the form modelessly, not as ShowDialog would.
        /// </summary>
        [Browsable(false)]
        bool IWizardDialog.Display
        {
            get
            {
                return(this.Visible);
            }
            set
            {
                this.Visible = value;
            }
        }
        #endregion
    }
}
