namespace Arthea.Continents.Areas.Rooms.Exits
{
    /// <summary>
    /// Flags of an exit, as the importer converts ROM's exit bits and door locks.
    /// </summary>
    public class ExitFlags : Flag
    {
        public ExitFlags()
        {
        }

        public ExitFlags(ulong bits)
            : base(bits)
        {
        }

        public ExitFlags(Flag flag)
            : base(flag)
        {
        }
    }
}
