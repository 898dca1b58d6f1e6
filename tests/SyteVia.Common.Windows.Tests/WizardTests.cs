/*
 * Drives the wizard controller through a test dialog and checks the results. Each test builds
 * three panels joined by name, starts the wizard, and moves through it with button clicks or
 * direct navigate calls. It then checks which panel the dialog's container holds, which navigation
 * buttons are enabled, and whether the wizard completed. Panels can refuse to be left, event
 * handlers can cancel moves or closing, and a panel that throws shows how errors are tagged. Every
 * test disposes its controller with using, and Dispose drains the message queue between tests.
 */
using System;
using System.Windows.Forms;
using SyteVia.Common.Windows.UI.Wizard;
using Xunit;

namespace SyteVia.Common.Windows.Tests
{
    public class WizardTests : IDisposable
    {
        // Shutdown ends in Application.Exit, which leaves a quit message for this thread's next
        // message loop: take it off the queue so that the next test's dialogs run.
        public void Dispose()
        {
            Application.DoEvents();
        }

        /// <summary>
        /// While Refuse is true, this panel vetoes every attempt to leave it. Refuse is a public
        /// field so a test can flip it in the middle of a run.
        /// </summary>
        private class RefusingPanel : WizardPanel
        {
            public bool Refuse = true;

            public RefusingPanel(string name, string prev, string next, bool finish) : base(name, prev, next, finish) { }

            /// <summary>
            /// The reason argument is ignored, so next and finish are refused alike, as the test
            /// that uses this panel checks.
            /// </summary>
            public override bool QueryNavigateFrom(NavigateFromReasons reason)
            {
                return !Refuse;
            }
        }

        /// <summary>
        /// Throws from Initialize so that tests can reach the controller's error path when a panel
        /// is shown.
        /// </summary>
        private class FailingPanel : WizardPanel
        {
            public FailingPanel() : base("Broken", null, "First", false) { }

            public override void Initialize(object args)
            {
                throw new InvalidOperationException("panel failed");
            }
        }

        // Joined as WizardTester joins them: First -> Second -> Third, the third can finish.
        private static WizardController CreateWizard(out WizardTestDialog dialog, WizardPanel second = null)
        {
            WizardController controller = new WizardController();
            dialog = new WizardTestDialog("Test");
            controller.SetDialog(dialog);
            controller.AddPanel(new WizardPanel("First", null, "Second", false));
            // A replacement second panel must still be named "Second", because First and Third
            // link to it by that name.
            controller.AddPanel(second ?? new WizardPanel("Second", "First", "Third", false));
            controller.AddPanel(new WizardPanel("Third", "Second", null, true));
            return controller;
        }

        private static string Shown(WizardTestDialog dialog)
        {
            // Assumes the active panel is the container's first child; anything else there makes
            // the cast throw InvalidCastException.
            return ((WizardPanel)dialog.UserInterfaceContainerControl.Controls[0]).PanelName;
        }

        [Fact]
        public void NextPreviousAndFinishWalkTheNamedPanels()
        {
            WizardTestDialog dialog;
            using (WizardController controller = CreateWizard(out dialog))
            {
                int closing = 0, closed = 0;
                controller.WizardClosing += (s, e) => closing++;
                controller.WizardClosed += (s, e) => closed++;
                // With no name given, the wizard opens on the first panel added, "First".
                controller.StartWizard();

                Assert.True(dialog.Visible);
                Assert.Equal("First", Shown(dialog));
                Assert.True(dialog.NavigateNextControl.Enabled);
                // First names no previous panel and is not a finish panel, so only Next is
                // enabled.
                Assert.False(dialog.NavigatePreviousControl.Enabled);
                Assert.False(dialog.NavigateFinishControl.Enabled);

                ((Button)dialog.NavigateNextControl).PerformClick();
                ((Button)dialog.NavigateNextControl).PerformClick();
                Assert.Equal("Third", Shown(dialog));
                Assert.True(dialog.NavigateFinishControl.Enabled);
                // Third names no next panel, so Next is disabled, and its finish flag enables
                // Finish.
                Assert.False(dialog.NavigateNextControl.Enabled);

                ((Button)dialog.NavigatePreviousControl).PerformClick();
                Assert.Equal("Second", Shown(dialog));
                ((Button)dialog.NavigateNextControl).PerformClick();

                ((Button)dialog.NavigateFinishControl).PerformClick();
                // A single finish hides the dialog and raises WizardClosing and WizardClosed
                // exactly once each.
                Assert.False(dialog.Visible);
                Assert.Equal(1, closing);
                Assert.Equal(1, closed);
                Assert.True(controller.Complete);
            }
        }

        [Fact]
        public void NextWithoutATargetFinishes()
        {
            WizardTestDialog dialog;
            using (WizardController controller = CreateWizard(out dialog))
            {
                controller.StartWizard("Third");
                // Third's Next button is disabled, but calling NavigateNext directly with no next
                // target still completes the wizard.
                controller.NavigateNext();
                Assert.True(controller.Complete);
            }
        }

        [Fact]
        public void APanelThatRefusesKeepsTheWizardThere()
        {
            WizardTestDialog dialog;
            RefusingPanel second = new RefusingPanel("Second", "First", "Third", true);
            using (WizardController controller = CreateWizard(out dialog, second))
            {
                controller.StartWizard("Second");
                // The refusal blocks NavigateNext here and NavigateFinish on the next call, so the
                // wizard stays on Second and is not complete.
                controller.NavigateNext();
                Assert.Equal("Second", Shown(dialog));
                controller.NavigateFinish();
                Assert.False(controller.Complete);

                second.Refuse = false;
                controller.NavigateNext();
                Assert.Equal("Third", Shown(dialog));
            }
        }

        [Fact]
        public void CancelledEventsKeepTheWizardUnlessForced()
        {
            WizardTestDialog dialog;
            using (WizardController controller = CreateWizard(out dialog))
            {
                // Cancels only arrival at Third, so the first NavigateNext reaches Second and the
                // second one stays there.
                controller.NavigatingToPanel += (s, e) => e.Cancel = e.Panel.NavigateName == "Third";
                controller.WizardClosing += (s, e) => e.Cancel = true;
                controller.StartWizard();
                controller.NavigateNext();
                controller.NavigateNext();
                Assert.Equal("Second", Shown(dialog));

                // The closing handler cancels, so the wizard stays open and incomplete.
                controller.NavigateFinish();
                Assert.False(controller.Complete);
                Assert.True(dialog.Visible);

                // ForceClose overrides the cancelled WizardClosing, and the same finish call then
                // completes the wizard.
                controller.ForceClose = true;
                controller.NavigateFinish();
                Assert.True(controller.Complete);
            }
        }

        [Fact]
        public void HistoryWalksBackAndForward()
        {
            WizardTestDialog dialog;
            using (WizardController controller = CreateWizard(out dialog))
            {
                controller.StartWizard();
                // Jumps by name past Second, so the history holds only First and then Third.
                controller.NavigateTo("Third");
                controller.NavigateHistoryBack();
                Assert.Equal("First", Shown(dialog));
                controller.NavigateHistoryForward();
                Assert.Equal("Third", Shown(dialog));
                // Forward at the end of the history leaves the wizard where it is.
                controller.NavigateHistoryForward();
                Assert.Equal("Third", Shown(dialog));

                // A cancelled step back leaves the history where the wizard stays
                bool refuse = true;
                // History moves also raise NavigatingToPanel, so this handler can cancel them.
                controller.NavigatingToPanel += (s, e) => e.Cancel = refuse;
                controller.NavigateHistoryBack();
                Assert.Equal("Third", Shown(dialog));
                refuse = false;
                // The refused step left the history position at Third, so one step back reaches
                // First.
                controller.NavigateHistoryBack();
                Assert.Equal("First", Shown(dialog));
            }
        }

        [Fact]
        public void APanelWithoutNamedNavigationStepsThroughTheSequence()
        {
            WizardTestDialog dialog;
            // With both links null, NavigateNext and NavigatePrevious fall back to the order in
            // which panels were added.
            using (WizardController controller = CreateWizard(out dialog, new WizardPanel("Second", null, null, false)))
            {
                controller.StartWizard();
                controller.NavigateNext();
                Assert.Equal("Second", Shown(dialog));
                controller.NavigateNext();
                Assert.Equal("Third", Shown(dialog));
                // From Third, the first call follows Third's named link to Second. The second call
                // finds no link on Second and steps back in sequence to First.
                controller.NavigatePrevious();
                controller.NavigatePrevious();
                Assert.Equal("First", Shown(dialog));
            }
        }

        [Fact]
        public void DisablingTheDialogOrItsPanelDisablesTheControls()
        {
            WizardTestDialog dialog;
            using (WizardController controller = CreateWizard(out dialog))
            {
                controller.StartWizard();
                Control panel = (Control)controller.ActivePanel;

                // WizardDialogEnabled switches the form and the active panel together.
                controller.WizardDialogEnabled = false;
                Assert.False(((Form)dialog).Enabled);
                Assert.False(panel.Enabled);
                controller.WizardDialogEnabled = true;
                Assert.True(((Form)dialog).Enabled);
                Assert.True(panel.Enabled);

                // Disabling only the panel leaves the navigation buttons as they were.
                controller.ActivePanel.Enabled = false;
                Assert.False(panel.Enabled);
                Assert.True(dialog.NavigateNextControl.Enabled);
            }
        }

        [Fact]
        public void PanelErrorsCarryTheirPlace()
        {
            WizardTestDialog dialog;
            using (WizardController controller = CreateWizard(out dialog))
            {
                // Assert.Throws matches the exact type, so a duplicate panel name must raise a
                // plain Exception here.
                Assert.Throws<Exception>(() => controller.AddPanel(new WizardPanel("First", null, "Second", false)));

                controller.AddPanel(new FailingPanel());
                // The exception from Initialize comes out of StartWizard with its type unchanged.
                // Its Data gains a PanelKey entry holding the panel name and a CodeStep entry.
                InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => controller.StartWizard("Broken"));
                Assert.Equal("Broken", e.Data["PanelKey"]);
                Assert.True(e.Data.Contains("CodeStep"));
            }
        }
    }
}
