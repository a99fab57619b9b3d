/*
 * Wraps the Flag base type as ability flags, built from another Flag, a raw mask, or empty.
 */
namespace Arthea.Abilities
{
    public class AbilityFlags : Flag
    {
        public AbilityFlags(Flag flag)
            : base(flag)
        {
        }

        public AbilityFlags(ulong mask)
            : base(mask)
        {
        }

        public AbilityFlags()
            : base(0UL)
        {
        }
    }
}
