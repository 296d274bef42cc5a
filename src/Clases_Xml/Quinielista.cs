/*
 * Root "quinielista" document holding a list of quiniela entries and an error attribute kept as
 * raw text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Peldenix
{
	[XmlRoot(ElementName = "quinielista")]
	public class Quinielista
	{
		[XmlElement(ElementName = "quiniela")]
		public List<Quiniela> Quiniela { get; set; }
		[XmlAttribute(AttributeName = "error")]
		public string Error { get; set; }
	}
}
