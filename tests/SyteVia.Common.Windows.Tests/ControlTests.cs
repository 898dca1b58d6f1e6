/*
 * Drives the custom WinForms controls of SyteVia.Common.Windows.UI.Controls by setting their
 * properties, painting them to bitmaps and calling their protected On... methods through UiHelper.
 * It then checks pixels, raised events and private fields. Tests of clicks, menus, focus and
 * invalidation add the control to a shown Form first so it has a window handle. The painting tests
 * and the two handler tests use bare controls. Private members, such as a tooltip that stays null
 * until it is needed, are read by name through Field, so these tests depend on those field names.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SyteVia.Common.Windows.UI.Controls;
using Xunit;

namespace SyteVia.Common.Windows.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// Reads a non-public instance field of the owner's runtime type by reflection. A private
        /// field declared on a base class is not found; GetField then returns null and the call
        /// throws NullReferenceException. A field holding null casts to any reference T, which lets
        /// Assert.Null check for a tooltip that was never created.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void CustomPanelPaintsARoundedBodyHeaderAndShadowAndClipsItsHeader()
        {
            // Both gradient ends share one colour for the body and for the header, so each area
            // paints a single exact colour and the pixel checks can compare ARGB values directly.
            CustomPanel panel = new CustomPanel { Size = new Size(200, 100), BackColor = Color.Red, BackColor2 = Color.Red, HeaderColor = Color.Blue,
                HeaderColor2 = Color.Blue, ShadowColor = Color.Lime, ShadowThickness = 6, HeaderText = "Short" };
            panel.Curvature.All = 20;

            using (Bitmap bitmap = UiHelper.Paint(panel))
            {
                // (1, 92) lies in the bottom-left corner, outside a 20-pixel rounding, so it must
                // not carry the body colour. (100, 60) is inside the body and (100, 10) inside the
                // header strip. The lime shadow is looked for in the bottom 6 rows, matching
                // ShadowThickness 6.
                Assert.NotEqual(Color.Red.ToArgb(), bitmap.GetPixel(1, 92).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(100, 60).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(100, 10).ToArgb());
                Assert.True(UiHelper.Has(bitmap, Color.Lime, new Rectangle(10, 94, 190, 6)));
            }
            // With a header that fits, the test expects no tooltip object to exist at all.
            Assert.Null(Field<ToolTip>(panel, "_toolTip"));

            panel.HeaderText = "A header text that is much too wide for the panel it heads";
            // The longer header only gets its tooltip after a paint, so a bitmap is rendered and
            // thrown away before the field is read; the tooltip then holds the full header text.
            UiHelper.Paint(panel).Dispose();
            Assert.Equal(panel.HeaderText, Field<ToolTip>(panel, "_toolTip").GetToolTip(panel));

            // A change while the program runs repaints the panel
            using (Form form = new Form())
            {
                form.Controls.Add(panel);
                form.Show();
                int invalidated = 0;
                panel.Invalidated += (s, e) => invalidated++;
                panel.HeaderText = "Changed";
                // Exactly one Invalidated event is expected for the single property change: not
                // none and not several.
                Assert.Equal(1, invalidated);
            }
        }

        [Fact]
        public void ImageButtonDropDownOpensItsMenuClicksWhileEnabledAndHovers()
        {
            using (Form form = new Form())
            {
                ImageButtonDropDown dropDown = new ImageButtonDropDown { DropDownMenu = new ContextMenuStrip() };
                dropDown.DropDownMenu.Items.Add("Item");
                // Three one-colour 8x8 bitmaps let Assert.Same tell which image the inner button
                // shows in each state.
                Bitmap plain = UiHelper.Solid(Color.Red, 8, 8), over = UiHelper.Solid(Color.Blue, 8, 8), disabled = UiHelper.Solid(Color.Gray, 8, 8);
                dropDown.Image = plain;
                dropDown.MouseOverImage = over;
                dropDown.DisabledImage = disabled;
                form.Controls.Add(dropDown);
                form.Show();
                // The arrow and the inner button are private child controls reached by field name,
                // so events can be raised on each of them separately.
                Label arrow = Field<Label>(dropDown, "_label");
                Label button = Field<ImageButton>(dropDown, "imageButton1");
                int clicks = 0;
                dropDown.Click += (s, e) => clicks++;

                // Clicking the arrow label is expected to open the menu; it is closed again so it
                // does not stay up for the rest of the test.
                UiHelper.Raise(arrow, "OnClick", EventArgs.Empty);
                Assert.True(dropDown.DropDownMenu.Visible);
                dropDown.DropDownMenu.Close();

                // The arrow's current image is kept so the test can check that hovering swaps the
                // arrow's image as well as the button's.
                Image arrowImage = arrow.Image;
                // Enter and leave are raised on the drop down itself, not on its children, and are
                // expected to switch the inner button between MouseOverImage and Image.
                UiHelper.Raise(dropDown, "OnMouseEnter", EventArgs.Empty);
                Assert.Same(over, button.Image);
                Assert.NotSame(arrowImage, arrow.Image);
                UiHelper.Raise(dropDown, "OnMouseLeave", EventArgs.Empty);
                Assert.Same(plain, button.Image);

                // Raise calls OnClick directly, so the inner button's click code runs even while
                // disabled. The count staying at 1 after Enabled is set false shows the control
                // itself drops clicks while disabled, and the button then shows DisabledImage.
                UiHelper.Raise(button, "OnClick", EventArgs.Empty);
                Assert.Equal(1, clicks);
                dropDown.Enabled = false;
                UiHelper.Raise(button, "OnClick", EventArgs.Empty);
                Assert.Equal(1, clicks);
                Assert.Same(disabled, button.Image);
            }
        }

        [Fact]
        public void LabelLinkClicksOnlyOnTheLinkAndShowsItsTooltip()
        {
            using (Form form = new Form())
            {
                LabelLink link = new LabelLink { Text = "Read more", LinkText = "here", Width = 200, ToolTipText = "Opens the page" };
                form.Controls.Add(link);
                form.Show();
                int clicks = 0;
                link.LinkClicked += (s, e) => clicks++;
                // The control is painted once before any mouse move; the hover checks below run
                // against that painted layout.
                UiHelper.Paint(link).Dispose();

                // At x = 2 the cursor is over the plain text, so a click there must not raise
                // LinkClicked and no tooltip may exist yet.
                UiHelper.Raise(link, "OnMouseMove", UiHelper.Mouse(MouseButtons.None, 2, 5));
                UiHelper.Raise(link, "OnClick", EventArgs.Empty);
                Assert.Equal(0, clicks);
                Assert.Null(Field<ToolTip>(link, "_toolTip"));

                // Moves the mouse right in 2-pixel steps, starting at x = 2, until the cursor
                // turns into a hand or the width is reached. x > 20 then shows the link starts
                // past the plain text, not at the left edge.
                int x = 0;
                while (link.Cursor != Cursors.Hand && x < link.Width)
                    UiHelper.Raise(link, "OnMouseMove", UiHelper.Mouse(MouseButtons.None, x += 2, 5));
                Assert.True(x > 20);
                // Clicking while the cursor is a hand raises LinkClicked once, and the tooltip now
                // exists, carrying ToolTipText.
                UiHelper.Raise(link, "OnClick", EventArgs.Empty);
                Assert.Equal(1, clicks);
                Assert.Equal("Opens the page", Field<ToolTip>(link, "_toolTip").GetToolTip(link));
            }
        }

        [Fact]
        public void LabelDividerDrawsItsTextThenALine()
        {
            // Text is expected within the first 40 pixels, and no red in the first 30 where the
            // text stands. Red is expected in the last 50 pixels, so the line follows the text
            // towards the right edge.
            LabelDivider divider = new LabelDivider { Text = "Section", Size = new Size(200, 20), LineColor = Color.Red };
            using (Bitmap bitmap = UiHelper.Paint(divider))
            {
                Assert.True(UiHelper.Has(bitmap, Color.Black, new Rectangle(0, 0, 40, 20)));
                Assert.False(UiHelper.Has(bitmap, Color.Red, new Rectangle(0, 0, 30, 20)));
                Assert.True(UiHelper.Has(bitmap, Color.Red, new Rectangle(150, 0, 50, 20)));
            }
        }

        [Fact]
        public void LocalizableStateButtonPaintsEachStateAndFitsItsCaption()
        {
            using (Form form = new Form())
            {
                // Every state gets a solid 80x30 image and its own caption colour, so one pixel
                // and one colour search identify which state was painted.
                LocalizableStateButton button = new LocalizableStateButton
                {
                    ButtonImage = UiHelper.Solid(Color.Black, 80, 30), ButtonImageHover = UiHelper.Solid(Color.Navy, 80, 30),
                    ButtonImagePressed = UiHelper.Solid(Color.Maroon, 80, 30), ButtonImageDisabled = UiHelper.Solid(Color.Gray, 80, 30),
                    CaptionColor = Color.White, CaptionColorHover = Color.Yellow, CaptionColorPressed = Color.Lime, CaptionColorDisabled = Color.Gainsboro,
                    ShadowOffset = null, Text = "Next step", Font = new Font(FontFamily.GenericSansSerif, 20)
                };
                form.Controls.Add(button);
                form.Show();
                // The test expects the button to take the size of its ButtonImage once shown.
                Assert.Equal(new Size(80, 30), button.Size);

                // check paints the button and expects two things: the bottom-right pixel (79, 29)
                // has the state image's colour, and some pixel in the button is close to the
                // caption colour.
                Action<Color, Color> check = (image, caption) =>
                {
                    using (Bitmap bitmap = UiHelper.Paint(button))
                    {
                        Assert.Equal(image.ToArgb(), bitmap.GetPixel(79, 29).ToArgb());
                        Assert.True(UiHelper.Has(bitmap, caption, new Rectangle(0, 0, 80, 30)));
                    }
                };
                check(Color.Black, Color.White);
                UiHelper.Raise(button, "OnMouseEnter", EventArgs.Empty);
                check(Color.Navy, Color.Yellow);
                // A left-button press gives the pressed state. Mouse up and leave follow before
                // disabling, so the disabled check starts from the plain state.
                UiHelper.Raise(button, "OnMouseDown", UiHelper.Mouse(MouseButtons.Left, 5, 5));
                check(Color.Maroon, Color.Lime);
                UiHelper.Raise(button, "OnMouseUp", UiHelper.Mouse(MouseButtons.Left, 5, 5));
                UiHelper.Raise(button, "OnMouseLeave", EventArgs.Empty);
                button.Enabled = false;
                check(Color.Gray, Color.Gainsboro);

                button.Enabled = true;
                // With CaptionBounds 40 pixels wide, white caption pixels must appear within x 0
                // to 39, and none are allowed from x 44 to the right edge.
                button.CaptionBounds = new Rectangle(0, 0, 40, 30);
                using (Bitmap bitmap = UiHelper.Paint(button))
                {
                    Assert.True(UiHelper.Has(bitmap, Color.White, new Rectangle(0, 0, 40, 30)));
                    Assert.False(UiHelper.Has(bitmap, Color.White, new Rectangle(44, 0, 36, 30)));
                }

                // Bounds narrower than the caption at any size: the smallest font is drawn
                button.CaptionBounds = new Rectangle(0, 0, 1, 30);
                // The only check here is that painting completes without throwing.
                UiHelper.Paint(button).Dispose();
            }
        }

        [Fact]
        public void DragDropHandlerDragsOutsideTheThresholdWithAnAllowedButton()
        {
            // The handler is driven by calling its MouseDown, MouseMove and MouseUp methods
            // directly; the second control stands for events coming from elsewhere.
            Control control = new Control(), other = new Control();
            DragDropHandler handler = new DragDropHandler(control);
            int begins = 0, drags = 0, ends = 0;
            bool accept = false;
            handler.DragBegin += (s, e) => { begins++; e.Handled = accept; };
            handler.Dragging += (s, e) => drags++;
            handler.DragEnd += (s, e) => ends++;

            // From a press at (20, 20), the move to (25, 25) stays within the drag threshold, and
            // the right-button move is not an allowed button, so neither raises DragBegin.
            handler.MouseDown(control, UiHelper.Mouse(MouseButtons.Left, 20, 20));
            handler.MouseMove(control, UiHelper.Mouse(MouseButtons.Left, 25, 25));
            handler.MouseMove(control, UiHelper.Mouse(MouseButtons.Right, 40, 40));
            Assert.Equal(0, begins);

            // The first left-button move beyond the threshold raises DragBegin, but the subscriber
            // leaves Handled false, so dragging does not start.
            handler.MouseMove(control, UiHelper.Mouse(MouseButtons.Left, 40, 40));
            Assert.Equal(1, begins);
            Assert.False(handler.IsDragging);

            // With Handled set true, the next move starts dragging. Over the moves at 41, 42
            // (reported by the other control) and 43, Dragging is raised exactly once.
            accept = true;
            handler.MouseMove(control, UiHelper.Mouse(MouseButtons.Left, 41, 41));
            Assert.True(handler.IsDragging);
            handler.MouseMove(other, UiHelper.Mouse(MouseButtons.Left, 42, 42));
            handler.MouseMove(control, UiHelper.Mouse(MouseButtons.Left, 43, 43));
            Assert.Equal(1, drags);

            // Only the first mouse up ends the drag; the second finds no drag active and raises
            // nothing.
            handler.MouseUp(control, UiHelper.Mouse(MouseButtons.Left, 43, 43));
            handler.MouseUp(control, UiHelper.Mouse(MouseButtons.Left, 43, 43));
            Assert.Equal(1, ends);
            Assert.False(handler.IsDragging);
        }

        [Fact]
        public void MouseHandlerReportsDownAndOver()
        {
            Control control = new Control();
            MouseHandler handler = new MouseHandler(control);
            // last stays null until the first MouseStatusChanged, so the first assertion also
            // requires mouse enter to raise the event.
            MouseHandler.MouseHandlerEventArgs last = null;
            handler.MouseStatusChanged += (s, e) => last = e;

            UiHelper.Raise(control, "OnMouseEnter", EventArgs.Empty);
            Assert.True(last.IsMouseOver && !last.IsMouseDown);
            UiHelper.Raise(control, "OnMouseDown", UiHelper.Mouse(MouseButtons.Left, 3, 4));
            Assert.True(last.IsMouseOver && last.IsMouseDown);
            // The press location is kept in MouseDownLocation.
            Assert.Equal(new Point(3, 4), handler.MouseDownLocation);
            UiHelper.Raise(control, "OnMouseUp", UiHelper.Mouse(MouseButtons.Left, 3, 4));
            Assert.False(last.IsMouseDown);
            UiHelper.Raise(control, "OnMouseLeave", EventArgs.Empty);
            Assert.False(last.IsMouseOver);
            // The event args name the control the handler watches.
            Assert.Same(control, last.HandledControl);
        }

        [Fact]
        public void TextBoxSelectorSelectsAllOnTheFirstFocus()
        {
            using (Form form = new Form())
            {
                TextBox box = new TextBox { Text = "some text" };
                form.Controls.Add(box);
                form.Show();
                // The selector is not kept in a variable; its effect is checked through the text
                // box alone.
                new TextBoxSelector(box);

                // The first focus selects the whole text.
                UiHelper.Raise(box, "OnGotFocus", EventArgs.Empty);
                Assert.Equal(box.TextLength, box.SelectionLength);

                // A mouse up right after that first focus keeps the caret the test placed at
                // position 2, with nothing selected.
                box.Select(2, 0);
                UiHelper.Raise(box, "OnMouseUp", UiHelper.Mouse(MouseButtons.Left, 5, 5));
                Assert.Equal(0, box.SelectionLength);

                // After leaving, a mouse up keeps a selection the user made (3 characters from
                // position 2). With nothing selected, the next mouse up selects the whole text
                // again.
                UiHelper.Raise(box, "OnLeave", EventArgs.Empty);
                box.Select(2, 3);
                UiHelper.Raise(box, "OnMouseUp", UiHelper.Mouse(MouseButtons.Left, 5, 5));
                Assert.Equal(3, box.SelectionLength);
                box.Select(2, 0);
                UiHelper.Raise(box, "OnMouseUp", UiHelper.Mouse(MouseButtons.Left, 5, 5));
                Assert.Equal(box.TextLength, box.SelectionLength);
            }
        }
    }
}
