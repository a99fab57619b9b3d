/*
 * Portal kind of item: remaining charges, exit flags, portal flags and the id of the room it leads
 * to. Both flag sets start empty rather than null.
 */
namespace Arthea.Continents.Areas.Items.ItemTypes
{
    using Rooms.Exits;

    public class PortalItem : ItemType
    {
        private short charges;
        private ExitFlags exitFlags = new ExitFlags();
        private PortalFlags portalFlags = new PortalFlags();
        /// <summary>
        /// A bare room id, not checked here against the loaded rooms, so it can name a room that
        /// does not exist.
        /// </summary>
        private uint location;

        public short Charges
        {
            get { return charges; }
            set { charges = value; }
        }

        public ExitFlags ExitFlags
        {
            get { return exitFlags; }
            set { exitFlags = value; }
        }

        public PortalFlags PortalFlags
        {
            get { return portalFlags; }
            set { portalFlags = value; }
        }

        /// <summary>
        /// Id of the room it leads to.
        /// </summary>
        public uint Location
        {
            get { return location; }
            set { location = value; }
        }
    }
}
