/*
 * Bit flags for a connection. Each constant is one distinct bit, so several can be combined into
 * one value. The constructors wrap another Flag, raw bits, or nothing.
 */
namespace Arthea.Connections {
	public class ConnectionFlags : Flag {
		public const ulong NAWS = (1 << 0);
		public const ulong TType = (1 << 1);
		public const ulong NE = (1 << 2);
		public const ulong MCCP = (1 << 3);
		public const ulong SupressGA = (1 << 4);
		public const ulong EOR = (1 << 5);
		public const ulong AutoDetect = (1 << 6);
		public const ulong MXP = (1 << 7);

		public ConnectionFlags(Flag flag) : base(flag) { }

		public ConnectionFlags(ulong bits) : base(bits) { }

		public ConnectionFlags() : base(0) { }
	}
}
