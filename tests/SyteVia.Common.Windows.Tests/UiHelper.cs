/*
 * Helpers shared by the UI tests: showing and closing modal dialogs, finding nested controls,
 * calling protected event methods, and painting or building bitmaps for pixel checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SyteVia.Common.Windows.Tests
{
    internal static class UiHelper
    {
        // Shows a modal dialog; once it is up, act gets it and closes it.
        public static DialogResult ShowAndClose<T>(Func<DialogResult> show, Action<T> act) where T : Form
        {
            // Application.Idle fires whenever the modal loop inside show runs out of messages. The
            // handler skips idle rounds until a visible form of type T exists, then removes itself
            // before calling act, so act runs once even if it pumps messages.
            EventHandler idle = null;
            idle = (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                Application.Idle -= idle;
                act(form);
            };
            Application.Idle += idle;
            try
            {
                return show();
            }
            finally
            {
                // Removes the handler even when show throws or returns before any T appeared.
                Application.Idle -= idle;
            }
        }

        /// <summary>
        /// Depth first, each control before its own children; the parent itself is not returned.
        /// </summary>
        public static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T inner in All<T>(c))
                    yield return inner;
            }
        }

        // Calls a control's protected On... method, as the window's own events would.
        public static void Raise(Control control, string method, EventArgs e)
        {
            // The overload is chosen by the argument's runtime type: a plain EventArgs finds
            // methods such as OnClick, and a MouseEventArgs finds OnMouseMove(MouseEventArgs).
            // Invoke dispatches virtually, so the control's own overrides run.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() == typeof(EventArgs) ? typeof(EventArgs) : e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        public static MouseEventArgs Mouse(MouseButtons button, int x, int y)
        {
            // One click and a wheel delta of 0.
            return new MouseEventArgs(button, 1, x, y, 0);
        }

        public static Bitmap Paint(Control control)
        {
            // Renders at the control's current size; the caller disposes the bitmap.
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        // Whether the area holds a pixel close to the colour (anti-aliased edges blend)
        public static bool Has(Bitmap bitmap, Color color, Rectangle area)
        {
            // A pixel matches when its alpha is over 200 and its three channel differences add up
            // to under 100. Against Red (255, 0, 0), a pixel (230, 30, 20) gives 25 + 30 + 20 = 75
            // and matches. The area is clipped to the bitmap, and an empty area gives false.
            for (int x = Math.Max(area.Left, 0); x < Math.Min(area.Right, bitmap.Width); x++)
                for (int y = Math.Max(area.Top, 0); y < Math.Min(area.Bottom, bitmap.Height); y++)
                {
                    Color pixel = bitmap.GetPixel(x, y);
                    if (pixel.A > 200 && Math.Abs(pixel.R - color.R) + Math.Abs(pixel.G - color.G) + Math.Abs(pixel.B - color.B) < 100)
                        return true;
                }
            return false;
        }

        public static Bitmap Solid(Color color, int width, int height)
        {
            // Fills a new bitmap with one colour; the caller owns it.
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(color);
            return bitmap;
        }
    }
}
