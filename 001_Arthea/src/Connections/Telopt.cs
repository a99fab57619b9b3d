namespace Arthea.Connections
{
	///<summary>Telnet commands.</summary>
	public struct Telopt
	{
		///<value>Echo</value>
		public const byte Echo = 1;

		///<value>Go ahead</value>
		public const byte GA = 249;

		///<value>Enable/Disable this protocol</value>
		public const byte Do = 253,
			Dont = 254,
			Will = 251,
			Wont = 252;

		///<value>Start of a command</value>
		public const byte IAC = 255,
			Send = 1;

		///<value>Backspace</value>
		public const byte Backspace = 8;

		///<value>Telnet protocol extension header</value>
		public const byte SB = 250,
			SE = 240;

		///<value>Telnet protocol extension terminal speed</value>
		public const byte TSPEED = 32,
			EOR = 25,
			NE = 39,
			NOP = 241,
			NAWS = 31,
			TTYPE = 24,
			Var = 0,
			Value = 1,
			Compress = 85,
			Compress2 = 86;
	};
}
