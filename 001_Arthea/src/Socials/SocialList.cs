using System.Collections.Generic;
using System.Text;
using Arthea.Globals;
using Arthea.Util;

namespace Arthea.Socials
{
    /// <summary>
    /// The socials of the game, loaded from lib/socials.xml when the type is first used.
    /// </summary>
    public static class SocialList
    {
        private static readonly List<Social> socials = Persistance.LoadIfExists<List<Social>>(Paths.SocialFile);

        public static void Add(Social social)
        {
            socials.Add(social);
        }

        /// <summary>
        /// The first social whose name starts with the given word.
        /// </summary>
        public static Social FindName(String name)
        {
            if (!name)
                return null;

            return socials.Find(social => name.IsPrefixOf(social.Name));
        }

        public static void Save()
        {
            Persistance.Save(Paths.SocialFile, socials);
        }

        /// <summary>
        /// The names in six columns.
        /// </summary>
        public static string ToString()
        {
            var sb = new StringBuilder();

            for (int i = 0; i < socials.Count; i++)
            {
                sb.AppendFormat("{0,-13}", socials[i].Name);
                if (i % 6 == 5 || i == socials.Count - 1)
                    sb.AppendLine();
            }

            return sb.ToString();
        }
    }
}
