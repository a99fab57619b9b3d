namespace Arthea.Affects
{
    using System.Collections.Generic;
    using System.Text;

    using Arthea.Abilities.Spells;
    using Arthea.Continents.Areas.Characters;

    /// <summary>
    /// The affects on a character or an item.
    /// </summary>
    public class AffectList : List<Affect>
    {
        /// <summary>
        /// Takes off every affect of another list, as when an item is removed; after a reload the
        /// character's copy is another object, so one with the same flag, type and modifier goes.
        /// </summary>
        public void Remove( AffectList list )
        {
            foreach (Affect af in list)
                Remove(Contains(af) ? af : Find(a => a.Flag == af.Flag && a.What == af.What && a.Modifier == af.Modifier));
        }

        /// <summary>
        /// One tick: timed affects count down and are taken off at 0; a character is told the
        /// spell's wear-off message. Permanent ones (-1) stay.
        /// </summary>
        public void Update( object owner )
        {
            foreach (Affect af in ToArray())
            {
                if (af.Duration < 0 || --af.Duration > 0)
                    continue;

                Remove(af);
                Character ch = owner as Character;
                Spell spell = af.Source as Spell;
                if (ch != null && spell != null && !string.IsNullOrEmpty(spell.MsgOff))
                    ch.WriteLine(spell.MsgOff);
            }
        }

        public override string ToString( )
        {
            var sb = new StringBuilder();

            foreach (Affect af in this)
                sb.AppendLine(af.ToString());

            return sb.ToString();
        }
    }
}
