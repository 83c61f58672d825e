/*
 * Speaks a notification's text through a speech voice and reads it as XML markup. Translate polls
 * every millisecond until the parent window reaches Showing, which is after its fade in, then
 * speaks; any failure to speak is shown in a warning box.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using SpeechLib;

namespace WatcherCSLib
{
	/// <summary>
	/// Speaks notification text through the speech engine.
	/// </summary>
	public class Voice
	{
		public SpVoiceClass
			VoiceTranslator;
		public string
			Text = "";
		public SpeechVoiceSpeakFlags
			Flags;
		public NotificationWindow
			ParentNotificationWindow;


		public Voice ( string TextToTranslate, NotificationWindow parent)
		{
			// If creating the voice fails, the error is dropped and VoiceTranslator stays null, so
			// Speak then fails into Translate's catch.
			try
			{
				VoiceTranslator = new SpVoiceClass();
				Flags = SpeechVoiceSpeakFlags.SVSFIsXML;
				Text = TextToTranslate;
				ParentNotificationWindow = parent;
			}
			catch ( Exception )
			{
			}
		}

		public void Translate ( )
		{
			// With a null parent there is no wait.
			while ( ParentNotificationWindow != null &&
				ParentNotificationWindow.ClockState != NotificationWindow.ClockStates.Showing )
			{
				Thread.Sleep ( 1 );
			}

			try
			{
				VoiceTranslator.Speak ( Text, Flags );
			}
			catch ( Exception )
			{
				MessageBox.Show ( Text + "\n\nContains invalid flags.", "Watcher Message", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		}
	}
}
