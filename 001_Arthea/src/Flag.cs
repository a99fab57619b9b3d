using System;

namespace Arthea
{
    /// <summary>
    /// A set of bits in a ulong; Has is true when any bit of the mask is set.
    /// </summary>
    public class Flag
    {
        private ulong bits;

        public Flag()
        {
        }

        public Flag(ulong bits)
        {
            this.bits = bits;
        }

        public Flag(Flag flag)
        {
            bits = flag != null ? flag.bits : 0;
        }

        public Flag(string bits)
        {
            this.bits = ulong.Parse(bits);
        }

        public ulong Bits
        {
            get { return bits; }
            set { bits = value; }
        }

        public bool Has(ulong mask)
        {
            return Has(bits, mask);
        }

        public void Add(ulong mask)
        {
            bits |= mask;
        }

        public void Add(Flag flag)
        {
            bits |= flag.bits;
        }

        public void Toggle(ulong mask)
        {
            bits ^= mask;
        }

        public static bool Has(ulong bits, ulong mask)
        {
            return (bits & mask) != 0;
        }

        /// <summary>
        /// Has for values of a [Flags] enumeration.
        /// </summary>
        public static bool Has(Enum value, Enum mask)
        {
            return Has(Convert.ToUInt64(value), Convert.ToUInt64(mask));
        }

        public override string ToString()
        {
            return bits.ToString();
        }
    }
}
