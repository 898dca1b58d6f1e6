/*
 * Runs OpenFolderDialog twice and expects it to return OK without any user input, giving back the
 * folder it starts on. The first start is a fresh temporary folder set as InitialDirectory; the
 * second is Documents under the HOME variable, for the MyDocuments start location.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SyteVia.Common.Windows.UI.Dialogs;
using Xunit;

namespace SyteVia.Common.Windows.Tests
{
    public class OpenFolderDialogTests
    {
        [Fact]
        public void ThePickerGivesBackTheFolderItStartedOn()
        {
            // A random name keeps this folder apart from other runs.
            string folder = Path.Combine(Path.GetTempPath(), "picker " + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (OpenFolderDialog dialog = new OpenFolderDialog { InitialDirectory = folder })
            {
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal(folder, dialog.DirectoryPath);
            }
            Directory.Delete(folder);

            using (OpenFolderDialog dialog = new OpenFolderDialog { StartLocation = OpenFolderDialog.FolderID.MyDocuments })
            {
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Documents"), dialog.DirectoryPath);
            }
        }
    }
}
