/*
 * Flag subtype holding affect bits. Each constructor forwards to the matching Flag constructor,
 * and the parameterless one starts from 0, the same as None.
 */
namespace Arthea.Affects
{
    public class AffectFlags : Flag
    {
        public const ulong None = 0;
        /// <summary>
        /// Occupies bit 0, so its value is 1.
        /// </summary>
        public const ulong Sanctuary = 1 << 0;

        #region Constructors

        public AffectFlags( Flag flag )
            : base(flag)
        {
            /* empty */
        }

        public AffectFlags( ulong value )
            : base(value)
        {
            /* empty */
        }

        public AffectFlags( string value )
            : base(value)
        {
            /* empty */
        }

        public AffectFlags( )
            : base(0)
        {
            /* empty */
        }

        #endregion
    }
}
