/*
 * Furniture data for an item type: heal and mana rates, furniture flags and a furniture type, kept
 * as plain properties with no checks.
 */
using System;

namespace Arthea.Continents.Areas.Items.ItemTypes {
	public class FurnitureItem : ItemType {
		int healRate;

		public int HealRate {
			get { return healRate; }
			set { healRate = value; }
		}
		int manaRate;

		public int ManaRate {
			get { return manaRate; }
			set { manaRate = value; }
		}
		/// <summary>
		/// Starts null; no default flag object is created.
		/// </summary>
		FurnitureFlags flags;

		public FurnitureFlags Flags {
			get { return flags; }
			set { flags = value; }
		}
		FurnitureType type;

		public FurnitureType Type {
			get { return type; }
			set { type = value; }
		}
	}
}
