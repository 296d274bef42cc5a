/*
 * Mirrors one "quiniela" element as a list of partit matches plus the jornada, temporada,
 * recaudacion, the el15 to el10 series and apuesta attributes. Every attribute is kept as unparsed
 * text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Peldenix
{
	[XmlRoot(ElementName = "quiniela")]
	public class Quiniela
	{
		/// <summary>
		/// Each repeated partit child element becomes one list entry, in document order.
		/// </summary>
		[XmlElement(ElementName = "partit")]
		public List<Partit> Partit { get; set; }
		[XmlAttribute(AttributeName = "jornada")]
		public string Jornada { get; set; }
		[XmlAttribute(AttributeName = "temporada")]
		public string Temporada { get; set; }
		[XmlAttribute(AttributeName = "recaudacion")]
		public string Recaudacion { get; set; }
		[XmlAttribute(AttributeName = "el15")]
		public string El15 { get; set; }
		[XmlAttribute(AttributeName = "el14")]
		public string El14 { get; set; }
		[XmlAttribute(AttributeName = "el13")]
		public string El13 { get; set; }
		[XmlAttribute(AttributeName = "el12")]
		public string El12 { get; set; }
		[XmlAttribute(AttributeName = "el11")]
		public string El11 { get; set; }
		[XmlAttribute(AttributeName = "el10")]
		public string El10 { get; set; }
		[XmlAttribute(AttributeName = "apuesta")]
		public string Apuesta { get; set; }
    }
}
