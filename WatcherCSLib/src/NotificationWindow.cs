/*
 * Shows a tool window that stays on top without taking focus, fades it in to the configured
 * opacity, holds it for the configured wait and then fades it out. Notify sizes the window from
 * its text, adds the Title and Subject links, places and shows it, and starts a timer whose ticks
 * move ClockStateCallback through Opening, Showing, Closing and None. Closing is put off while the
 * cursor is over the window unless ForceToClose is set. The open-window counts are raised when the
 * window starts and lowered when it finishes, and Dispose only acts once ClockState is None.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WatcherCSLib
{
	/// <summary>
	/// Pop-up window that fades in, shows a notification and fades out.
	/// </summary>
	public class NotificationWindow : Form
	{
		[ DllImport( "user32.dll", EntryPoint = "ShowWindow" )]
		protected static extern bool ShowWindow( IntPtr hWnd, int flags );

		[ DllImport( "user32.dll", EntryPoint = "SetWindowPos" )]
		protected static extern bool SetWindowPos( IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags );

		/// <summary>
		/// ClockStateCallback moves through these states in the order Opening, Showing, Closing,
		/// None.
		/// </summary>
		public enum ClockStates
		{
			Opening		= 0,
			Closing		= 1,
			Showing		= 2,
			None		= 3
		}

		protected const int HWND_TOPMOST	= -1;
		protected const int SWP_NOACTIVATE	= 0x0010;
		protected const int SW_SHOWNOACTIVATE	= 4;

		public Alert
			AlertObject;
		public NotificationOptions
			NotificationOption;
		public string
			NotificationText;
		public LinkLabelLinkClickedEventHandler
			TitleClicked;
		public ClockStates
			ClockState;
		public bool
			ForceToClose = false;
		protected System.Windows.Forms.Timer  
			viewClock;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.ComponentModel.IContainer components = null;

		public NotificationWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			ClockState = ClockStates.None;
			SetStyle ( ControlStyles.DoubleBuffer, true );
			SetStyle ( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.UserPaint, true );
			SetStyle ( ControlStyles.SupportsTransparentBackColor, true );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// While a fade cycle is running, a Dispose call does nothing; the timer's last tick
			// sets None and then disposes the window itself.
			if (ClockState == ClockStates.None)
			{
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
		}

		public void SetDimensions (SizeF size)
		{
			Width = (int) size.Width;
			Height = (int) size.Height;
		}

		/// <summary>
		/// Measure the length of each line of text 
		/// and return the Graphics SizeF.
		/// </summary>
		public SizeF MeasureStringSize()
		{
			// Splits on newline only, and picks the longest line by character count, not by
			// rendered width.
			string[]
				strLineText = linkLabel1.Text.Split("\n".ToCharArray());

			string
				LongestLine = "";

			for (int i=0; i<strLineText.Length; i++)
			{
				if (strLineText[ i ].Length > LongestLine.Length)
				{
					LongestLine = strLineText[ i ];
				}
			}

			Graphics
				Measure = CreateGraphics();
			SizeF 
				SingleLineSize = Measure.MeasureString ( LongestLine, linkLabel1.Font );
			Measure.Dispose();
			
			// Pads width by 18 pixels and each line by 7; for example, a longest line measuring
			// 100x13 over 3 lines gives 118x60.
			return new SizeF ( SingleLineSize.Width + 18, (SingleLineSize.Height + 7) * strLineText.Length );
		}

		/// <summary>
		/// Setup the message and notify the user.
		/// </summary>
		public void Notify()
		{
			WatcherCSLib.TotalNotificationWindows++;

			linkLabel1.LinkClicked += TitleClicked;
			// The two newlines guarantee at least three lines, and MeasureStringSize multiplies
			// the height by that line count.
			linkLabel1.Text = NotificationOption.Title + "\n\n" + NotificationText;
			SetDimensions( MeasureStringSize () );
			linkLabel1.Width = ClientSize.Width;
			linkLabel1.Height = ClientSize.Height;

			linkLabel1.Links.Add ( 0, NotificationOption.Title.Length, "Title" );
			// The Subject link starts right after the title and covers the newlines and body to
			// the end of the text.
			linkLabel1.Links.Add ( NotificationOption.Title.Length, linkLabel1.Text.Length - NotificationOption.Title.Length, "Subject" );

			// TitleClicked handlers can read the alert back from the label's Tag.
			linkLabel1.Tag = AlertObject;

			// A stored location of (0,0) means none has been saved, so the window goes to the
			// bottom-right of the primary working area.
			if (NotificationOption.NotificationLocation.X == 0 && 
				NotificationOption.NotificationLocation.Y == 0)
			{
				// This rectangle's Width is the working area's right edge (X plus width), so
				// subtracting the window's Width puts the window flush right.
				Rectangle
					WorkingArea = new Rectangle ( Screen.PrimaryScreen.WorkingArea.X, 
					Screen.PrimaryScreen.WorkingArea.Y, Screen.PrimaryScreen.WorkingArea.Width  + Screen.PrimaryScreen.WorkingArea.X, 
					Screen.PrimaryScreen.WorkingArea.Height );

				// HWND_TOPMOST keeps the window above others, and SWP_NOACTIVATE leaves focus with
				// the user's current window.
				SetWindowPos ( Handle, HWND_TOPMOST, WorkingArea.Width - Width, WorkingArea.Bottom - Height, Width, Height, SWP_NOACTIVATE );
			}
			else
			{
				SetWindowPos ( Handle, HWND_TOPMOST, NotificationOption.NotificationLocation.X, 
					NotificationOption.NotificationLocation.Y, Width, Height, SWP_NOACTIVATE );
			}

			ShowWindow ( Handle, SW_SHOWNOACTIVATE );

			ClockState = ClockStates.Opening;

			viewClock = new System.Windows.Forms.Timer();
			
			viewClock.Tick += (new System.EventHandler(ClockStateCallback));
			// The 1 ms interval makes the first tick, which does the fade in, run as soon as the
			// message loop allows.
			viewClock.Interval = 1;
			viewClock.Start();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Fills from WhiteSmoke at the top of the clip rectangle to the configured colour at
			// its bottom.
			LinearGradientBrush
				gradientFill = new LinearGradientBrush ( e.ClipRectangle, Color.WhiteSmoke, NotificationOption.NotificationColor, LinearGradientMode.Vertical );
			
			e.Graphics.FillRectangle ( gradientFill, e.ClipRectangle );

			gradientFill.Dispose();
		}

		/// <summary>
		/// Determine TimerTick and progress the notification.
		/// </summary>
		protected void ClockStateCallback ( object sender, EventArgs e )
		{
			switch (ClockState)
			{
				case ClockStates.Opening:

					NotificationOption.WindowsOpen++;

					// FadeNotification loops synchronously, so the whole fade runs inside this
					// tick; steps of 0.002 from 0 to 100 percent mean about 500 opacity
					// assignments.
					FadeNotification ( 0, NotificationOption.NotificationOpacity, 0.002 );
					
					ClockState = ClockStates.Showing;
					// For example, a WaitTime of 5 holds the window for 5000 ms before the next
					// tick.
					viewClock.Interval = GetDynamicWaitTimeAdjustment();

					break;

				case ClockStates.Showing:

					ClockState = ClockStates.Closing;
					viewClock.Interval = 1;

					break;

				case ClockStates.Closing:

					// While the cursor is over the window and no close was forced, the close is
					// retried every 500 ms.
					if ( new Rectangle ( Location, Size ).Contains ( Cursor.Position ) && 
						!ForceToClose )
					{
						viewClock.Interval = 500;
					}
					else
					{
						FadeNotification ( NotificationOption.NotificationOpacity, 0, 0.002 );

						// Saving the final position makes the next window for these options open
						// at the same place.
						NotificationOption.NotificationLocation = Location;

						ClockState = ClockStates.None;

						viewClock.Stop();
						viewClock.Dispose();
						
						WatcherCSLib.TotalNotificationWindows--;
						NotificationOption.WindowsOpen--;

						// ClockState is None by now, so the Dispose override goes ahead.
						Dispose ( true );	
					}

					break;
			}
		}

		/// <summary>
		/// Determine the interval time for the notification to show.
		/// </summary>
		/// <returns>The interval time in milliseconds.</returns>
		private int GetDynamicWaitTimeAdjustment()
		{
			return NotificationOption.WaitTime * 1000;
		}

		/// <summary>
		/// Shift the opacity of the notification window 
		/// from one value to another.
		/// </summary>
		/// <param name="FadeBegin" type="decimal">The opacity percentage to begin fading at.</param>
		/// <param name="FadeEnd" type="decimal">The opacity percentage to end fading at.</param>
		/// <param name="increment" type="double">The value to increment/decrement the opacity by each time the loop iterates.</param>
		private void FadeNotification ( decimal FadeBegin, decimal FadeEnd, double increment )
		{
			Refresh();

			// If the window is already at the target opacity, it returns without fading.
			if (Opacity == (double) FadeEnd / 100)
			{
				return;
			}

			if ( FadeBegin < FadeEnd )
			{
				for ( double i = (double) FadeBegin / 100; i < (double) FadeEnd / 100; i += increment )
				{
					Opacity = i;
				}
			}
			else
			{
				for ( double i = (double) FadeBegin / 100; i > (double) FadeEnd / 100; i -= increment )
				{
					Opacity = i;
				}
			}

			// The loops stop one step short of the target, so the end value is set exactly here.
			Opacity = (double) FadeEnd / 100;

			Refresh();
		}

		private void NotificationWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A running timer means the cycle is active: setting Showing with a 1 ms interval
			// makes the next tick enter Closing, and ForceToClose lets it fade out even under the
			// cursor.
			if (viewClock.Enabled)
			{
				ForceToClose = true;
				ClockState = ClockStates.Showing;
				viewClock.Interval = 1;
			}
			else
			{
				// With no timer running, setting None lets the Dispose override go ahead at once.
				ClockState = ClockStates.None;
				this.Dispose( true );
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// linkLabel1
			// 
			this.linkLabel1.ActiveLinkColor = System.Drawing.Color.Blue;
			this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
			this.linkLabel1.CausesValidation = false;
			this.linkLabel1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.linkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabel1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabel1.LinkColor = System.Drawing.Color.Black;
			this.linkLabel1.Location = new System.Drawing.Point(0, 0);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(0, 32);
			this.linkLabel1.TabIndex = 1;
			this.linkLabel1.VisitedLinkColor = System.Drawing.Color.Black;
			// 
			// NotificationWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(192, 66);
			this.Controls.Add(this.linkLabel1);
			this.ForeColor = System.Drawing.Color.Transparent;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NotificationWindow";
			this.Opacity = 0;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.NotificationWindow_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
