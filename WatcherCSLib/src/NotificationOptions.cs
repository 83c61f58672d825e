/*
 * Serializable settings for one watch: what to watch and filter, how and where its pop-up appears,
 * and which sound, speech, program or mail it triggers.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WatcherCSLib
{
	/// <summary>
	/// Summary description for NotificationOptions.
	/// </summary>
	[ Serializable ]
	public class NotificationOptions
	{

		/// <summary>
		/// Counts this watch's open pop-ups; NotificationWindow raises and lowers it, and it is
		/// excluded from serialization.
		/// </summary>
		[NonSerialized]
		public uint
			WindowsOpen;
		public bool
			Disable,
			UseProgramName,
			AutomaticInvoke,
			WatchSubDirs,
			UseFiles,
			PlaySound,
			TranslateText,
			DisplayPopup;
		/// <summary>
		/// Seconds; NotificationWindow multiplies this by 1000 to get its display interval.
		/// </summary>
		public int
			WaitTime;
		public uint
			MaxWindows;
		/// <summary>
		/// A percentage; NotificationWindow divides it by 100 to get form opacity.
		/// </summary>
		public ushort
			NotificationOpacity;
		public string
			Text,
			SpokenText,
			Title,
			ProgramToInvoke,
			SubjectProgramToInvoke,
			args,
			Subjectargs,
			Path,
			Filter,
			SoundFile,
			EmailAddresses;
		public Color
			NotificationColor;
		/// <summary>
		/// At (0,0) NotificationWindow uses the screen's bottom-right corner, and each closing
		/// window writes its last position back here.
		/// </summary>
		public Point
			NotificationLocation;
		public ArrayList
			WatchFiles;
		public NotifyFilters
			Attributes,
			CreationTime,
			DirectoryName,
			FileName,
			LastAccess,
			LastWrite,
			Security,
			Size;
	}
}
