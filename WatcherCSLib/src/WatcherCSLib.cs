/*
 * Keeps a list of folder watches, saves them with the general options to a binary file beside the
 * assembly, and runs one FileSystemWatcher for each enabled watch. The constructor loads the file,
 * shows a new watch's defaults and starts the watchers. The edit buttons copy the controls into a
 * NotificationOptions through ReadOptions, then OptionsChanged saves everything and rebuilds every
 * watcher. Each file event finds its watch through the Watchers table and adds a line to the alert
 * list. Then, as the watch's options say, it shows a pop-up, plays a sound, speaks text on another
 * thread, starts a program and sends mail. NotificationOptionsList and the listWatches items are
 * kept at the same indexes, and the selection handlers rely on that.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Media;
using System.Net.Mail;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;

namespace WatcherCSLib
{
	/// <summary>
	/// Main window: edits the watches, watches their folders and alerts the user of each change.
	/// </summary>
	public class WatcherCSLib : Form
	{
		/// <summary>
		/// Pop-ups showing now, counted by NotificationWindow.
		/// </summary>
		public static int
			TotalNotificationWindows = 0;
		/// <summary>
		/// The options file, beside WatcherCSLib.dll.
		/// </summary>
		public static string
			OptionsLocation = Path.Combine(Path.GetDirectoryName(typeof(WatcherCSLib).Assembly.Location), "WatcherCSLib.opt");
		/// <summary>
		/// Holds the view-notifications switch and the main window's opacity in percent, and is
		/// saved in the same file as the watches.
		/// </summary>
		public GeneralOptions
			GeneralOption = new GeneralOptions();
		/// <summary>
		/// Holds one NotificationOptions per watch; item i here is always the watch shown as item i
		/// of listWatches.
		/// </summary>
		public ArrayList
			NotificationOptionsList = new ArrayList();
		/// <summary>
		/// Each running FileSystemWatcher with the NotificationOptions of its watch.
		/// </summary>
		protected Hashtable
			Watchers = new Hashtable();

		private ListBox listWatches;
		private Button buttonNew;
		private Button buttonAdd;
		private Button buttonChange;
		private Button buttonRemove;
		private CheckBox checkViewNotifications;
		private Label labelOpacity;
		private NumericUpDown numericOpacity;
		private Label labelPath;
		private TextBox textPath;
		private Label labelFilter;
		private TextBox textFilter;
		private CheckBox checkWatchSubDirs;
		private CheckBox checkDisable;
		/// <summary>
		/// Holds eight items, Attributes to Size, and ShowOptions and ReadOptions address them by
		/// index 0 to 7 in that order.
		/// </summary>
		private CheckedListBox checkedFilters;
		private CheckBox checkUseFiles;
		private TextBox textWatchFiles;
		private CheckBox checkDisplayPopup;
		private Button buttonColor;
		private Label labelTitle;
		private TextBox textTitle;
		private Label labelText;
		private TextBox textText;
		private Label labelWaitTime;
		private NumericUpDown numericWaitTime;
		private Label labelMaxWindows;
		private NumericUpDown numericMaxWindows;
		private Label labelNotificationOpacity;
		private NumericUpDown numericNotificationOpacity;
		private CheckBox checkPlaySound;
		private TextBox textSoundFile;
		private CheckBox checkTranslateText;
		private TextBox textSpokenText;
		private CheckBox checkAutomaticInvoke;
		private CheckBox checkUseProgramName;
		private Label labelProgramToInvoke;
		private TextBox textProgramToInvoke;
		private TextBox textargs;
		private Label labelSubjectProgramToInvoke;
		private TextBox textSubjectProgramToInvoke;
		private TextBox textSubjectargs;
		private Label labelEmailAddresses;
		private TextBox textEmailAddresses;
		private ListBox listAlerts;
		private ColorDialog colorDialog1;

		/// <summary>
		/// InitializeComponent must run first, because LoadOptions and ShowOptions write into the
		/// controls it creates.
		/// </summary>
		public WatcherCSLib()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			LoadOptions();
			// The editing controls start on a blank new watch, not on any loaded one, so Change
			// and Remove need a selection first.
			ShowOptions(NewOptions());
			StartWatching();
			// Wired after loading, so that showing the loaded values saves nothing.
			this.checkViewNotifications.CheckedChanged += new EventHandler(this.GeneralOptions_Changed);
			this.numericOpacity.ValueChanged += new EventHandler(this.GeneralOptions_Changed);
		}

		/// <summary>
		/// Reads the options file; without one the defaults stand, with no watches.
		/// </summary>
		private void LoadOptions()
		{
			// Reads two objects in the order SaveOptions wrote them, GeneralOptions first and then
			// the ArrayList, so the two methods must change together.
			if (File.Exists(OptionsLocation))
			{
				FileStream OptionsFile = File.OpenRead(OptionsLocation);
				BinaryFormatter Formatter = new BinaryFormatter();
				GeneralOption = (GeneralOptions)Formatter.Deserialize(OptionsFile);
				NotificationOptionsList = (ArrayList)Formatter.Deserialize(OptionsFile);
				OptionsFile.Close();
			}
			checkViewNotifications.Checked = GeneralOption.ViewNotifications;
			numericOpacity.Value = GeneralOption.Opacity;
			// Turns the percent into the form's 0 to 1 scale, so 80 becomes 0.8.
			Opacity = (double)GeneralOption.Opacity / 100;
			// Adds the paths in list order, which sets up the index match between the list and
			// listWatches.
			foreach (NotificationOptions Option in NotificationOptionsList)
			{
				listWatches.Items.Add(Option.Path);
			}
		}

		/// <summary>
		/// Writes the general options and the watches to the options file.
		/// </summary>
		private void SaveOptions()
		{
			// File.Create truncates the file, so every save rewrites both objects in full.
			FileStream OptionsFile = File.Create(OptionsLocation);
			BinaryFormatter Formatter = new BinaryFormatter();
			Formatter.Serialize(OptionsFile, GeneralOption);
			Formatter.Serialize(OptionsFile, NotificationOptionsList);
			OptionsFile.Close();
		}

		/// <summary>
		/// The plain defaults of a new watch.
		/// </summary>
		private NotificationOptions NewOptions()
		{
			// Turns on the FileName, DirectoryName and LastWrite filters only, so by default a
			// watch reports names and writes. Every other filter stays zero.
			NotificationOptions Option = new NotificationOptions();
			Option.Filter = "*.*";
			Option.FileName = NotifyFilters.FileName;
			Option.DirectoryName = NotifyFilters.DirectoryName;
			Option.LastWrite = NotifyFilters.LastWrite;
			Option.DisplayPopup = true;
			// A WaitTime of 5 and a MaxWindows of 1 fall within the limits InitializeComponent
			// gives their NumericUpDowns, which throw on values outside them.
			Option.WaitTime = 5;
			Option.MaxWindows = 1;
			Option.NotificationOpacity = 100;
			Option.NotificationColor = Color.LightSteelBlue;
			Option.WatchFiles = new ArrayList();
			return Option;
		}

		/// <summary>
		/// Puts a watch's options into the controls.
		/// </summary>
		private void ShowOptions(NotificationOptions Option)
		{
			textPath.Text = Option.Path;
			textFilter.Text = Option.Filter;
			checkWatchSubDirs.Checked = Option.WatchSubDirs;
			checkDisable.Checked = Option.Disable;
			// Ticks a box when its flag field is not zero; ReadOptions stores either the flag's
			// NotifyFilters value or zero.
			checkedFilters.SetItemChecked(0, Option.Attributes != 0);
			checkedFilters.SetItemChecked(1, Option.CreationTime != 0);
			checkedFilters.SetItemChecked(2, Option.DirectoryName != 0);
			checkedFilters.SetItemChecked(3, Option.FileName != 0);
			checkedFilters.SetItemChecked(4, Option.LastAccess != 0);
			checkedFilters.SetItemChecked(5, Option.LastWrite != 0);
			checkedFilters.SetItemChecked(6, Option.Security != 0);
			checkedFilters.SetItemChecked(7, Option.Size != 0);
			checkUseFiles.Checked = Option.UseFiles;
			// WatchFiles must hold only strings, or ToArray throws InvalidCastException.
			textWatchFiles.Lines = (string[])Option.WatchFiles.ToArray(typeof(string));
			checkDisplayPopup.Checked = Option.DisplayPopup;
			textTitle.Text = Option.Title;
			textText.Text = Option.Text;
			numericWaitTime.Value = Option.WaitTime;
			numericMaxWindows.Value = Option.MaxWindows;
			numericNotificationOpacity.Value = Option.NotificationOpacity;
			buttonColor.BackColor = Option.NotificationColor;
			checkPlaySound.Checked = Option.PlaySound;
			textSoundFile.Text = Option.SoundFile;
			checkTranslateText.Checked = Option.TranslateText;
			textSpokenText.Text = Option.SpokenText;
			checkAutomaticInvoke.Checked = Option.AutomaticInvoke;
			checkUseProgramName.Checked = Option.UseProgramName;
			textProgramToInvoke.Text = Option.ProgramToInvoke;
			textargs.Text = Option.args;
			textSubjectProgramToInvoke.Text = Option.SubjectProgramToInvoke;
			textSubjectargs.Text = Option.Subjectargs;
			textEmailAddresses.Text = Option.EmailAddresses;
		}

		/// <summary>
		/// Reads the controls into a watch's options; a folder that is empty or doesn't exist is refused.
		/// </summary>
		/// <returns>false when the folder was refused and nothing was read.</returns>
		private bool ReadOptions(NotificationOptions Option)
		{
			// Directory.Exists is false for an empty path, so a blank folder is refused too. The
			// check runs before any field is written, so a refused read leaves Option as it was.
			if (!Directory.Exists(textPath.Text))
			{
				MessageBox.Show("Please choose a folder that exists.", "Watcher Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			Option.Path = textPath.Text;
			Option.Filter = textFilter.Text;
			Option.WatchSubDirs = checkWatchSubDirs.Checked;
			Option.Disable = checkDisable.Checked;
			// Each flag gets its own field, and StartWatching ORs them together again.
			Option.Attributes = checkedFilters.GetItemChecked(0) ? NotifyFilters.Attributes : 0;
			Option.CreationTime = checkedFilters.GetItemChecked(1) ? NotifyFilters.CreationTime : 0;
			Option.DirectoryName = checkedFilters.GetItemChecked(2) ? NotifyFilters.DirectoryName : 0;
			Option.FileName = checkedFilters.GetItemChecked(3) ? NotifyFilters.FileName : 0;
			Option.LastAccess = checkedFilters.GetItemChecked(4) ? NotifyFilters.LastAccess : 0;
			Option.LastWrite = checkedFilters.GetItemChecked(5) ? NotifyFilters.LastWrite : 0;
			Option.Security = checkedFilters.GetItemChecked(6) ? NotifyFilters.Security : 0;
			Option.Size = checkedFilters.GetItemChecked(7) ? NotifyFilters.Size : 0;
			Option.UseFiles = checkUseFiles.Checked;
			// Takes one name per line; a blank line becomes an empty entry.
			Option.WatchFiles = new ArrayList(textWatchFiles.Lines);
			Option.DisplayPopup = checkDisplayPopup.Checked;
			Option.Title = textTitle.Text;
			Option.Text = textText.Text;
			Option.WaitTime = (int)numericWaitTime.Value;
			Option.MaxWindows = (uint)numericMaxWindows.Value;
			Option.NotificationOpacity = (ushort)numericNotificationOpacity.Value;
			Option.NotificationColor = buttonColor.BackColor;
			Option.PlaySound = checkPlaySound.Checked;
			Option.SoundFile = textSoundFile.Text;
			Option.TranslateText = checkTranslateText.Checked;
			Option.SpokenText = textSpokenText.Text;
			Option.AutomaticInvoke = checkAutomaticInvoke.Checked;
			Option.UseProgramName = checkUseProgramName.Checked;
			Option.ProgramToInvoke = textProgramToInvoke.Text;
			Option.args = textargs.Text;
			Option.SubjectProgramToInvoke = textSubjectProgramToInvoke.Text;
			Option.Subjectargs = textSubjectargs.Text;
			Option.EmailAddresses = textEmailAddresses.Text;
			return true;
		}

		/// <summary>
		/// Saves the options and makes the watchers again.
		/// </summary>
		private void OptionsChanged()
		{
			// Saves before rebuilding, and StartWatching replaces every watcher, not only the
			// edited one.
			SaveOptions();
			StartWatching();
		}

		/// <summary>
		/// Makes one FileSystemWatcher for each watch that is not disabled.
		/// </summary>
		private void StartWatching()
		{
			// Disposes the old watchers first, so a removed or changed watch stops reporting
			// before the table is cleared.
			foreach (FileSystemWatcher Watcher in Watchers.Keys)
			{
				Watcher.Dispose();
			}
			Watchers.Clear();
			foreach (NotificationOptions Option in NotificationOptionsList)
			{
				// A disabled watch, or one whose folder no longer exists, gets no watcher but
				// stays in the list and in the saved file.
				if (!Option.Disable && Directory.Exists(Option.Path))
				{
					FileSystemWatcher Watcher = new FileSystemWatcher(Option.Path, Option.Filter);
					Watcher.IncludeSubdirectories = Option.WatchSubDirs;
					// With the defaults this gives FileName | DirectoryName | LastWrite.
					Watcher.NotifyFilter = Option.Attributes | Option.CreationTime | Option.DirectoryName | Option.FileName |
						Option.LastAccess | Option.LastWrite | Option.Security | Option.Size;
					// Events come on the window's thread, where the pop-ups must be made.
					Watcher.SynchronizingObject = this;
					Watcher.Changed += new FileSystemEventHandler(Watcher_Changed);
					Watcher.Created += new FileSystemEventHandler(Watcher_Changed);
					Watcher.Deleted += new FileSystemEventHandler(Watcher_Changed);
					Watcher.Renamed += new RenamedEventHandler(Watcher_Changed);
					Watcher.EnableRaisingEvents = true;
					// The key is the watcher itself, because Watcher_Changed finds the options
					// through the event's sender.
					Watchers.Add(Watcher, Option);
				}
			}
		}

		/// <summary>
		/// Alerts the user of a change in a watched folder as the watch's options say.
		/// </summary>
		private void Watcher_Changed(object sender, FileSystemEventArgs e)
		{
			// sender is one of the watchers that StartWatching put into Watchers.
			NotificationOptions Option = (NotificationOptions)Watchers[sender];
			string OldName = e.Name;
			string Names = e.Name;
			// For a rename, OldName holds the old name and Names reads like "a.txt to b.txt"; for
			// other changes both hold e.Name.
			if (e is RenamedEventArgs)
			{
				OldName = ((RenamedEventArgs)e).OldName;
				Names = OldName + " to " + e.Name;
			}
			// With UseFiles set, the change counts only when the new or the old name equals a
			// listed line exactly, with case. e.Name is relative to the watched folder, so a file
			// in a subfolder must be listed with that subfolder.
			if (Option.UseFiles && !Option.WatchFiles.Contains(e.Name) && !Option.WatchFiles.Contains(OldName))
			{
				return;
			}

			Alert NewAlert = new Alert(Option.Path, OldName, e.Name, DateTime.Now, e.ChangeType);
			// Builds text like "Created a.txt"; with a Text of "Watch" the notification reads
			// "Watch Created a.txt".
			string Change = e.ChangeType + " " + Names;
			string NotificationText = Option.Text + " " + Change;
			// The alert line reads "<time>  <folder>  Created a.txt", with two spaces between the
			// parts.
			listAlerts.Items.Add(NewAlert.DateTimeOfAlert + "  " + Option.Path + "  " + Change);

			NotificationWindow Notification = null;
			// A pop-up needs the watch's own switch, the general switch, and fewer counted open
			// windows than MaxWindows. Otherwise Notification stays null, and Voice gets null.
			if (Option.DisplayPopup && GeneralOption.ViewNotifications && Option.WindowsOpen < Option.MaxWindows)
			{
				Notification = new NotificationWindow();
				Notification.AlertObject = NewAlert;
				Notification.NotificationOption = Option;
				Notification.NotificationText = NotificationText;
				// Notification_TitleClicked receives the clicks on this pop-up's links.
				Notification.TitleClicked = new LinkLabelLinkClickedEventHandler(Notification_TitleClicked);
				Notification.Notify();
			}
			if (Option.PlaySound)
			{
				// Play returns while the sound goes on, so the remaining steps are not held up.
				new SoundPlayer(Option.SoundFile).Play();
			}
			if (Option.TranslateText)
			{
				// Translate waits until the pop-up has faded in, so it runs on a thread of its own.
				new Thread(new ThreadStart(new Voice(Option.SpokenText, Notification).Translate)).Start();
			}
			if (Option.AutomaticInvoke)
			{
				StartProgram(Option.ProgramToInvoke, Option.args);
			}
			// Address text that is only blanks sends no mail.
			if (Option.EmailAddresses.Trim() != "")
			{
				// The mail server and the sender come from the program's settings (mailSettings).
				MailMessage Mail = new MailMessage();
				// The address text may name several receivers separated by commas.
				Mail.To.Add(Option.EmailAddresses);
				Mail.Subject = Option.Title;
				Mail.Body = NotificationText;
				// Send blocks the window's thread until the server has taken the message.
				new SmtpClient().Send(Mail);
			}
			// Set only after every step has run, so an exception in an earlier step leaves it
			// false.
			NewAlert.AlertIssued = true;
		}

		/// <summary>
		/// A click on a pop-up's links: "Title" starts the watch's program, "Subject" its subject
		/// program with the alert's file.
		/// </summary>
		private void Notification_TitleClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The label's Tag is read as the Alert, and its form as the NotificationWindow that
			// carries the watch's options.
			Alert ClickedAlert = (Alert)((LinkLabel)sender).Tag;
			NotificationOptions Option = ((NotificationWindow)((LinkLabel)sender).FindForm()).NotificationOption;
			// Any LinkData other than "Title" is handled as the subject link.
			if ((string)e.Link.LinkData == "Title")
			{
				if (Option.UseProgramName)
				{
					StartProgram(Option.ProgramToInvoke, Option.args);
				}
			}
			else
			{
				// Quotes the full path so that spaces survive. For example, args of -c "echo $0 >
				// m" and the file /tmp/f/c.txt give -c "echo $0 > m" "/tmp/f/c.txt".
				StartProgram(Option.SubjectProgramToInvoke, Option.Subjectargs + " \"" + Path.Combine(ClickedAlert.Path, ClickedAlert.EndingFileName) + "\"");
			}
		}

		/// <summary>
		/// Starts a program, telling the user when it can't be started.
		/// </summary>
		private void StartProgram(string Program, string Arguments)
		{
			try
			{
				Process.Start(Program, Arguments);
			}
			catch (Exception ex)
			{
				// Any start failure, such as a missing program, becomes a warning box and is not
				// rethrown.
				MessageBox.Show("Could not start " + Program + "\n" + ex.Message, "Watcher Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void listWatches_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedIndex is -1 after ClearSelected, and that case is skipped.
			if (listWatches.SelectedIndex >= 0)
			{
				ShowOptions((NotificationOptions)NotificationOptionsList[listWatches.SelectedIndex]);
			}
		}

		private void buttonNew_Click(object sender, EventArgs e)
		{
			// Clearing the selection makes Change and Remove do nothing until a watch is picked
			// again.
			listWatches.ClearSelected();
			ShowOptions(NewOptions());
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			// Starts from a new object, so fields the controls don't set, such as WindowsOpen,
			// begin at their defaults.
			NotificationOptions Option = NewOptions();
			if (ReadOptions(Option))
			{
				NotificationOptionsList.Add(Option);
				listWatches.Items.Add(Option.Path);
				OptionsChanged();
			}
		}

		private void buttonChange_Click(object sender, EventArgs e)
		{
			// ReadOptions edits the stored watch in place; a refused folder changes nothing and
			// saves nothing.
			if (listWatches.SelectedIndex >= 0 && ReadOptions((NotificationOptions)NotificationOptionsList[listWatches.SelectedIndex]))
			{
				listWatches.Items[listWatches.SelectedIndex] = textPath.Text;
				OptionsChanged();
			}
		}

		private void buttonRemove_Click(object sender, EventArgs e)
		{
			if (listWatches.SelectedIndex >= 0)
			{
				// Removes from the list first, while SelectedIndex still names the item; removing
				// the listWatches item changes the selection.
				NotificationOptionsList.RemoveAt(listWatches.SelectedIndex);
				listWatches.Items.RemoveAt(listWatches.SelectedIndex);
				OptionsChanged();
			}
		}

		private void buttonColor_Click(object sender, EventArgs e)
		{
			// The dialog opens on the current colour, and Cancel keeps it. The colour reaches a
			// watch only on Add or Change.
			colorDialog1.Color = buttonColor.BackColor;
			if (colorDialog1.ShowDialog() == DialogResult.OK)
			{
				buttonColor.BackColor = colorDialog1.Color;
			}
		}

		/// <summary>
		/// Saves at once, without rebuilding the watchers, because ViewNotifications is read at
		/// every event.
		/// </summary>
		private void GeneralOptions_Changed(object sender, EventArgs e)
		{
			GeneralOption.ViewNotifications = checkViewNotifications.Checked;
			GeneralOption.Opacity = numericOpacity.Value;
			Opacity = (double)GeneralOption.Opacity / 100;
			SaveOptions();
		}

		/// <summary>
		/// Saves the general options a last time; the watches are already saved at each edit.
		/// </summary>
		private void WatcherCSLib_Closed(object sender, EventArgs e)
		{
			SaveOptions();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listWatches = new ListBox();
			this.buttonNew = new Button();
			this.buttonAdd = new Button();
			this.buttonChange = new Button();
			this.buttonRemove = new Button();
			this.checkViewNotifications = new CheckBox();
			this.labelOpacity = new Label();
			this.numericOpacity = new NumericUpDown();
			this.labelPath = new Label();
			this.textPath = new TextBox();
			this.labelFilter = new Label();
			this.textFilter = new TextBox();
			this.checkWatchSubDirs = new CheckBox();
			this.checkDisable = new CheckBox();
			this.checkedFilters = new CheckedListBox();
			this.checkUseFiles = new CheckBox();
			this.textWatchFiles = new TextBox();
			this.checkDisplayPopup = new CheckBox();
			this.buttonColor = new Button();
			this.labelTitle = new Label();
			this.textTitle = new TextBox();
			this.labelText = new Label();
			this.textText = new TextBox();
			this.labelWaitTime = new Label();
			this.numericWaitTime = new NumericUpDown();
			this.labelMaxWindows = new Label();
			this.numericMaxWindows = new NumericUpDown();
			this.labelNotificationOpacity = new Label();
			this.numericNotificationOpacity = new NumericUpDown();
			this.checkPlaySound = new CheckBox();
			this.textSoundFile = new TextBox();
			this.checkTranslateText = new CheckBox();
			this.textSpokenText = new TextBox();
			this.checkAutomaticInvoke = new CheckBox();
			this.checkUseProgramName = new CheckBox();
			this.labelProgramToInvoke = new Label();
			this.textProgramToInvoke = new TextBox();
			this.textargs = new TextBox();
			this.labelSubjectProgramToInvoke = new Label();
			this.textSubjectProgramToInvoke = new TextBox();
			this.textSubjectargs = new TextBox();
			this.labelEmailAddresses = new Label();
			this.textEmailAddresses = new TextBox();
			this.listAlerts = new ListBox();
			this.colorDialog1 = new ColorDialog();
			this.SuspendLayout();
			this.listWatches.Location = new Point(8, 8);
			this.listWatches.Size = new Size(200, 160);
			this.buttonNew.Location = new Point(8, 172);
			this.buttonNew.Text = "New";
			this.buttonNew.Click += new EventHandler(this.buttonNew_Click);
			this.buttonAdd.Location = new Point(86, 172);
			this.buttonAdd.Text = "Add";
			this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
			this.buttonChange.Location = new Point(8, 198);
			this.buttonChange.Text = "Change";
			this.buttonChange.Click += new EventHandler(this.buttonChange_Click);
			this.buttonRemove.Location = new Point(86, 198);
			this.buttonRemove.Text = "Remove";
			this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
			this.checkViewNotifications.Location = new Point(8, 228);
			this.checkViewNotifications.Size = new Size(200, 24);
			this.checkViewNotifications.Text = "View notifications";
			this.labelOpacity.Location = new Point(8, 258);
			this.labelOpacity.Size = new Size(70, 20);
			this.labelOpacity.Text = "Opacity %";
			this.numericOpacity.Location = new Point(80, 256);
			this.numericOpacity.Size = new Size(50, 20);
			this.labelPath.Location = new Point(220, 10);
			this.labelPath.Text = "Folder";
			this.textPath.Location = new Point(320, 8);
			this.textPath.Size = new Size(310, 20);
			this.labelFilter.Location = new Point(220, 34);
			this.labelFilter.Text = "Filter";
			this.textFilter.Location = new Point(320, 32);
			this.checkWatchSubDirs.Location = new Point(430, 30);
			this.checkWatchSubDirs.Text = "Subfolders";
			this.checkDisable.Location = new Point(540, 30);
			this.checkDisable.Text = "Disable";
			this.checkedFilters.Location = new Point(220, 58);
			this.checkedFilters.Size = new Size(150, 124);
			this.checkUseFiles.Location = new Point(380, 56);
			this.checkUseFiles.Size = new Size(250, 24);
			this.checkUseFiles.Text = "Only these files, one a line:";
			this.textWatchFiles.Location = new Point(380, 82);
			this.textWatchFiles.Size = new Size(250, 100);
			this.textWatchFiles.Multiline = true;
			this.checkDisplayPopup.Location = new Point(220, 186);
			this.checkDisplayPopup.Text = "Pop-up";
			this.buttonColor.Location = new Point(320, 186);
			this.buttonColor.Text = "Colour";
			this.buttonColor.Click += new EventHandler(this.buttonColor_Click);
			this.labelTitle.Location = new Point(220, 216);
			this.labelTitle.Text = "Title";
			this.textTitle.Location = new Point(320, 214);
			this.textTitle.Size = new Size(310, 20);
			this.labelText.Location = new Point(220, 240);
			this.labelText.Text = "Text";
			this.textText.Location = new Point(320, 238);
			this.textText.Size = new Size(310, 20);
			this.labelWaitTime.Location = new Point(220, 266);
			this.labelWaitTime.Size = new Size(60, 20);
			this.labelWaitTime.Text = "Seconds";
			this.numericWaitTime.Location = new Point(280, 262);
			this.numericWaitTime.Size = new Size(50, 20);
			this.numericWaitTime.Minimum = 1;
			this.numericWaitTime.Maximum = 3600;
			this.labelMaxWindows.Location = new Point(350, 266);
			this.labelMaxWindows.Size = new Size(60, 20);
			this.labelMaxWindows.Text = "Windows";
			this.numericMaxWindows.Location = new Point(410, 262);
			this.numericMaxWindows.Size = new Size(50, 20);
			this.numericMaxWindows.Minimum = 1;
			this.labelNotificationOpacity.Location = new Point(480, 266);
			this.labelNotificationOpacity.Size = new Size(70, 20);
			this.labelNotificationOpacity.Text = "Opacity %";
			this.numericNotificationOpacity.Location = new Point(550, 262);
			this.numericNotificationOpacity.Size = new Size(50, 20);
			this.checkPlaySound.Location = new Point(220, 286);
			this.checkPlaySound.Text = "Sound file";
			this.textSoundFile.Location = new Point(320, 288);
			this.textSoundFile.Size = new Size(310, 20);
			this.checkTranslateText.Location = new Point(220, 310);
			this.checkTranslateText.Text = "Spoken text";
			this.textSpokenText.Location = new Point(320, 312);
			this.textSpokenText.Size = new Size(310, 20);
			this.checkAutomaticInvoke.Location = new Point(220, 336);
			this.checkAutomaticInvoke.Size = new Size(200, 24);
			this.checkAutomaticInvoke.Text = "Start the program at once";
			this.checkUseProgramName.Location = new Point(430, 336);
			this.checkUseProgramName.Size = new Size(200, 24);
			this.checkUseProgramName.Text = "Title link starts it";
			this.labelProgramToInvoke.Location = new Point(220, 366);
			this.labelProgramToInvoke.Text = "Program, args";
			this.textProgramToInvoke.Location = new Point(320, 362);
			this.textProgramToInvoke.Size = new Size(180, 20);
			this.textargs.Location = new Point(505, 362);
			this.textargs.Size = new Size(125, 20);
			this.labelSubjectProgramToInvoke.Location = new Point(220, 390);
			this.labelSubjectProgramToInvoke.Text = "Text link, args";
			this.textSubjectProgramToInvoke.Location = new Point(320, 386);
			this.textSubjectProgramToInvoke.Size = new Size(180, 20);
			this.textSubjectargs.Location = new Point(505, 386);
			this.textSubjectargs.Size = new Size(125, 20);
			this.labelEmailAddresses.Location = new Point(220, 414);
			this.labelEmailAddresses.Text = "Mail to";
			this.textEmailAddresses.Location = new Point(320, 410);
			this.textEmailAddresses.Size = new Size(310, 20);
			this.listAlerts.Location = new Point(8, 440);
			this.listAlerts.Size = new Size(622, 108);
			this.listWatches.SelectedIndexChanged += new EventHandler(this.listWatches_SelectedIndexChanged);
			this.checkedFilters.Items.AddRange(new object[] {
				"Attributes", "CreationTime", "DirectoryName", "FileName", "LastAccess", "LastWrite", "Security", "Size"});
			// 
			// WatcherCSLib
			// 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(640, 556);
			this.Controls.AddRange(new Control[] {
				this.listWatches,
				this.buttonNew,
				this.buttonAdd,
				this.buttonChange,
				this.buttonRemove,
				this.checkViewNotifications,
				this.labelOpacity,
				this.numericOpacity,
				this.labelPath,
				this.textPath,
				this.labelFilter,
				this.textFilter,
				this.checkWatchSubDirs,
				this.checkDisable,
				this.checkedFilters,
				this.checkUseFiles,
				this.textWatchFiles,
				this.checkDisplayPopup,
				this.buttonColor,
				this.labelTitle,
				this.textTitle,
				this.labelText,
				this.textText,
				this.labelWaitTime,
				this.numericWaitTime,
				this.labelMaxWindows,
				this.numericMaxWindows,
				this.labelNotificationOpacity,
				this.numericNotificationOpacity,
				this.checkPlaySound,
				this.textSoundFile,
				this.checkTranslateText,
				this.textSpokenText,
				this.checkAutomaticInvoke,
				this.checkUseProgramName,
				this.labelProgramToInvoke,
				this.textProgramToInvoke,
				this.textargs,
				this.labelSubjectProgramToInvoke,
				this.textSubjectProgramToInvoke,
				this.textSubjectargs,
				this.labelEmailAddresses,
				this.textEmailAddresses,
				this.listAlerts
			});
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "WatcherCSLib";
			this.Text = "Watcher";
			this.Closed += new EventHandler(this.WatcherCSLib_Closed);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
