/*
 * Base class for anything that stands in a room, carries items and fights. Setting Room keeps the
 * room's character list and its area's player count in step. Release undoes global registration,
 * room membership, carried items and combat. Act sends one message to the actor, a victim, the
 * room and the world, according to flag bits. The Write methods forward output only when the
 * character is a Player.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Arthea.Connections;
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Characters.Enums;
using Arthea.Continents.Areas.Items;
using Arthea.Continents.Areas.Items.Enums;
using Arthea.Continents.Areas.Rooms;
using Arthea.Globals;
using Arthea.Util;
using Arthea.Creation.Attributes;

namespace Arthea.Continents.Areas.Characters {
	public abstract class Character : BaseCharacter {
		/// <summary>
		/// An extra act type bit, tested in Act alongside ActFlags, that sends the text to every
		/// player other than the actor.
		/// </summary>
		private const ulong ActToWorld = 16;

		private ItemList carrying = new ItemList();
		private Room room;
		private Character fighting;
		private Item on;

		public Character() { }

		public Character(byte level, string name) : base(level, name) {}

		public Character(CharIndex from) : base(from) {}

		[XmlIgnore]
		[EditShow]
		public Room Room {
			get { return room; }
			// The order of leaving and then joining matters. The old room's Area is read through
			// Room before the field is reassigned, so a player is taken off the count of the area
			// they left and added to the area they entered. The Contains checks make setting the
			// same room again a no-op and prevent a double add or remove.
			set {
				if (this.room != null && this.room != value && this.room.Characters.Contains(this)) {
					this.room.Characters.Remove(this);
					if (this is Player) {
						--Room.Area.Players;
					}
				}
				this.room = value;
				if (this.room != null && !this.room.Characters.Contains(this)) {
					this.room.Characters.Add(this);
					if (this is Player) {
						++Room.Area.Players;
					}
				}
			}
		}

		[XmlElement("Room")]
		[EditShow]
		public uint XmlRoom {
			// A missing room is written as id 1, and reading back an unknown id puts the character
			// in room 1.
			get {
				if (room == null) {
					return 1;
				}
				return room.Id;
			}
			set {
				Room = Globals.Lists.Rooms.ContainsKey(value) ?
					Globals.Lists.Rooms[value] : Globals.Lists.Rooms[1];
			}
		}

		public Item On { get { return on; } set { on = value; } }

		[EditShow]
		public ItemList Carrying { get { return carrying; } set { carrying = value; } }

		[XmlIgnore]
		[EditShow]
		public Character Fighting {
			get { return fighting; }
			// Clearing the target also sets Position to Standing and calls Combat.Remove, even for
			// a character that was not fighting.
			set {
				this.fighting = value;
				if (value != null) {
					Combat.Add(this);
					Position = Position.Fighting;
				}
				else {
					Combat.Remove(this);
					Position = Position.Standing;
				}
			}
		}

		public Item GetEquip(String eqName) {
			foreach (Item item in carrying) {
				if (item.WearLocation != WearLocation.None && eqName.IsPrefixOf(item.Name)) {
					return item;
				}
			}
			return null;
		}

		public void Equip(Item item) {
			item.WearLocation = item.DefaultWearLocation;
			Affects.AddRange(item.Affects);
		}

		public override void Attach() {
			Lists.Characters.Add(this);
		}

		/// <summary>
		/// The loop ends only because each item's Release takes it out of Carrying. Setting Room to
		/// null first updates the area's player count through the Room setter.
		/// </summary>
		public override void Release() {
			Lists.Characters.Remove(this);
			if (Room != null) {
				Room = null;
			}

			while (Carrying.Count > 0) {
				Carrying[0].Release();
			}
			Fighting = null;
		}

		public void UnEquip(Item item) {
			item.WearLocation = WearLocation.None;
			Affects.Remove(item.Affects);
		}

		#region Act
		public void Act(object arg1, object arg2, ulong type, string text, params object[] args) {
			Act(arg1, arg2, type, string.Format(text, args));
		}

		/// <summary>
		/// Example: with flags ToChar and ToRoom, an actor in a room with A and B, and arg2 set to
		/// A, the actor and B see the text but A does not, because room delivery skips both the
		/// actor and arg2.
		/// </summary>
		public void Act(object arg1, object arg2, ulong type, string text) {
			Util.Act act = new Util.Act(type);
			Character checkChar = arg2 as Character;
			if (act.Has(ActFlags.ToChar)) {
				Util.Act.Show(this, arg1, arg2, this, text);
			}
			if (act.Has(ActFlags.ToVictim) && (checkChar != null && checkChar != this)) {
				Util.Act.Show(this, arg1, arg2, checkChar, text);
			}
			if (act.Has(ActFlags.ToRoom)) {
				Item checkItem1 = arg1 as Item;
				Item checkItem2 = arg2 as Item;
				// The room is the actor's room, or else the room holding arg1 or arg2 when either
				// is an Item; if none is found, only a bug is logged.
				Room checkRoom = null;
				if (Room != null) {
					checkRoom = Room;
				}
				else if (checkItem1 != null && checkItem1.Room != null) {
					checkRoom = checkItem1.Room;
				}
				else if (checkItem2 != null && checkItem2.Room != null) {
					checkRoom = checkItem2.Room;
				}
				else {
					Log.Bug("Act.Show: Bad room.");
				}
				if (checkRoom != null) {
					// A copy: a creature's script run by the message may load another creature here.
					foreach (Character rch in checkRoom.Characters.ToArray()) {
						if (rch != this && rch != checkChar) {
							Util.Act.Show(this, arg1, arg2, rch, text);
						}
					}
				}
			}
			if (act.Has(ActToWorld)) {
				foreach (Player player in Lists.Players) {
					if (player != this) {
						Util.Act.Show(this, arg1, arg2, player, text);
					}
				}
			}
		}
		#endregion

		#region Writing
		/// <summary>
		/// Non-player characters get no output. Every Write method returns this so that calls can
		/// be chained.
		/// </summary>
		public virtual BaseCharacter Write(string text, params object[] args) {
			if (this is Player) {
				Player player = this as Player;
				if (player != null) {
					player.Write(text, args);
				}
			}
			return this;
		}

		public virtual BaseCharacter Write(object value) {
			if (this is Player) {
				Player player = this as Player;
				if (player != null) {
					player.Write(value);
				}
			}
			return this;
		}

		public virtual BaseCharacter WriteLine(string text, params object[] args) {
			if (this is Player) {
				Player player = this as Player;
				if (player != null) {
					player.WriteLine(text, args);
				}
			}
			return this;
		}
		public virtual BaseCharacter WriteLine(object value) {
			if (this is Player) {
				Player player = this as Player;
				if (player != null) {
					player.WriteLine(value);
				}
			}
			return this;
		}
		public virtual BaseCharacter WriteLine() {
			if (this is Player) {
				Player player = this as Player;
				if (player != null) {
					player.WriteLine();
				}
			}
			return this;
		}
		#endregion
	}
}
