using System.Linq;
using System.Windows.Forms;
using SyteVia.Common.Windows.UI.Controls;
using SyteVia.Common.Windows.UI.Dialogs;
using Xunit;

namespace SyteVia.Common.Windows.Tests
{
    public class NotifyPopUpTests
    {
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
                link.Refresh();
                UiHelper.Raise(link, "OnMouseMove", UiHelper.Mouse(MouseButtons.None, 2, 5));
                UiHelper.Raise(link, "OnClick", System.EventArgs.Empty);
                Assert.Equal(0, clicks);

                for (int x = 0; x < link.Width && link.Cursor != Cursors.Hand; x += 2)
                    UiHelper.Raise(link, "OnMouseMove", UiHelper.Mouse(MouseButtons.None, x, 5));
                UiHelper.Raise(link, "OnClick", System.EventArgs.Empty);
                Assert.Equal(1, clicks);

                UiHelper.All<CheckBox>(form).Single().Checked = true;
                UiHelper.All<Button>(form).Single().PerformClick();
            });
            Assert.Equal(NotifyPopUp.NotifyResultDoNotShow, result);

            result = UiHelper.ShowAndClose<NotifyPopUp>(() => Create("Again").ShowDialog(), form => UiHelper.All<Button>(form).Single().PerformClick());
            Assert.Equal(NotifyPopUp.NotifyResult, result);
        }

        [Fact]
        public void TheWindowFitsItsContent()
        {
            int withBox = 0, withoutBox = 0, shortHeight = 0, longHeight = 0;
            UiHelper.ShowAndClose<NotifyPopUp>(() => Create("Short").ShowDialog(), form =>
            {
                withBox = UiHelper.All<Button>(form).Single().Top;
                shortHeight = form.Height;
                form.Close();
            });

            NotifyPopUp noBox = Create("Short");
            noBox.HasDoNotShow = false;
            UiHelper.ShowAndClose<NotifyPopUp>(() => noBox.ShowDialog(), form => { withoutBox = UiHelper.All<Button>(form).Single().Top; form.Close(); });
            Assert.True(withoutBox < withBox);

            string text = string.Join(" ", Enumerable.Repeat("a long line of text that wraps", 12));
            UiHelper.ShowAndClose<NotifyPopUp>(() => Create(text).ShowDialog(), form => { longHeight = form.Height; form.Close(); });
            Assert.True(longHeight > shortHeight);
        }
    }
}
