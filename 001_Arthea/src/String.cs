using System;
using System.Xml.Serialization;

namespace Arthea
{
    /// <summary>
    /// A changeable string for command arguments: FirstArg takes the first word off the value,
    /// so the rest stays in the same instance. Converts to and from string implicitly.
    /// </summary>
    public class String
    {
        private string value;

        /// <summary>
        /// For deserialization.
        /// </summary>
        public String() : this("")
        {
        }

        public String(string value)
        {
            this.value = value ?? "";
        }

        /// <summary>
        /// The text, as XML stores it.
        /// </summary>
        [XmlText]
        public string Text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }

        public static implicit operator string(String str)
        {
            return ReferenceEquals(str, null) ? null : str.value;
        }

        public static implicit operator String(string str)
        {
            return str == null ? null : new String(str);
        }

        /// <summary>
        /// True when the string is null or empty.
        /// </summary>
        public static bool operator !(String str)
        {
            return IsNullOrEmpty(str);
        }

        public static bool operator true(String str)
        {
            return !IsNullOrEmpty(str);
        }

        public static bool operator false(String str)
        {
            return IsNullOrEmpty(str);
        }

        /// <summary>
        /// Compares the text (a string operand is converted), so two instances with the same text
        /// are equal.
        /// </summary>
        public static bool operator ==(String a, String b)
        {
            return (string)a == (string)b;
        }

        public static bool operator !=(String a, String b)
        {
            return (string)a != (string)b;
        }

        public static bool IsNullOrEmpty(String str)
        {
            return ReferenceEquals(str, null) || str.value.Length == 0;
        }

        public char this[int index]
        {
            get { return value[index]; }
        }

        public int Length
        {
            get { return value.Length; }
        }

        public bool IsEmpty
        {
            get { return value.Length == 0; }
        }

        /// <summary>
        /// The width as shown: a ~x colour code takes none, "~~" shows one ~, and a run between
        /// \u0096 and \u0097 takes none.
        /// </summary>
        public int DisplayLength
        {
            get
            {
                int length = 0;
                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] == '~')
                    {
                        if (++i < value.Length && value[i] == '~')
                            length++;
                    }
                    else if (value[i] == '\u0096')
                    {
                        while (i < value.Length && value[i] != '\u0097')
                            i++;
                    }
                    else
                    {
                        length++;
                    }
                }
                return length;
            }
        }

        /// <summary>
        /// Returns the first word and removes it, with the spaces after it, from this string.
        /// </summary>
        public String FirstArg()
        {
            string text = value.TrimStart();
            int end = 0;
            while (end < text.Length && !char.IsWhiteSpace(text[end]))
                end++;
            value = text.Substring(end).TrimStart();
            return new String(text.Substring(0, end));
        }

        /// <summary>
        /// The words of the string; the string itself is left as it is.
        /// </summary>
        public string[] GetArgs()
        {
            return value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// True when this string is a non-empty abbreviation of text, case ignored.
        /// </summary>
        public bool IsPrefixOf(string text)
        {
            return value.Length > 0 && text != null &&
                   text.StartsWith(value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The string with its first letter in upper case; the rest is lowered when lowerRest is set.
        /// </summary>
        public string Capitalize(bool lowerRest)
        {
            if (value.Length == 0)
                return value;
            string rest = value.Substring(1);
            return char.ToUpper(value[0]) + (lowerRest ? rest.ToLower() : rest);
        }

        public bool EndsWith(string text)
        {
            return value.EndsWith(text, StringComparison.Ordinal);
        }

        public string Substring(int start, int length)
        {
            return value.Substring(start, length);
        }

        public override bool Equals(object obj)
        {
            String str = obj as String;
            return !ReferenceEquals(str, null) ? str.value == value : obj as string == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value;
        }
    }
}
