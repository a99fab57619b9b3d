using System;
using System.IO;

namespace AlbeNo.Core.Misc
{
	/// <summary>
	/// Names temporary working files.
	/// </summary>
	public class FileTemping
	{
		/// <summary>
		/// Gives the full path of a file name, not yet used, with the given extension (no dot) in the given folder.
		/// </summary>
		public static string GenTempFileName(string vWorkingPath, string vExtension)
		{
			string retVal;
			do
			{retVal = Path.Combine(Path.GetFullPath(vWorkingPath), Guid.NewGuid().ToString("N") + "." + vExtension);}
			while (File.Exists(retVal));
			return retVal;
		}
	}
}
