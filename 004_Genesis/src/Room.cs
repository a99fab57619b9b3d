using System;
using System.Collections;

namespace Genesis
{
	/// <summary>
	/// A room of the map: its id, grid position and text properties (short, long, template, custom
	/// and any other name).
	/// </summary>
	public class Room
	{
		public int id;
		public int x, y;
		/// <summary>
		/// Set by formMain.ValidateRoom: false while the room has no short name.
		/// </summary>
		public bool valid = true;
		/// <summary>
		/// Marks the room for the next formMain.Redraw(false).
		/// </summary>
		public bool redraw;
		public Hashtable properties = new Hashtable();

		/// <summary>
		/// The property's text, or "" when the room doesn't have it.
		/// </summary>
		public string getProperty(string name)
		{
			if (properties.ContainsKey(name))
				return (string)properties[name];
			return "";
		}

		public void setProperty(string name, string value)
		{
			properties[name] = value;
		}

		/// <summary>
		/// Adds the entry a with value b to the list property named list, replacing an entry a
		/// already there. The list's form is the one classMain.GetMultiHash reads.
		/// </summary>
		public void AddItemToList(string list, string a, string b)
		{
			string s = "";
			foreach (string item in getProperty(list).Split('|'))
				if (item.Length > 0 && item.Split('^')[0] != a)
					s += item + "|";
			setProperty(list, s + a + "^" + b);
		}
	}
}
