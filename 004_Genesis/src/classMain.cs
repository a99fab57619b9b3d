using System;
using System.Collections;
using System.Windows.Forms;

namespace Genesis
{
	/// <summary>
	/// The program's start, and helpers shared by the forms.
	/// </summary>
	public class classMain
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new formMain());
		}

		/// <summary>
		/// Reads the text of a room's list property, entries "name^value" joined by '|' as
		/// Room.AddItemToList writes them, into a table of entry name -> value.
		/// </summary>
		public static Hashtable GetMultiHash(string s)
		{
			Hashtable h = new Hashtable();
			string[] pair;
			foreach (string item in s.Split('|'))
			{
				pair = item.Split('^');
				if (pair.Length == 2)
					h[pair[0]] = pair[1];
			}
			return h;
		}
	}
}
