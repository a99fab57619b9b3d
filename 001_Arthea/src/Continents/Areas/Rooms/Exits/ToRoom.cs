/*
 * Refers to a room by id and resolves it to the Room object only when asked, through the global
 * Lists.Rooms table, caching the result. Implicit conversions let code pass a Room or a uint where
 * a ToRoom is expected, and convert back. Equality and hashing use the id alone.
 */
using System;
using System.Xml.Serialization;
using Arthea.Connections.Players;
using Arthea.Creation;
using Arthea.Creation.Interfaces;
using Arthea.Globals;

namespace Arthea.Continents.Areas.Rooms.Exits
{
    public class ToRoom : ICustomEdit
    {
        #region Constructors

        public ToRoom(uint id)
        {
            this.id = id;
        }

        public ToRoom( Room room )
        {
            this.id = room.Id;
            this.room = room;
        }

        #endregion

        #region Public Properties
        public uint Id
        {
            get { return id; }
            set { id = value; }
        }

        [XmlIgnore]
        public Room Value
        {
            // A missing id is logged as a bug and null is returned. The cache stays empty, so
            // every later read repeats the lookup.
            get
            {
                if (room == null)
                {
                    if (Lists.Rooms.ContainsKey(id))
                        room = Lists.Rooms[id];
                    else
                        Log.Bug( "Exit to " + id + " does not exist." );
                }
                    
                return room;
            }
            set { room = value; }
        }
        #endregion
        #region IMyConvertible Members
        /// <summary>
        /// Converting to Room goes through Value, so it may trigger the lookup and may yield null.
        /// </summary>
        public static implicit operator Room( ToRoom to )
        {
            return to.Value;
        }
        public static implicit operator ToRoom(Room room)
        {
            return new ToRoom(room);
        }

        public static implicit operator uint( ToRoom to )
        {
            return to.id;
        }

        public static implicit operator ToRoom(uint id)
        {
            return new ToRoom(id);
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Two ToRoom values are equal when their ids match, whether or not either has resolved its
        /// Room.
        /// </summary>
        public override bool Equals( object obj )
        {
            return id == ((ToRoom)obj).id;
        }

        public override int GetHashCode( )
        {
            // Ids above int.MaxValue wrap to negative hash codes, which stays consistent with
            // Equals.
            return (int) id;
        }
        #endregion

        #region ICustomEdit Members
        public void CustomEdit( Player player, OlcField editor, String argument )
        {
            uint id;
            if (!uint.TryParse(argument, out id))
            {
                player.WriteLine("That is not a valid room id.");
                return;
            }
            Room room = Lists.Rooms[id];
            if (room == null)
            {
                player.WriteLine("That room does not exist.");
                return;
            }
            // Sets the cached room and the id together, so Value needs no further lookup.
            this.room = room;
            this.id = id;

                player.WriteLine( "Exit now leads to room {0}.", id );
        }
        #endregion

        public override string ToString()
        {
            return id.ToString();
        }
        #region Fields
        private uint id;
        private Room room;
        #endregion
    }
}
