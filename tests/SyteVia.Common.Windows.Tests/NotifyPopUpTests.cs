/*
 * Opens NotifyPopUp as a modal dialog through UiHelper.ShowAndClose and checks the running dialog
 * from inside. Its link must raise ClickHereClicked only when the cursor is over the link text.
 * The OK button must return NotifyResultDoNotShow or NotifyResult depending on the tick box. Every
 * mix of short or long text, link and tick box must lay out without cut text, parts outside the
 * window or overlapping parts.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SyteVia.Common.Windows.UI.Controls;
using SyteVia.Common.Windows.UI.Dialogs;
using Xunit;

namespace SyteVia.Common.Windows.Tests
{
    public class NotifyPopUpTests
    {
        /// <summary>
        /// Sets the text and both parts of the link line. HasClickHere and HasDoNotShow keep their
        /// defaults, which the first test expects to yield exactly one link and one tick box.
        /// </summary>
        private static NotifyPopUp Create(string text)
        {
            NotifyPopUp popUp = new NotifyPopUp();
            popUp.DialogText = text;
            popUp.ClickHereDescriptiveText = "To read more";
            popUp.ClickHereText = "click here";
            return popUp;
        }

        [Fact]
        public void TheLinkRaisesClickHereAndOkAnswersTheTickBox()
        {
            NotifyPopUp popUp = Create("A new version is available.");
            int clicks = 0;
            popUp.ClickHereClicked += (s, e) => clicks++;

            DialogResult result = UiHelper.ShowAndClose<NotifyPopUp>(() => popUp.ShowDialog(), form =>
            {
                LabelLink link = UiHelper.All<LabelLink>(form).Single();
                // Refresh paints the link so the hover search below runs against its drawn layout.
                link.Refresh();
                // At x = 2 the cursor is not over the link, so the click must not count.
                UiHelper.Raise(link, "OnMouseMove", UiHelper.Mouse(MouseButtons.None, 2, 5));
                UiHelper.Raise(link, "OnClick", System.EventArgs.Empty);
                Assert.Equal(0, clicks);

                // Steps right 2 pixels at a time from x = 0 until the cursor becomes a hand or the
                // link's width is reached.
                for (int x = 0; x < link.Width && link.Cursor != Cursors.Hand; x += 2)
                    UiHelper.Raise(link, "OnMouseMove", UiHelper.Mouse(MouseButtons.None, x, 5));
                UiHelper.Raise(link, "OnClick", System.EventArgs.Empty);
                Assert.Equal(1, clicks);

                // Ticking the box and pressing the only button answers NotifyResultDoNotShow; a
                // second pop up closed without ticking answers NotifyResult.
                UiHelper.All<CheckBox>(form).Single().Checked = true;
                UiHelper.All<Button>(form).Single().PerformClick();
            });
            Assert.Equal(NotifyPopUp.NotifyResultDoNotShow, result);

            result = UiHelper.ShowAndClose<NotifyPopUp>(() => Create("Again").ShowDialog(), form => UiHelper.All<Button>(form).Single().PerformClick());
            Assert.Equal(NotifyPopUp.NotifyResult, result);
        }

        [Fact]
        public void EachCombinationShowsEveryPartWholeAndApart()
        {
            // Two texts, link on or off, and tick box on or off give eight dialogs, each checked
            // and then closed.
            foreach (string text in new[] { "Backup finished.", "Your product list was refreshed: 4 products were found on this computer and are ready to use." })
                foreach (bool clickHere in new[] { true, false })
                    foreach (bool doNotShow in new[] { true, false })
                    {
                        NotifyPopUp popUp = Create(text);
                        popUp.HasClickHere = clickHere;
                        popUp.HasDoNotShow = doNotShow;
                        string fault = null;
                        UiHelper.ShowAndClose<NotifyPopUp>(() => popUp.ShowDialog(), form =>
                        {
                            // Only direct children of the form that are shown are compared, with
                            // picture boxes left out.
                            Control[] shown = form.Controls.Cast<Control>().Where(c => c.Visible && !(c is PictureBox)).ToArray();
                            Label label = UiHelper.All<Label>(form).First(l => l.Text == text);
                            // The height the text needs when wrapped at the label's width; a
                            // shorter label would lose lines.
                            int needed = TextRenderer.MeasureText(text, label.Font, new Size(label.Width, int.MaxValue), TextFormatFlags.WordBreak).Height;
                            if (label.Height < needed)
                                fault = "the text is cut";
                            // Each shown part must lie inside the client area and touch no other
                            // shown part. A later failing check overwrites the message, so the
                            // last problem found is the one reported.
                            foreach (Control part in shown)
                            {
                                if (!form.ClientRectangle.Contains(part.Bounds))
                                    fault = part.Name + " stands outside";
                                if (shown.Any(other => other != part && other.Bounds.IntersectsWith(part.Bounds)))
                                    fault = part.Name + " stands over another";
                            }
                            form.Close();
                        });
                        // The message names the text and both switches, so a failure points to the
                        // exact combination.
                        Assert.True(fault == null, $"{text} (link {clickHere}, box {doNotShow}): {fault}");
                    }
        }
    }
}
