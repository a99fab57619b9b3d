using System;

namespace Genesis
{
	/// <summary>
	/// An exit joining two rooms: the direction (n, e, s, w, u or d) it leaves each room by, and
	/// whether it is invisible from that side.
	/// </summary>
	public class Exit
	{
		public int idFrom, idTo;
		public string dirFrom, dirTo;
		public bool invFrom, invTo;
	}
}
