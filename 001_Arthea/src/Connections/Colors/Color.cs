namespace Arthea.Connections.Colors {
	/// <summary>
	/// One colour code letter, as written after ~ in text (~r, ~W, ...).
	/// </summary>
	public class Color {
		char code = 'x';

		public Color() { }

		public Color( char code ) {
			this.code = code;
		}

		public char Code {
			get { return code; }
		}

		public void Set( char value ) {
			code = value;
		}

		/// <summary>
		/// The colour code as text, e.g. "~r".
		/// </summary>
		public override string ToString() {
			return "~" + code;
		}
	}
}
