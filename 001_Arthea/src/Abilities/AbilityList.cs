/*
 * Builds one shared instance of each concrete Ability subclass that has a public parameterless
 * constructor, and finds skills and spells among them by name prefix. The static constructor fills
 * the list once, on first use of the class, and FindSkill and FindSpell both go through Find.
 */
namespace Arthea.Abilities
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    using Arthea.Abilities.Skills;
    using Arthea.Abilities.Spells;

    /// <summary>
    /// Every skill and spell of the assembly, one instance each.
    /// </summary>
    public static class AbilityList
    {
        private static readonly List<Ability> abilities = new List<Ability>();

        static AbilityList()
        {
            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (!type.IsSubclassOf(typeof(Ability)) || type.IsAbstract)
                {
                    continue;
                }

                ConstructorInfo ci = type.GetConstructor(Type.EmptyTypes);

                // A subclass without a public parameterless constructor is skipped without notice.
                if (ci != null)
                {
                    abilities.Add((Ability)ci.Invoke(Type.EmptyTypes));
                }
            }

            Log.Info("Initialized {0} abilities.", abilities.Count);
        }

        /// <summary>
        /// The first skill whose name starts with the given word; null for an empty word.
        /// </summary>
        public static Skill FindSkill(string name)
        {
            return Find<Skill>(name);
        }

        public static Spell FindSpell(string name)
        {
            return Find<Spell>(name);
        }

        private static T Find<T>(string name) where T : Ability
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // When several abilities share the prefix, the earliest in assembly type order wins.
            return abilities.Find(a => a is T && new Arthea.String(name).IsPrefixOf(a.Name)) as T;
        }
    }
}
