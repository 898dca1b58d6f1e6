/*
 * Builds a three-panel test wizard, each panel showing its own name in a centered label, and runs
 * it through a controller as a Windows Forms application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyteVia.Common.Windows.UI.Wizard
{
    public class WizardTester
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            WizardController controller = new WizardController();
            controller.SetDialog(new WizardTestDialog("Wizard Tester"));
            // Panels name their neighbours by string; the first has a null previous, the last a
            // null next and the only true finish flag.
            controller.AddPanel(CreatePanel("First", null, "Second", false));
            controller.AddPanel(CreatePanel("Second", "First", "Third", false));
            controller.AddPanel(CreatePanel("Third", "Second", null, true));
            controller.StartWizard();
            Application.Run(controller);
        }

        private static WizardPanel CreatePanel(string name, string previous, string next, bool finish)
        {
            WizardPanel panel = new WizardPanel(name, previous, next, finish);
            panel.Controls.Add(new Label { Text = name, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            return panel;
        }
    }
}
