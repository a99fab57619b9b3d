/*
 * Stores one byte per class name, keyed by the class's Name, with zero meaning absent: setting
 * zero removes the entry, and reading a missing one yields zero. Builders edit it through
 * CustomEdit, and it round-trips through XML as ClassVal elements with name and value attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Arthea.Connections.Players;
using Arthea.Creation;
using Arthea.Creation.Interfaces;

namespace Arthea.Classes
{
    public class ClassValues : Dictionary<string, Byte>, IXmlSerializable, ICustomEdit
    {

        #region Public Indexers
        /// <summary>
        /// The setter keeps only nonzero entries: this["x"] = 3 adds or overwrites, a later
        /// this["x"] = 0 removes the key, and the getter then returns 0 again.
        /// </summary>
        public new Byte this[string name]
        {
            get
            {
                try
                {
                    return base[name];
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                if (value == 0)
                    Remove(name);
                else
                {
                    if (ContainsKey(name))
                        base[name] = value;
                    else
                        Add(name, value);
                }
            }
        }

        public Byte this[Class @class]
        {
            get { return this[@class.Name]; }
            set { this[@class.Name] = value; }
        }

        #endregion

        #region ICustomEdit Members

        public void CustomEdit( Player player, OlcField editor, String argument )
        {
            var arg = argument.FirstArg();
            // An unknown class name is refused; the value is parsed from the rest of the argument.
            var @class = ClassList.FindName(arg);
            if (@class == null)
            {
                player.WriteLine("No such class.");
                return;
            }

            byte val;
            // byte.TryParse refuses negatives and anything above 255, and a value of 0 removes the
            // class's entry through the indexer.
            if (!byte.TryParse(argument, out val))
            {
                player.WriteLine("That is not a valid value.");
                return;
            }

            this[@class.Name] = val;
            player.WriteLine("{0} set to {1}.", @class.Name, val);
        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema( )
        {
            return null;
        }

        public void ReadXml( XmlReader reader )
        {
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.ReadStartElement();
            while (reader.IsStartElement())
            {
                // Dictionary.Add throws on a repeated name, and byte.Parse throws on a missing or
                // out-of-range value attribute.
                Add(reader.GetAttribute("name"), byte.Parse(reader.GetAttribute("value")));
                // Skip moves past the whole ClassVal element, whether or not it has content, so
                // the loop reaches the next sibling.
                reader.Skip();
            }
            reader.ReadEndElement();
        }

        public void WriteXml( XmlWriter writer )
        {
            // An empty map writes no children, and ReadXml handles the resulting empty element.
            if (Count == 0)
                return;

            foreach (var p in this)
            {
                writer.WriteStartElement( "ClassVal" );
                writer.WriteAttributeString("name", p.Key);
                writer.WriteAttributeString("value", p.Value.ToString());
                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
