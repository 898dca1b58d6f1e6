/*
 * Tracks whether the mouse is over and pressed on a control, and raises MouseStatusChanged after
 * every change. The public MouseEnter, MouseDown, MouseUp and MouseLeave methods update the shared
 * flags under one lock, then build the event arguments from the sender and the current flags. The
 * control constructor subscribes private trampolines that forward to those methods. With the
 * parameterless constructor, the caller wires the public methods to control events instead.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion Using Directives

namespace SyteVia.Common.Windows
{

	public class MouseHandler
	{
		#region Events

		/// <summary>
		/// Snapshot of the handler's flags at the moment the event is raised, paired with the
		/// control that sent the input.
		/// </summary>
		public class MouseHandlerEventArgs : EventArgs
		{

			#region Instance Variables

			public readonly Control HandledControl;

			public readonly bool IsMouseDown;

			public readonly bool IsMouseOver;

			#endregion Instance Variables

			#region Constructor

			public MouseHandlerEventArgs(Control control, bool isDown, bool isOver)
			{
				HandledControl = control;
				IsMouseDown = isDown;
				IsMouseOver = isOver;
			}

			#endregion Constructor

		}

		public delegate void MouseHandlerEventHandler(object sender, MouseHandlerEventArgs e);

		public event MouseHandlerEventHandler MouseStatusChanged;

		/// <summary>
		/// Guards the flags and the location; subscribers run while it is held, so each one sees
		/// the flags as they were set for the event that called it.
		/// </summary>
		private readonly object syncRoot = new object();

		#endregion Events

		#region Instance Variables

		private Control control;

		private bool isMouseDown;

		private bool isMouseOver;

		private Point mouseDownLocation;

		#endregion Instance Variables

		#region Properties

		public bool IsMouseDown
		{
			get { return isMouseDown; }
		}

		public bool IsMouseOver
		{
			get { return isMouseOver; }
		}

		public Point MouseDownLocation
		{
			get { return mouseDownLocation; }
		}

		#endregion Properties

		#region Constructor

		public MouseHandler()
		{
		}

		/// <summary>
		/// A null control leaves nothing subscribed, the same as the parameterless constructor.
		/// </summary>
		public MouseHandler(Control control)
		{
			this.control = control;
			if (this.control != null)
			{
				this.control.MouseEnter += new EventHandler(GenericMouseEnter);
				this.control.MouseDown += new MouseEventHandler(GenericMouseDown);
				this.control.MouseUp += new MouseEventHandler(GenericMouseUp);
				this.control.MouseLeave += new EventHandler(GenericMouseLeave);
			}
		}

		#endregion Constructor

		#region Event Handlers

		public void MouseEnter(object sender, EventArgs e)
		{
			lock (syncRoot)
			{
				isMouseOver = true;
				if (MouseStatusChanged != null)
					MouseStatusChanged(this, GetMouseHandlerArgsFromSender(sender));
			}
		}

		public void MouseDown(object sender, MouseEventArgs e)
		{
			lock (syncRoot)
			{
				isMouseDown = true;
				isMouseOver = true;
				// Stored in the sender's client coordinates: a press at (10, 20) keeps Point(10,
				// 20) until MouseUp resets it to Point.Empty.
				mouseDownLocation = new Point(e.X, e.Y);
				if (MouseStatusChanged != null)
					MouseStatusChanged(this, GetMouseHandlerArgsFromSender(sender));
			}
		}

		public void MouseUp(object sender, MouseEventArgs e)
		{
			lock (syncRoot)
			{
				isMouseDown = false;
				mouseDownLocation = Point.Empty;
				if (MouseStatusChanged != null)
					MouseStatusChanged(this, GetMouseHandlerArgsFromSender(sender));
			}
		}

		public void MouseLeave(object sender, EventArgs e)
		{
			lock (syncRoot)
			{
				isMouseOver = false;
				if (MouseStatusChanged != null)
					MouseStatusChanged(this, GetMouseHandlerArgsFromSender(sender));
			}
		}

		#endregion Event Handlers

		#region Private Methods

		private MouseHandlerEventArgs GetMouseHandlerArgsFromSender(object sender)
		{
			// The sender must be a Control, or the cast throws before any subscriber runs; the
			// flags are read after the calling method has already updated them.
			return new MouseHandlerEventArgs((Control)sender, IsMouseDown, IsMouseOver);
		}

		#region Generic Event Trampolines

		private void GenericMouseEnter(object sender, EventArgs e)
		{
			MouseEnter(sender, e);
		}

		private void GenericMouseDown(object sender, MouseEventArgs e)
		{
			MouseDown(sender, e);
		}

		private void GenericMouseUp(object sender, MouseEventArgs e)
		{
			MouseUp(sender, e);
		}

		private void GenericMouseLeave(object sender, EventArgs e)
		{
			MouseLeave(sender, e);
		}

		#endregion

		#endregion Private Methods
	}
}
