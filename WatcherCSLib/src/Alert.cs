/*
 * Records one file-system change as a serializable value: the watched path, the file names before
 * and after the change, when it happened and which kind of change it was.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace WatcherCSLib
{
	/// <summary>
	/// Summary description for Alert.
	/// </summary>
	/// 

	//alert
	[Serializable]
	public class Alert
	{
		public string
			Path,
			BeginningFileName,
			EndingFileName,
			UserAssociatedWithEvent;
		public DateTime
			DateTimeOfAlert;
		public WatcherChangeTypes
			ChangeType;
		/// <summary>
		/// Starts false, and the constructor leaves it and UserAssociatedWithEvent unset.
		/// </summary>
		public bool
			AlertIssued = false;

		//constructor
		public Alert(  string p, string bfn, string efn,  DateTime dt, WatcherChangeTypes ct )
		{
			Path = p;
			BeginningFileName = bfn;
			EndingFileName = efn;
			DateTimeOfAlert = dt;
			ChangeType = ct;
		}
	}
}
