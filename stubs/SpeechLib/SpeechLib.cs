// Plain stand-in for SAPI's COM interop (Interop.SpeechLib), which no registry serves and Mono
// cannot run: it speaks nothing, it writes the words it would speak to standard output.
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace SpeechLib
{
	/// <summary>
	/// How Speak reads its text.
	/// </summary>
	public enum SpeechVoiceSpeakFlags
	{
		SVSFIsXML = 8
	}

	/// <summary>
	/// The voice: writes the words of each Speak call to standard output.
	/// </summary>
	public class SpVoiceClass
	{
		public int Speak(string Text, SpeechVoiceSpeakFlags Flags)
		{
			string words = Text;
			if ((Flags & SpeechVoiceSpeakFlags.SVSFIsXML) != 0)
			{
				// The text is an XML fragment: its tags steer the voice, its text is spoken.
				// Invalid XML throws XmlException.
				StringBuilder spoken = new StringBuilder();
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.ConformanceLevel = ConformanceLevel.Fragment;
				XmlReader reader = XmlReader.Create(new StringReader(Text), settings);
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA)
					{
						spoken.Append(reader.Value).Append(' ');
					}
				}
				words = spoken.ToString().Trim();
			}
			Console.Out.WriteLine(words);
			Console.Out.Flush();
			return 1;
		}
	}
}
