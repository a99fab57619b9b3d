/*
 * A non-player character built from a CharIndex template: it keeps the template for its Index and
 * Area, and sets its own ActFlags object's bits from the template's flags.
 */
using Arthea.Globals;
using System;

namespace Arthea.Continents.Areas.Characters {
	
	public class NonPlayer : Character {
		public NonPlayer( CharIndex from ) : base( from ) {
			index = from;
			// Field initializers run before the base constructor call, so flags already exists
			// here.
			flags.Bits = from.Flags.Bits;
		}

		readonly CharIndex index;
		readonly ActFlags flags = new ActFlags();

		public CharIndex Index { get { return index; } }

		public override Area Area {
			get {
				return index.Area;
			}
		}

		/// <summary>
		/// Character flags.
		/// </summary>
		public override CharFlags Flags {
			get { return flags; }
			set { flags.Bits = value.Bits; }
		}
	}
}
