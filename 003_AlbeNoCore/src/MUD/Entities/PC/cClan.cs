/*
 * Plain data record for a clan: name, description and filename sit behind properties, while motto,
 * leaders, kill and death counts, score, favour, strikes and alignment are public fields with no
 * checks or behavior.
 */
namespace AlbeNo.Core.MUD.Entities.PC
{
	/// <summary>
	/// The Clan class contains all information pertaining to each Clan on the Mud
	/// </summary>
	class cClan
	{
		private string m_pFilename;
		private string m_pName;
		private string m_pDescription;

		public string motto;
		public string deity;
		public string leader;
		public string number1;
		public string number2;
		public int pkills;
		public int pdeaths;
		public int mkills;
		public int mdeaths;
		public int illegal_pkills;
		public int illegal_pdeaths;
		public int score;
		public short favour;
		public short strikes;
		public short alignment;
		public string Name
		{
			get {return m_pName;}
			set {m_pName = value;}
		}
		public string Description
		{
			get {return m_pDescription;}
			set {m_pDescription = value;}
		}
		public string Filename
		{
			get {return m_pFilename;}
			set { m_pFilename = value;}
		}
	}
}
