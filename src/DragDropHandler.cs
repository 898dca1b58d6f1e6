using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;


namespace SyteVia.Common.Windows
{
	/// <summary>
	/// Handles one or more controls that can initiate a manually implemented drag operation
	/// </summary>
	public class DragDropHandler
	{
		/// <summary>
		/// The default mouse move threshold
		/// </summary>
		private const int DefaultMouseMoveThreshold = 10;

		/// <summary>
		/// Specifies a method that can be called when a drag operation is beginning
		/// </summary>
		public event System.ComponentModel.HandledEventHandler DragBegin;

		/// <summary>
		/// Specifies a method that can be called when a drag operation is in progress
		/// </summary>
		public event System.Windows.Forms.MouseEventHandler Dragging;

		/// <summary>
		/// Specifies a method that can be called when a drag operation completes
		/// </summary>
		public event System.EventHandler DragEnd;

		/// <summary>
		/// Syncronizes access to the instance state
		/// </summary>
		private readonly object _stateSync = new object();

		/// <summary>
		/// The control whose mouse events are automatically hooked up
		/// </summary>
		private System.Windows.Forms.Control _controlHookup;

		/// <summary>
		/// The control on which the mouse button was depressed
		/// </summary>
		private System.Windows.Forms.Control _controlMouseDown;

		/// <summary>
		/// The distance that the mouse must be moved before a drag operation begins
		/// </summary>
		private Size _mouseMoveThreshold = new Size(DefaultMouseMoveThreshold, DefaultMouseMoveThreshold);

		/// <summary>
		/// The position of the mouse in client coordinates of the control at the time of the left mouse button being depressed
		/// </summary>
		private Point _mouseDownLocation;

		/// <summary>
		/// An optional state object associated with a single drag operation
		/// </summary>
		private object _stateObject;

		/// <summary>
		/// Whether a drag operation is currently pending or in progress
		/// </summary>
		private bool _dragging;

		/// <summary>
		/// Whether the drag operation automatically begins when the mouse moves out of the threshold area
		/// </summary>
		private bool _autoDrag = true;

		/// <summary>
		/// Whether drag operations are allowed
		/// </summary>
		private bool _enabled = true;

		/// <summary>
		/// Whether to allow dragging with the right mouse button
		/// </summary>
		private bool _allowRightButton;

		/// <summary>
		/// Whether to allow dragging with the left mouse button
		/// </summary>
		private bool _allowLeftButton = true;

		/// <summary>
		/// Whether to allow dragging with the middle mouse button
		/// </summary>
		private bool _allowMiddleButton;

		/// <summary>
		/// Initializes a new <see cref="DragDropHandler"/>
		/// </summary>
		public DragDropHandler()
		{

		}

		/// <summary>
		/// Initializes a new <see cref="DragDropHandler"/>
		/// </summary>
		public DragDropHandler(System.Windows.Forms.Control control)
		{
			// These handlers are never unhooked, so the control's events keep this instance alive
			// for as long as the control exists.
			this._controlHookup = control;

			// if a control is passed, automatically hook up the drag events
			if (_controlHookup != null)
			{
				this.AutoDrag = true;
				_controlHookup.MouseDown += this.HookupMouseDown;
				_controlHookup.MouseUp += this.HookupMouseUp;
				_controlHookup.MouseMove += this.HookupMouseMove;
			}
		}

		/// <summary>
		/// Gets the position of the mouse at the time of the left mouse button being depressed
		/// </summary>
		public Point MouseDownLocation
		{
			// Stays at Point.Empty between a MouseUp and the next MouseDown.
			get { return _mouseDownLocation; }
		}

		/// <summary>
		/// The movement threshold after which a mouse movement will trigger a drag operation
		/// </summary>
		public Size MouseMoveThreshold
		{
			get { return this._mouseMoveThreshold; }
			// A drag starts once movement along either axis reaches the threshold. With the
			// default of 10, a press at (5,5) starts a drag at (15,5) but not at (14,5).
			set { this._mouseMoveThreshold = value; }
		}

		/// <summary>
		/// Returns an optional state object that can be assigned to the MouseDown method to identify a particular drag operation.
		/// </summary>
		public object StateObject
		{
			// MouseUp does not clear this, so it keeps the last drag's state until the next
			// MouseDown.
			get { return _stateObject; }
		}

		/// <summary>
		/// Gets whether a drag operation is currently in progress
		/// </summary>
		public bool IsDragging
		{
			// Becomes true only after the threshold is passed and DragBegin (or AutoDrag) accepts.
			// It stays false while the button is merely held.
			get { return this._dragging; }
		}

		/// <summary>
		/// Gets or sets whether the drag operation should automatically begin when the mouse
		/// is moved out of the threshold area
		/// </summary>
		public bool AutoDrag
		{
			get { return this._autoDrag; }
			set { _autoDrag = value; }
		}

		/// <summary>
		/// Gets or sets whether drag operations are enabled
		/// </summary>
		public bool Enabled
		{
			// Checked only before a drag starts. Turning it off during a drag does not stop
			// Dragging events or DragEnd.
			get { return _enabled; }
			set { _enabled = value; }
		}

		/// <summary>
		/// Gets/sets whether to allow right-dragging
		/// </summary>
		public bool AllowRightButtonDrag
		{
			get { return this._allowRightButton; }
			set { this._allowRightButton = value; }
		}

		/// <summary>
		/// Gets/sets whether to allow left-dragging
		/// </summary>
		public bool AllowLeftButtonDrag
		{
			get { return this._allowLeftButton; }
			set { this._allowLeftButton = value; }
		}

		/// <summary>
		/// Gets/sets whether to allow middle-dragging
		/// </summary>
		public bool AllowMiddleButtonDrag
		{
			get { return this._allowMiddleButton; }
			set { _allowMiddleButton = value; }
		}

		/// <summary>
		/// Begins a manually-implemented drag operation
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">Mouse event arguments</param>
		public void MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// explicitly pass a null state object
			this.MouseDown(sender, e, null);
		}

		/// <summary>
		/// Begins a manually-implemented drag operation
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">Mouse event arguments</param>
		/// <param name="state">An optional state object passed to the <see cref="DragBegin"/> event</param>
		public void MouseDown(object sender, System.Windows.Forms.MouseEventArgs e, object state)
		{
			// Monitor locks are reentrant, so the nested MouseUp can take the same lock. Calling
			// MouseUp first ends any drag whose MouseUp was missed, raising DragEnd before the new
			// press state is stored.
			lock (this._stateSync)
			{
				// ensure a MouseUp was received
				this.MouseUp(sender, e);

				this._mouseDownLocation = new Point(e.X, e.Y);
				this._dragging = false;
				this._stateObject = state;
				// Throws InvalidCastException if the sender is not a Control.
				this._controlMouseDown = (System.Windows.Forms.Control) sender;
			}
		}

		/// <summary>
		/// Ends a manually-implemented drag operation
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">Mouse event arguments</param>
		public void MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// fire the drag end event if necessary
			if (null != this.DragEnd)
			{
				// This unlocked check skips the lock when no drag is active. The check inside the
				// lock decides. The state below is cleared even when no DragEnd handler is
				// attached.
				if (this.IsDragging)
				{
					// ensure that only one thread can enter the critical area
					lock (this._stateSync)
					{
						// such that it is only called once per drag operation
						if (this.IsDragging)
						{
							this.DragEnd(sender, EventArgs.Empty);
						}
					}
				}
			}

			// clear the state
			this._mouseDownLocation = System.Drawing.Point.Empty;
			this._dragging = false;
			this._controlMouseDown = null;
		}

		/// <summary>
		/// Procesess MouseMove events to determine when a drag operation should begin or continue
		/// </summary>
		/// <param name="sender">The sender of the event, which is use to verify that the button was initially depressed on the control</param>
		/// <param name="e">Mouse event arguments</param>
		public void MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// if dragging already in progress, report the movement
			if (this.IsDragging)
			{
				// only process mouse move events over the control that initiated the drag operation
				if (this._controlMouseDown != sender)
					return;

				// Dragging handlers run while holding _stateSync, so a MouseUp or MouseDown on
				// another thread waits until they return.
				lock (this._stateSync)
				{
					// fire the drag move event if necessary
					if (this.IsDragging && null != this.Dragging)
					{
						this.Dragging(sender, e);
					}
				}

				return;
			}

			// ensure dragging is enabled
			if (!this.Enabled)
				return;

			// nothing to do unless a DragBegin handler is attached or auto-dragging is on
			if (this.DragBegin == null && !this.AutoDrag)
				return;

			// if no control received the mouse down then the mouse was moved over the control without being depressed first
			if (this._controlMouseDown == null)
				return;

			// track whether an allowed mouse button is depressed
			bool allowedButton = false;

			// Any one allowed button is enough. Because e.Button is a flag set, a press that
			// combines buttons qualifies if one of them is allowed.
			if (this.AllowRightButtonDrag && (e.Button & MouseButtons.Right) == MouseButtons.Right)
				allowedButton = true;
			else if (this.AllowLeftButtonDrag && (e.Button & MouseButtons.Left) == MouseButtons.Left)
				allowedButton = true;
			else if (this.AllowMiddleButtonDrag && (e.Button & MouseButtons.Middle) == MouseButtons.Middle)
				allowedButton = true;

			if (!allowedButton)
				return;

			// ensure the mouse has been moved out of the threshold area
			if (Math.Abs(e.X - this.MouseDownLocation.X) < this.MouseMoveThreshold.Width
				&& Math.Abs(e.Y - this.MouseDownLocation.Y) < this.MouseMoveThreshold.Height)
				return;

			// ensure a single thread initiates the drag operation
			lock (this._stateSync)
			{
				// prevent reentrancy
				if (!this.IsDragging)
				{
					// offer an opportunity to initate a drag via the DragBegin event handler
					if (null != this.DragBegin)
					{
						// launch the drag begin event
						System.ComponentModel.HandledEventArgs eInit = new System.ComponentModel.HandledEventArgs(this.AutoDrag);
						// Handled starts as AutoDrag; a handler sets it true to start the drag or
						// false to decline. If it declines, every later move outside the threshold
						// raises DragBegin again until MouseUp.
						this.DragBegin(sender, eInit);

						// determine if the drag was initialized or not
						if (eInit.Handled)
						{
							// dragging
							this._dragging = true;
						}
					}
					else if (this.AutoDrag)
					{
						// dragging
						this._dragging = true;
					}
				}
			}
		}

		/// <summary>
		/// Hookup event handler
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">Mouse event arguments</param>
		private void HookupMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.MouseDown(sender, e);
		}

		/// <summary>
		/// Hookup event handler
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">Mouse event arguments</param>
		private void HookupMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.MouseUp(sender, e);
		}

		/// <summary>
		/// Hookup event handler
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">Mouse event arguments</param>
		private void HookupMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.MouseMove(sender, e);
		}
	}
}
