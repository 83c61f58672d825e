/*
 * Starts the program only when no other process is running the same executable and the runtime is
 * at least 1.1. It compares the file version of the local main library with a version string
 * fetched over HTTP, and downloads both libraries when either is missing or the remote version is
 * newer. During a download a small topmost form fades in, adds dots to its label and fades out. It
 * then loads the main library by reflection and runs the form it creates. Network and version
 * errors are swallowed, so startup goes on with whatever files are on disk.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Threading;

namespace WatcherCS
{
	/// <summary>
	/// Summary description for WatcherCS.
	/// </summary>
	public class WatcherCS : System.Windows.Forms.Form
	{
		
		private static string UpdateVersionLocation = "https://www.updates.example/Watcher/Watcher.ver";
		private static string UpdateLocation = "https://www.updates.example/Watcher/WatcherCSLib.dll";
		private static string SSUpdateLocation = "https://www.updates.example/Watcher/WatcherSSLib.dll";
		private static Process Me = Process.GetCurrentProcess();
		/// <summary>
		/// Both library paths sit next to the executable; they are where downloads are written and
		/// where the main library is loaded from.
		/// </summary>
		private static string DLLLocation = Path.Combine(Application.StartupPath, "WatcherCSLib.dll");
		private static string SSDLLLocation = Path.Combine(Application.StartupPath, "WatcherSSLib.dll");

		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public WatcherCS()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Force double buffering (to prevent annoying flickering effect)
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);


		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WatcherCS));
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.CausesValidation = false;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 56);
			this.label1.TabIndex = 0;
			this.label1.Text = "Retrieving updates ";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// WatcherCS
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(272, 56);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.ForeColor = System.Drawing.Color.Transparent;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.Name = "WatcherCS";
			this.Opacity = 0;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.TransparencyKey = System.Drawing.SystemColors.Control;
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// The current process matches itself, so a lone instance counts 1. Matching the main
			// module path too means a copy of the executable run from another folder is not
			// counted.
			int count = 0;
			Process[] p = Process.GetProcesses();
			foreach (Process i in p)
			{
				if (i.ProcessName != null)
				{
					if (i.ProcessName == Me.ProcessName)
					{
						if (i.MainModule.FileName != null)
						{
							if (i.MainModule.FileName == Process.GetCurrentProcess().MainModule.FileName)
							{
								count++;
							}
						}
					}
				}
			}
			// If more that 1 instance of Watcher, then exit process
			if (count > 1)
			{
				MessageBox.Show("Watcher is already running.", "Watcher Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{
				if (CheckCLRVersion())
				{
					GetUpdate();
					// Checked after the update step because download failures are silent; a
					// missing library is only reported here.
					if (!File.Exists(DLLLocation))
					{
						MessageBox.Show("There was a problem loading " + DLLLocation + "\nThis program cannot continue.", "Watcher Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else
					{
						Assembly MyAssembly = Assembly.LoadFrom(DLLLocation);
						// The type name must exist in the loaded library, and the created object
						// must be a Form or the cast throws.
						Form MyForm = (Form)MyAssembly.CreateInstance("WatcherCSLib.WatcherCSLib");  
						Application.Run(MyForm);
					}
				}
			}
		}

		private static void GetUpdate()
		{
			// Get network value from file "Watcher.ver"
			string nVer = ReadNetworkVersion();
			// Get local value from file "WatcherCSLib.dll"
			string lVer = "";
			if (File.Exists(DLLLocation))
			{
				lVer = FileVersionInfo.GetVersionInfo(DLLLocation).FileVersion;
			}
			// Compare values and if network update file is more recent than display message and update file
			try
			{
				if (!File.Exists(DLLLocation) || !File.Exists(SSDLLLocation) || (new Version(lVer) < new Version(nVer.Trim())))
				{
					WatcherCS thisForm = new WatcherCS();
					thisForm.Visible = true;
					thisForm.Show();
					// Fades from opacity 0.0 to 0.9 in 0.001 steps, about 900 assignments.
					thisForm.Fade(0, 90, 0.001);
					for (short ii=0; ii<4; ii++)
					{
						thisForm.label1.Text += ".";
						thisForm.Refresh();
						Thread.Sleep(200);
					}
					// Runs on the UI thread, so the form only repaints through the explicit
					// Refresh calls around it.
					GetUpdateFile();
					for (short jj=0; jj<4; jj++)
					{
						thisForm.label1.Text += ".";
						thisForm.Refresh();
						Thread.Sleep(300);
					}
					thisForm.Fade(90, 0, 0.001);
					thisForm.Close();
				}
			}
			catch(Exception)
			{
				// Does nothing
			}
		}

		private static string ReadNetworkVersion()
		{
			// Stays empty on any failure, which makes the later Version parse throw and skips the
			// update.
			string retValue = "";
			try
			{
				Stream fStream = new System.Net.WebClient().OpenRead(UpdateVersionLocation);
				StreamReader sr = new StreamReader(fStream);
				retValue = sr.ReadToEnd();
				sr.Close();
			}
			catch (Exception)
			{
				// Does nothing
			}
			return retValue;
		}

		private static void GetUpdateFile()
		{
			try
			{
				// Each download overwrites the local file. If the first one throws, the second is
				// never tried.
				new System.Net.WebClient().DownloadFile(UpdateLocation, DLLLocation);
				new System.Net.WebClient().DownloadFile(SSUpdateLocation, SSDLLLocation);
			}
			catch (Exception)
			{
				// Does nothing
			}
		}

		private static bool CheckCLRVersion()
		{
			bool retValue = false;
			// Accepts 1.1 or any later major version. For example 1.0 is rejected and 2.0 is
			// accepted.
			if ((Environment.Version.Major > 1) || ((Environment.Version.Major == 1) && (Environment.Version.Minor >= 1)))
			{
				retValue = true;
			}
			else
			{
				MessageBox.Show("This program requires the .NET Framework 1.1 or greater to be installed.\nPlease visit Microsoft.com and install the framework.", "Watcher Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return retValue;
		}

		/// <summary>
		/// The begin and end values are percentages, divided by 100 to get opacity. The speed is
		/// the step added or subtracted on each pass.
		/// </summary>
		private void Fade (decimal FadeBegin, decimal FadeEnd, double speed) 
		{
			// Refresh window so changes will display
			this.Refresh();
			// Returns at once if the form is already at the target opacity.
			if (this.Opacity == Convert.ToDouble(FadeEnd / 100))
			{
				return;
			}
			if (FadeBegin < FadeEnd)
			{
				for (double x = Convert.ToDouble(FadeBegin / 100); x < Convert.ToDouble(FadeEnd / 100); x = x + speed)
				{
					this.Opacity = x; 
				}
			}
			else
			{
				for (double x = Convert.ToDouble(FadeBegin / 100); x > Convert.ToDouble(FadeEnd / 100); x = x - speed)
				{
					this.Opacity = x; 
				}
			}
			// The loops stop short of the target, so this sets the exact final opacity.
			this.Opacity = Convert.ToDouble(FadeEnd / 100); 
		}
	}
}
