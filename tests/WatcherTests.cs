/*
 * Drives the real main window through its private controls, read by reflection, and pumps its
 * messages so that watcher events and pop-up timers run on the test's thread. Each test gets its
 * own temporary folder and deletes the shared options file first, so every window starts with no
 * watches. Pump polls a condition, CloseMessage dismisses the next modal box, and StartServer
 * launches a Python server for mail or for the update site. The last test calls the launcher's
 * private GetUpdate through a local proxy and checks which files it replaces.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WatcherCSLib;
using Xunit;
using MainWindow = WatcherCSLib.WatcherCSLib;

namespace WatcherTests
{
	/// <summary>
	/// Watcher's alerts through the real main window under Xvfb, and the launcher's update.
	/// </summary>
	public class WatcherTests
	{
		/// <summary>
		/// The GUID keeps the folder unique; xUnit makes a new instance, and so a new folder, for
		/// each test.
		/// </summary>
		string Folder = Path.Combine(Path.GetTempPath(), "watcher-test-" + Guid.NewGuid().ToString("N"));
		MainWindow Window;
		string Caption;

		public WatcherTests()
		{
			Directory.CreateDirectory(Folder);
			// The options file is shared by every window, so it is deleted to make the next window
			// load the defaults.
			File.Delete(MainWindow.OptionsLocation);
		}

		static T Field<T>(object Owner, string Name)
		{
			// GetField returns null for a wrong name, and this line then throws
			// NullReferenceException.
			return (T)Owner.GetType().GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Owner);
		}

		/// <summary>
		/// Runs the window's messages until done is true, for ten seconds at the most.
		/// </summary>
		static bool Pump(Func<bool> done)
		{
			// Runs 1000 turns of 10 ms each. DoEvents handles the watcher events that
			// SynchronizingObject sends to the window's thread.
			for (int i = 0; i < 1000 && !done(); i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			// Checks once more, so a condition met during the last turn still counts.
			return done();
		}

		/// <summary>
		/// Starts a Python server and waits until it takes connections on the port.
		/// </summary>
		static Process StartServer(string Arguments, int Port, StringBuilder Output)
		{
			ProcessStartInfo Start = new ProcessStartInfo("python3", Arguments);
			Start.UseShellExecute = false;
			Start.RedirectStandardOutput = true;
			// python3 must be on the PATH. The output is read line by line on other threads, which
			// is why the buffer is locked.
			Process Server = Process.Start(Start);
			Server.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e)
			{
				lock (Output)
				{
					Output.AppendLine(e.Data);
				}
			};
			Server.BeginOutputReadLine();
			// Waits until a TCP connection succeeds, which shows the server is listening, and
			// fails after ten seconds.
			Assert.True(Pump(delegate
			{
				try
				{
					new TcpClient("localhost", Port).Close();
					return true;
				}
				catch (SocketException)
				{
					return false;
				}
			}));
			return Server;
		}

		/// <summary>
		/// Closes the next message box that shows and keeps its caption.
		/// </summary>
		void CloseMessage()
		{
			// A Windows Forms timer ticks on the window's thread, so it fires inside the modal
			// loop of the box. It must be started before the call that shows the box.
			System.Windows.Forms.Timer Closer = new System.Windows.Forms.Timer();
			Closer.Tick += delegate
			{
				// Takes the newest open form and acts only once it is modal, which is the box.
				Form Message = Application.OpenForms[Application.OpenForms.Count - 1];
				if (Message.Modal)
				{
					Caption = Message.Text;
					Message.Close();
					// Stops after one box, so forms opened later stay open.
					Closer.Stop();
				}
			};
			Closer.Start();
		}

		void Open()
		{
			// The constructor loads the options file and starts the watchers.
			Window = new MainWindow();
			Window.Show();
		}

		void Type(string Name, string Text)
		{
			Field<TextBox>(Window, Name).Text = Text;
		}

		void Tick(string Name, bool Checked)
		{
			Field<CheckBox>(Window, Name).Checked = Checked;
		}

		void Click(string Name)
		{
			Field<Button>(Window, Name).PerformClick();
		}

		/// <summary>
		/// The pop-up of this test's watch, once it shows.
		/// </summary>
		NotificationWindow ShowingPopup()
		{
			NotificationWindow Popup = null;
			Assert.True(Pump(delegate
			{
				foreach (Form Open in Application.OpenForms)
				{
					NotificationWindow Shown = Open as NotificationWindow;
					// Takes only pop-ups of this test's folder that are in the Showing state, not
					// those still fading in or out.
					if (Shown != null && Shown.NotificationOption.Path == Folder && Shown.ClockState == NotificationWindow.ClockStates.Showing)
					{
						Popup = Shown;
					}
				}
				return Popup != null;
			}));
			return Popup;
		}

		void AssertClosed(NotificationWindow Popup)
		{
			// A pop-up counts as gone when its clock is back to None and the global count is zero.
			// Its watch's WindowsOpen must also return to zero, or later alerts would find
			// MaxWindows reached.
			Assert.True(Pump(() => Popup.ClockState == NotificationWindow.ClockStates.None && MainWindow.TotalNotificationWindows == 0));
			Assert.Equal(0u, Popup.NotificationOption.WindowsOpen);
		}

		[Fact]
		public void ChangeGivesAlertLinePopupAndVoice()
		{
			StringWriter Spoken = new StringWriter();
			// Captures the console because the SpeechLib voice writes its words to standard output
			// from another thread, hence the synchronized writer.
			Console.SetOut(TextWriter.Synchronized(Spoken));
			Open();
			Type("textPath", Folder);
			Type("textTitle", "Watcher");
			Tick("checkTranslateText", true);
			// The voice drops the XML tags, so only "Something changed" is expected.
			Type("textSpokenText", "<volume level=\"50\">Something changed</volume>");
			// One second keeps the pop-up's whole showing short.
			Field<NumericUpDown>(Window, "numericWaitTime").Value = 1;
			Click("buttonAdd");
			File.Create(Path.Combine(Folder, "a.txt")).Close();

			NotificationWindow Popup = ShowingPopup();
			Assert.True(Popup.Visible);
			Assert.EndsWith("Created a.txt", Popup.NotificationText);
			Assert.EndsWith(Folder + "  Created a.txt", (string)Field<ListBox>(Window, "listAlerts").Items[0]);
			Assert.True(Pump(() => Spoken.ToString().Contains("Something changed")));
			AssertClosed(Popup);

			// Closed while it shows, it still goes through Closing.
			File.Create(Path.Combine(Folder, "b.txt")).Close();
			Popup = ShowingPopup();
			// A pop-up closed while it shows must still set ForceToClose and end with the counts
			// back at zero.
			Popup.Close();
			Assert.True(Popup.ForceToClose);
			AssertClosed(Popup);
		}

		[Fact]
		public void OptionsSurviveSaveAndNewWindow()
		{
			Open();
			Type("textPath", Folder);
			Field<TextBox>(Window, "textWatchFiles").Lines = new string[] { "a.txt", "b.txt" };
			Field<Button>(Window, "buttonColor").BackColor = Color.Khaki;
			Click("buttonAdd");
			Field<ListBox>(Window, "listWatches").SelectedIndex = 0;
			Type("textTitle", "Changed");
			Click("buttonChange");
			// GeneralOptions_Changed saves at once, and closing saves again, so the next window
			// must see 0.8 and the unticked box.
			Field<NumericUpDown>(Window, "numericOpacity").Value = 80;
			Tick("checkViewNotifications", false);
			Window.Close();

			Open();
			Assert.Equal(0.8, Window.Opacity, 2);
			Assert.False(Field<CheckBox>(Window, "checkViewNotifications").Checked);
			Field<ListBox>(Window, "listWatches").SelectedIndex = 0;
			Assert.Equal("Changed", Field<TextBox>(Window, "textTitle").Text);
			Assert.Equal(new string[] { "a.txt", "b.txt" }, Field<TextBox>(Window, "textWatchFiles").Lines);
			// Compares ARGB values, because Color equality also compares how the colour was named.
			Assert.Equal(Color.Khaki.ToArgb(), Field<Button>(Window, "buttonColor").BackColor.ToArgb());
			Click("buttonRemove");
			Window.Close();

			Open();
			Assert.Empty(Field<ListBox>(Window, "listWatches").Items);
		}

		[Fact]
		public void UseFilesAlertsOnlyForListedNames()
		{
			Open();
			Type("textPath", Folder);
			Tick("checkDisplayPopup", false);
			Tick("checkUseFiles", true);
			Field<TextBox>(Window, "textWatchFiles").Lines = new string[] { "keep.txt" };
			Click("buttonAdd");
			// other.txt is written first; every alert line must still name keep.txt.
			File.WriteAllText(Path.Combine(Folder, "other.txt"), "x");
			File.WriteAllText(Path.Combine(Folder, "keep.txt"), "x");

			ListBox Alerts = Field<ListBox>(Window, "listAlerts");
			Assert.True(Pump(() => Alerts.Items.Count > 0));
			foreach (string Line in Alerts.Items)
			{
				Assert.Contains("keep.txt", Line);
			}
		}

		[Fact]
		public void PopupLinksStartTheirPrograms()
		{
			string TitleMarker = Folder + "-title", SubjectMarker = Folder + "-subject";
			Open();
			Type("textPath", Folder);
			Type("textTitle", "Watcher");
			Field<NumericUpDown>(Window, "numericWaitTime").Value = 1;
			Tick("checkUseProgramName", true);
			Type("textProgramToInvoke", "/bin/sh");
			Type("textargs", "-c \"echo title > " + TitleMarker + "\"");
			Type("textSubjectProgramToInvoke", "/bin/sh");
			// In sh -c, $0 is the first word after the script, here the quoted file path that the
			// subject link adds.
			Type("textSubjectargs", "-c \"echo $0 > " + SubjectMarker + "\"");
			Click("buttonAdd");
			File.Create(Path.Combine(Folder, "c.txt")).Close();

			NotificationWindow Popup = ShowingPopup();
			LinkLabel Label = Field<LinkLabel>(Popup, "linkLabel1");
			// OnLinkClicked is protected, so it is called by reflection to raise LinkClicked for
			// each link as a click would.
			MethodInfo LinkClicked = typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (LinkLabel.Link Link in Label.Links)
			{
				LinkClicked.Invoke(Label, new object[] { new LinkLabelLinkClickedEventArgs(Link) });
			}
			Assert.True(Pump(() => File.Exists(TitleMarker) && File.Exists(SubjectMarker)));
			// echo adds a newline after the path.
			Assert.True(Pump(() => File.ReadAllText(SubjectMarker) == Path.Combine(Folder, "c.txt") + "\n"));
			AssertClosed(Popup);
		}

		[Fact]
		public void ChangeSendsMailToEmailAddresses()
		{
			StringBuilder Received = new StringBuilder();
			// The DebuggingServer prints each message it gets, and -u keeps that output unbuffered
			// so the lines arrive at once.
			Process Server = StartServer("-u -m smtpd -n -c DebuggingServer localhost:8025", 8025, Received);
			try
			{
				Open();
				Type("textPath", Folder);
				Tick("checkDisplayPopup", false);
				Type("textTitle", "Mail title");
				Type("textEmailAddresses", "someone@example.org");
				Click("buttonAdd");
				File.WriteAllText(Path.Combine(Folder, "d.txt"), "d");

				Assert.True(Pump(() => Received.ToString().Contains("Created d.txt")));
				Assert.Contains("To: someone@example.org", Received.ToString());
				Assert.Contains("Subject: Mail title", Received.ToString());
			}
			finally
			{
				// Kills the server in finally, so it ends even when an assertion fails.
				Server.Kill();
			}
		}

		[Fact]
		public void EmptyFolderIsRefused()
		{
			Open();
			// Starts the closer first, because MessageBox.Show blocks until the box is closed.
			CloseMessage();
			Click("buttonAdd");
			Assert.Equal("Watcher Message", Caption);
			Assert.Empty(Field<ListBox>(Window, "listWatches").Items);
			// A refused Add saves nothing, so no options file appears.
			Assert.False(File.Exists(MainWindow.OptionsLocation));
		}

		[Fact]
		public void ProgramThatCannotStartIsTold()
		{
			Open();
			Type("textPath", Folder);
			Tick("checkDisplayPopup", false);
			Tick("checkAutomaticInvoke", true);
			Type("textProgramToInvoke", Folder + "/no-such-program");
			Click("buttonAdd");
			// Armed only after Add, which shows no box here because the folder exists.
			CloseMessage();
			File.Create(Path.Combine(Folder, "e.txt")).Close();
			// Watcher_Changed fails to start the program and shows the warning whose caption the
			// closer keeps.
			Assert.True(Pump(() => Caption == "Watcher Message"));
		}

		[Fact]
		public void UpdateDownloadsOnlyANewerVersion()
		{
			string Site = Path.Combine(Folder, "site", "Watcher"), Lib = Path.Combine(Folder, "WatcherCSLib.dll"), SSLib = Path.Combine(Folder, "WatcherSSLib.dll");
			Directory.CreateDirectory(Site);
			File.WriteAllText(Path.Combine(Site, "WatcherCSLib.dll"), "new library");
			File.WriteAllText(Path.Combine(Site, "WatcherSSLib.dll"), "new placeholder");
			File.Copy(typeof(MainWindow).Assembly.Location, Lib);
			File.WriteAllText(SSLib, "old placeholder");
			Type Launcher = typeof(WatcherCS.WatcherCS);
			// Points the launcher's private static paths at the temporary copies.
			Launcher.GetField("DLLLocation", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Lib);
			Launcher.GetField("SSDLLLocation", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, SSLib);
			MethodInfo GetUpdate = Launcher.GetMethod("GetUpdate", BindingFlags.NonPublic | BindingFlags.Static);

			// The script's path is taken relative to the test's output folder, four levels up.
			string Script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/update-site/serve.py");
			Process Server = StartServer("\"" + Script + "\" 8026 \"" + Path.Combine(Folder, "site") + "\"", 8026, new StringBuilder());
			try
			{
				// Sends every WebRequest through the local server as a proxy, so the launcher's
				// requests reach it.
				WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:8026");
				// Not while the site's certificate is untrusted, nor for the same version.
				File.WriteAllText(Path.Combine(Site, "Watcher.ver"), "1.0.0.1");
				GetUpdate.Invoke(null, null);
				// From here on every certificate is accepted, for the whole process.
				ServicePointManager.ServerCertificateValidationCallback = delegate { return true; };
				// Adds a trailing newline; the same version must still count as the same.
				File.WriteAllText(Path.Combine(Site, "Watcher.ver"), "1.0.0.0\n");
				GetUpdate.Invoke(null, null);
				// After both earlier calls, nothing may have been replaced.
				Assert.Equal("old placeholder", File.ReadAllText(SSLib));

				File.WriteAllText(Path.Combine(Site, "Watcher.ver"), "1.0.0.1");
				GetUpdate.Invoke(null, null);
				// A newer version replaces both the library and the second file.
				Assert.Equal("new library", File.ReadAllText(Lib));
				Assert.Equal("new placeholder", File.ReadAllText(SSLib));
			}
			finally
			{
				Server.Kill();
			}
		}
	}
}
