/*
 * Serializable program-wide settings with their defaults: notifications shown, opacity 100 and
 * empty registration strings.
 */
using System;
using System.Windows.Forms;

namespace WatcherCSLib
{
	// General Options 
	[ Serializable ]
	public class GeneralOptions
	{
		public bool
			ViewNotifications = true;

		public decimal
			Opacity = 100;

		public string
			RegistrationName = "";

		public string
			RegistrationSerial = "";
	}
}
