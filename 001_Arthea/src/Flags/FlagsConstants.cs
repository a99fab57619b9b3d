namespace Arthea.Flags
{
    /// <summary>
    /// Bits of a player's PlayerConfig beside colour (2); a new player starts with 10, colour and
    /// map on.
    /// </summary>
    public static class FlagsConstants
    {
        /// <summary>
        /// An empty line looks at the room (the autolook command toggles it).
        /// </summary>
        public const ulong AutoLook = 4UL;

        /// <summary>
        /// Look shows the map of the rooms around beside the description.
        /// </summary>
        public const ulong Map = 8UL;
    }
}
