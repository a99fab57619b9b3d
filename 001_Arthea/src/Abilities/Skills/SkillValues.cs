using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Arthea.Abilities.Skills {
	/// <summary>
	/// How well a player knows each skill, in percent, by skill name; a skill not learned reads 0.
	/// </summary>
	public class SkillValues : Dictionary<string, Byte>, IXmlSerializable {
		public new Byte this[string name] {
			get {
				Byte value;
				return TryGetValue(name, out value) ? value : (Byte)0;
			}
			set { base[name] = value; }
		}

		public XmlSchema GetSchema() {
			return null;
		}

		/// <summary>
		/// Reads elements like &lt;Skill name="kick" value="75" /&gt;.
		/// </summary>
		public void ReadXml(XmlReader reader) {
			if (reader.IsEmptyElement) {
				reader.Read();
				return;
			}
			reader.ReadStartElement();
			while (reader.IsStartElement()) {
				this[reader.GetAttribute("name")] = Byte.Parse(reader.GetAttribute("value"));
				reader.Skip();
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer) {
			foreach (var p in this) {
				writer.WriteStartElement("Skill");
				writer.WriteAttributeString("name", p.Key);
				writer.WriteAttributeString("value", p.Value.ToString());
				writer.WriteEndElement();
			}
		}
	}
}
