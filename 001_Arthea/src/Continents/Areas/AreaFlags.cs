/*
 * Area flags as a Flag subtype; its constructors hand raw bits or another Flag to the base.
 */
namespace Arthea.Continents.Areas
{
    /// <summary>
    /// Flags of an area.
    /// </summary>
    public class AreaFlags : Flag
    {
        public AreaFlags()
        {
        }

        public AreaFlags(ulong bits)
            : base(bits)
        {
        }

        public AreaFlags(Flag flag)
            : base(flag)
        {
        }
    }
}
