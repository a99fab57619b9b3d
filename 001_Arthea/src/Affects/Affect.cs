namespace Arthea.Affects
{
    using System;
    using System.Reflection;
    using System.Text;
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

        /// <summary>
        /// E.g. "kick: modifies AC by -2, for 3 more ticks"; a flag is named by its AffectFlags
        /// constant.
        /// </summary>
        public override string ToString( )
        {
            var sb = new StringBuilder(source != null ? source.Name : "affect");
            if (flag != AffectFlags.None)
            {
                FieldInfo constant = Array.Find(typeof(AffectFlags).GetFields(BindingFlags.Public | BindingFlags.Static),
                    f => (ulong)f.GetValue(null) == flag);
                sb.Append(": ").Append(constant != null ? constant.Name : flag.ToString());
            }
            if (what != AffectType.None)
                sb.AppendFormat(": modifies {0} by {1}", what, modifier);
            sb.Append(duration < 0 ? ", permanently" : ", for " + duration + " more ticks");
            return sb.ToString();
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
