using System;

namespace SyteVia.Common.Windows.UI.Wizard
{
    public class WizardTester
    {
        [STAThread]
        static void Main(string[] args)
        {
        }
    }
}
