/*
 * Describes a one-way exit from a room: its direction, flags, key, keyword, description and
 * destination, held as a ToRoom. In XML the destination is stored only as its numeric id under a
 * ToRoom element, so a loaded exit resolves its Room later through ToRoom.Value. Reverse gives the
 * opposite direction.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using Arthea.Continents.Areas.Rooms.Enums;

namespace Arthea.Continents.Areas.Rooms.Exits
{
    public class Exit
    {
        /// <summary>
        /// Maps each of the six directions to its opposite; any other value logs an error and
        /// yields North.
        /// </summary>
        public static Direction Reverse(Direction dir)
        {
            switch (dir)
            {
                case Direction.North: return Direction.South;
                case Direction.South: return Direction.North;
                case Direction.East: return Direction.West;
                case Direction.West: return Direction.East;
                case Direction.Up: return Direction.Down;
                case Direction.Down: return Direction.Up;
                default: Log.Error("Invalid direction.");
                    return Direction.North;
            }
        }

        #region Constructors

        /// <summary>
        /// Keeps the Room object itself, so no later lookup is needed; the id overload below stores
        /// just the id and resolves it on first use.
        /// </summary>
        public Exit( Room toRoom, Direction dir )
        {
            this.toRoom  = new ToRoom(toRoom);
            direction = dir;
        }

        public Exit( uint id, Direction dir )
        {
            this.ToRoom = new ToRoom(id);
            direction = dir;
        }

        /// <summary>
        /// XmlSerializer uses this parameterless form, and the destination is then set by the
        /// XmlToRoom setter when the ToRoom element is read.
        /// </summary>
        public Exit( )
        {
            /* empty */
        }
        #endregion

        #region Public Properties
        [XmlAttribute]
        public Direction Direction
        {
            get { return direction; }
            set { direction = value; }
        }
        public ExitFlags Flags
        {
            get { return flags; }
            set { flags = value; }
        }
        public uint Key
        {
            get { return key; }
            set { key = value; }
        }
        public string Keyword
        {
            get { return keyword; }
            set { keyword = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        [XmlIgnore]
        public ToRoom ToRoom
        {
            get { return toRoom; }
            set { toRoom = value; }
        }

        /// <summary>
        /// Serialized in place of ToRoom: writing emits toRoom.Id, and reading wraps the number in
        /// a new ToRoom.
        /// </summary>
        [XmlElement("ToRoom")]
        public uint XmlToRoom
        {
            get { return toRoom.Id; }
            set { toRoom = new ToRoom(value); }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Produces one line such as "North - To Room [3001] Flags [...] Keyword: [door] Key: [0]",
        /// where the room part is the destination id.
        /// </summary>
        public override string ToString( )
        {
            var sb = new StringBuilder();

            sb.Append( direction.ToString() );
            sb.Append( " - To Room [" );
            sb.Append( toRoom.ToString() );
            sb.Append( "] Flags [" );
            sb.Append( flags.ToString() );
            sb.Append( "] Keyword: [" );
            sb.Append( keyword );
            sb.Append( "] Key: [" );
            sb.Append( key.ToString() );
            sb.Append( "]" );

            return sb.ToString();
        }
        #endregion
        #region Fields
        private Direction direction;
        private ExitFlags flags = new ExitFlags();
        private uint key;
        private string keyword;
        private string description;
        private ToRoom toRoom;
        #endregion
    }
}
