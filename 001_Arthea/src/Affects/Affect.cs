namespace Arthea.Affects
{
    using System.Xml.Serialization;

    using Arthea.Abilities;
    using Arthea.Affects.Enums;

    /// <summary>
    /// One effect on a character or item: an AffectFlags bit and/or a modifier to one value, for a
    /// number of ticks (-1 lasts for ever).
    /// </summary>
    public class Affect
    {
        #region Constructors

        public Affect( ulong flag, Ability source, AffectType what, int modifier, int duration )
        {
            this.flag = flag;
            this.source = source;
            this.what = what;
            this.modifier = modifier;
            this.duration = duration;
        }

        public Affect( )
        {
            /* empty */
        }

        #endregion

        #region Public Properties

        public int Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public ulong Flag
        {
            get { return flag; }
            set { flag = value; }
        }

        public int Modifier
        {
            get { return modifier; }
            set { modifier = value; }
        }

        /// <summary>
        /// The skill or spell that gave the affect; not saved.
        /// </summary>
        [XmlIgnore]
        public Ability Source
        {
            get { return source; }
            set { source = value; }
        }

        public AffectType What
        {
            get { return what; }
            set { what = value; }
        }

        #endregion

        #region Public Methods

        public override string ToString( )
        {
            return string.Format("{0}: {1}{2} by {3}, {4}",
                source != null ? source.Name : "affect",
                flag != AffectFlags.None ? new AffectFlags(flag) + " " : "",
                what, modifier,
                duration < 0 ? "permanently" : "for " + duration + " more ticks");
        }

        #endregion

        #region Fields
        private int duration;
        private ulong flag;
        private int modifier;
        private Ability source;
        private AffectType what;
        #endregion
    }
}
