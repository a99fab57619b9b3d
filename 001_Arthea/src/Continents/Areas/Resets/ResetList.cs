using System.Collections.Generic;
using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Items;
using Arthea.Continents.Areas.Items.Enums;
using Arthea.Continents.Areas.Rooms;
using Arthea.Globals;

namespace Arthea.Continents.Areas.Resets {
	/// <summary>
	/// An area's resets, run in order.
	/// </summary>
	public class ResetList : List<Reset> {
		/// <summary>
		/// Tops each room up to its resets' counts of creatures and items; an equip reset gives its
		/// item to the creatures the creature reset before it has just made. Items hold no
		/// contents, so container resets place nothing.
		/// </summary>
		public void Update() {
			var made = new List<NonPlayer>();
			foreach ( Reset reset in this ) {
				var roomReset = reset as RoomReset;
				var equip = reset as EquipReset;
				if ( roomReset != null ) {
					Room room;
					if ( !Lists.Rooms.TryGetValue( roomReset.Room, out room ) ) {
						Log.Bug( "Reset in room {0}: no such room.", roomReset.Room );
						continue;
					}
					if ( reset is CharReset ) {
						made.Clear();
						CharIndex index = Lists.CharIndexes[( (CharReset)reset ).Character];
						if ( index == null ) {
							Log.Bug( "Reset in room {0}: no creature {1}.", room.Id, ( (CharReset)reset ).Character );
							continue;
						}
						int n = room.Characters.FindAll( ch => ch is NonPlayer && ( (NonPlayer)ch ).Index == index ).Count;
						for ( ; n < roomReset.Count; n++ ) {
							var mob = new NonPlayer( index );
							mob.Attach();
							mob.Room = room;
							made.Add( mob );
						}
					} else if ( reset is ItemReset ) {
						ItemIndex index = Lists.ItemIndexes[( (ItemReset)reset ).Item];
						if ( index == null ) {
							Log.Bug( "Reset in room {0}: no item {1}.", room.Id, ( (ItemReset)reset ).Item );
							continue;
						}
						int n = room.Items.FindAll( i => i.Index == index ).Count;
						for ( ; n < roomReset.Count; n++ ) {
							var item = new Item( index );
							item.Attach();
							item.Room = room;
						}
					}
				} else if ( equip != null && Lists.ItemIndexes[equip.Item] != null ) {
					foreach ( NonPlayer mob in made ) {
						if ( mob.Index.Id != equip.Character ) {
							continue;
						}
						var item = new Item( Lists.ItemIndexes[equip.Item] );
						item.Attach();
						item.CarriedBy = mob;
						mob.Carrying.Add( item );
						if ( equip.WearLocation != WearLocation.None ) {
							item.WearLocation = equip.WearLocation;
							mob.Affects.AddRange( item.Affects );
						}
					}
				}
			}
		}
	}
}
