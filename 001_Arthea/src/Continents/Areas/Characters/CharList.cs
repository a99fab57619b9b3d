/*
 * Holds a list of characters and works over all of them: finding by name prefix, sending text to
 * the players among them, and Update, which runs each character's affects and then regenerates hit
 * points, mana and movement. Each regeneration starts at 1, is raised by sleeping or resting, is
 * scaled by furniture the character is on, and is capped at the maximum.
 */
using System;
using System.Collections.Generic;

using Arthea.Affects;
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Characters.Enums;
using Arthea.Continents.Areas.Items.ItemTypes;
using Arthea.Util;

namespace Arthea.Continents.Areas.Characters
{
    public class CharList : List<Character>
    {
        public Character FindName(String name)
        {
            // When the !name test holds no search is made; otherwise the first character whose
            // name starts with the text, by IsPrefixOf, is returned, so list order decides between
            // matches.
            if (!name)
            {
                return null;
            }
            return Find(
                (Character ch) => name.IsPrefixOf(ch.Name)
                );
        }

        public Character FindPlayer(String name)
        {
            // Like FindName but skips non-players, so a mob whose name matches earlier is passed
            // over.
            foreach (Character ch in this)
            {
                if (ch is Player)
                {
                    if (name.IsPrefixOf(ch.Name))
                    {
                        return ch;
                    }
                }
            }
            return null;
        }

        public override string ToString()
        {
            // Text form is the number of characters, not their names.
            return Count.ToString();
        }
        
        public void Update()
        {
            foreach (Character ch in this)
            {
                ch.Affects.Update(ch);
                if (ch.Hit < ch.MaxHit)
                {
                    Int32 regen = 1;
                    // Sleeping gives 4 per update, resting 3, any other position 1.
                    switch (ch.Position)
                    {
                        case Position.Sleeping:
                            regen += 3;
                            break;
                        case Position.Resting:
                            regen += 2;
                            break;
                    }
                    if (ch.On != null)
                    {
                        if (ch.On.Type is FurnitureItem)
                        {
                            // HealRate acts as a percentage and the division truncates: sleeping
                            // on furniture with rate 150 gives 4 * 150 / 100 = 6, while rate 20
                            // when resting gives 3 * 20 / 100 = 0.
                            regen = (regen * ((FurnitureItem)ch.On.Type).HealRate) / 100;
                        }
                    }
                    // The gain never takes Hit above MaxHit.
                    ch.Hit = Math.Min(ch.Hit + regen, ch.MaxHit);
                }
                if (ch.Mana < ch.MaxMana)
                {
                    Int32 regen = 1;
                    switch (ch.Position)
                    {
                        case Position.Sleeping:
                            regen += 3;
                            break;
                        case Position.Resting:
                            regen += 2;
                            break;
                    }
                    if (ch.On != null)
                    {
                        if (ch.On.Type is FurnitureItem)
                        {
                            // Mana uses the furniture's ManaRate in the same percentage way.
                            regen = (regen * ((FurnitureItem)ch.On.Type).ManaRate) / 100;
                        }
                    }
                    ch.Mana = Math.Min(ch.Mana + regen, ch.MaxMana);
                }
                if (ch.Move < ch.MaxMove)
                {
                    Int32 regen = 1;
                    switch (ch.Position)
                    {
                        case Position.Sleeping:
                            regen += 3;
                            break;
                        case Position.Resting:
                            regen += 2;
                            break;
                    }
                    if (ch.On != null)
                    {
                        if (ch.On.Type is FurnitureItem)
                        {
                            // Movement is scaled by HealRate, the same rate as hit points.
                            regen = (regen * ((FurnitureItem)ch.On.Type).HealRate) / 100;
                        }
                    }
                    ch.Move = Math.Min(ch.Move + regen, ch.MaxMove);
                }
            }
        }

        public void WriteLine(string value, params Object[] args)
        {
            foreach (Character ch in this)
            {
                // Only players are written to; other characters in the list get nothing.
                if (ch is Player)
                {
                    (ch as Player).WriteLine(value, args);
                }
            }
        }

        public void WriteLine()
        {
            foreach (Character ch in this)
            {
                if (ch is Player)
                {
                    ch.WriteLine();
                }
            }
        }
    }
}
