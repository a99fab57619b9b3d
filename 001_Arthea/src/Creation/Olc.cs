using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

using Arthea.Creation.Attributes;

namespace Arthea.Creation
{
    /// <summary>
    /// Finds the members of a type that the online editor shows and edits.
    /// </summary>
    public static class Olc
    {
        #region Public Methods

        /// <summary>
        /// Gets the public properties the editor shows: never [EditIgnore] ones, and [XmlIgnore]
        /// ones only when marked [EditShow] or [CustomEdit].
        /// </summary>
        /// <param name="type">Type to look at.</param>
        /// <param name="inherit">Whether members of the base types are included.</param>
        public static MemberInfo[] GetAllMembers(Type type, bool inherit)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            if (!inherit)
            {
                flags |= BindingFlags.DeclaredOnly;
            }
            List<MemberInfo> members = new List<MemberInfo>();
            foreach (PropertyInfo pi in type.GetProperties(flags))
            {
                if (pi.GetIndexParameters().Length > 0 || !pi.CanRead
                    || pi.IsDefined(typeof(EditIgnoreAttribute), true))
                {
                    continue;
                }
                if (pi.IsDefined(typeof(XmlIgnoreAttribute), true)
                    && !pi.IsDefined(typeof(EditShowAttribute), true)
                    && !pi.IsDefined(typeof(CustomEditAttribute), true))
                {
                    continue;
                }
                members.Add(pi);
            }
            return members.ToArray();
        }

        /// <summary>
        /// Gets the shown member named by a word (case ignored); null when none, so that other
        /// words, such as a direction, reach the interpreter while editing.
        /// </summary>
        public static MemberInfo GetMember(Type type, string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                return null;
            }
            MemberInfo[] members = GetAllMembers(type, true);
            foreach (MemberInfo mi in members)
            {
                if (string.Equals(mi.Name, word, StringComparison.OrdinalIgnoreCase))
                {
                    return mi;
                }
            }
            return null;
        }
        #endregion
    }
}
