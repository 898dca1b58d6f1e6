/*
 * Shows TalroroMessageBox for each button set and icon, and clicks or closes it from inside
 * UiHelper.ShowAndClose. It checks which buttons appear, their order, whether they fit inside the
 * window, the DialogResult returned, and how the window size reacts to icons and long text.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SyteVia.Common.Windows.UI;
using Xunit;

namespace SyteVia.Common.Windows.Tests
{
    public class MessageBoxTests
    {
        /// <summary>
        /// Collects every nested button, keeps the visible ones and orders them left to right, so
        /// the joined captions read as the user sees them.
        /// </summary>
        private static Button[] VisibleButtons(Form box)
        {
            return UiHelper.All<Button>(box).Where(b => b.Visible).OrderBy(b => b.Left).ToArray();
        }

        /// <summary>
        /// Each row gives a button set, its captions left to right joined by '|', and the result of
        /// clicking the leftmost button; Delete and Queue Refund both return OK.
        /// </summary>
        [Theory]
        [InlineData(TalroroMessageBoxButtons.OK, "OK", DialogResult.OK)]
        [InlineData(TalroroMessageBoxButtons.YesNoCancel, "Yes|No|Cancel", DialogResult.Yes)]
        [InlineData(TalroroMessageBoxButtons.DeleteCancel, "Delete|Cancel", DialogResult.OK)]
        [InlineData(TalroroMessageBoxButtons.RefundProcessCancel, "Queue Refund|Process Refund|Cancel", DialogResult.OK)]
        public void EachButtonSetShowsItsButtonsAndGivesItsResult(TalroroMessageBoxButtons buttons, string texts, DialogResult first)
        {
            string shown = null, outside = null;
            DialogResult result = UiHelper.ShowAndClose<TalroroMessageBox>(
                () => TalroroMessageBox.Show("The settings were saved.", "Title", buttons),
                box =>
                {
                    Button[] visible = VisibleButtons(box);
                    shown = string.Join("|", visible.Select(b => b.Text));
                    // Buttons whose screen rectangle is not wholly inside the window's client
                    // area, both taken in screen coordinates, are collected; none may be.
                    Rectangle window = box.RectangleToScreen(box.ClientRectangle);
                    outside = string.Join("|", visible.Where(b => !window.Contains(b.RectangleToScreen(b.ClientRectangle))).Select(b => b.Text));
                    // Clicking the leftmost button closes the box and makes Show return its
                    // result.
                    visible[0].PerformClick();
                });

            Assert.Equal(texts, shown);
            Assert.Equal("", outside);
            Assert.Equal(first, result);
        }

        [Fact]
        public void IconsShowTheirImageAndTheBoxSizesToItsText()
        {
            int plainWidth = 0, shortHeight = 0, longHeight = 0;
            // A box with no icon gives the reference width and the height for short text.
            UiHelper.ShowAndClose<TalroroMessageBox>(() => TalroroMessageBox.Show("Short", "T", TalroroMessageBoxButtons.OK),
                box => { plainWidth = box.Width; shortHeight = box.Height; box.Close(); });

            foreach (TalroroMessageBoxIcon icon in new[] { TalroroMessageBoxIcon.Exclamation, TalroroMessageBoxIcon.Question, TalroroMessageBoxIcon.Refund,
                TalroroMessageBoxIcon.Delete, TalroroMessageBoxIcon.Information, TalroroMessageBoxIcon.Error })
            {
                Image image = null;
                int width = 0;
                UiHelper.ShowAndClose<TalroroMessageBox>(() => TalroroMessageBox.Show("Short", "T", TalroroMessageBoxButtons.OK, icon),
                    box => { image = UiHelper.All<PictureBox>(box).Single().BackgroundImage; width = box.Width; box.Close(); });
                Assert.NotNull(image);
                // Each of the six icons is expected to add exactly 50 pixels to the plain width
                // and to show its image as the BackgroundImage of the single PictureBox.
                Assert.Equal(plainWidth + 50, width);
            }

            // Twelve copies of the 30-character phrase make about 370 characters, which are
            // expected to make the box taller than it is for "Short".
            string text = string.Join(" ", Enumerable.Repeat("a long line of text that wraps", 12));
            UiHelper.ShowAndClose<TalroroMessageBox>(() => TalroroMessageBox.Show(text, "T", TalroroMessageBoxButtons.OK),
                box => { longHeight = box.Height; box.Close(); });
            Assert.True(longHeight > shortHeight);
        }
    }
}
