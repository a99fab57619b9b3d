using System;
using System.Collections.Generic;

namespace Arthea.Scripts
{
	/// <summary>
	/// Script codes keyed by their id.
	/// </summary>
	public class ScriptCodeList : Dictionary<uint, ScriptCode>
	{
		/// <summary>
		/// Gives null for an id that is not in the list.
		/// </summary>
		public new ScriptCode this[uint id]
		{
			get
			{
				ScriptCode code;
				TryGetValue(id, out code);
				return code;
			}
			set { base[id] = value; }
		}
	}
}
