/*
 * Maps one "partit" element to string properties: the match number, the two team attributes, the
 * pt1, ptX and pt2 attributes and "sig". None of them is parsed or validated.
 */
using System.Xml.Serialization;

namespace Peldenix
{
	[XmlRoot(ElementName = "partit")]
	public class Partit
	{
		[XmlAttribute(AttributeName = "num")]
		public string Num { get; set; }
		[XmlAttribute(AttributeName = "equipo1")]
		public string Equipo1 { get; set; }
		[XmlAttribute(AttributeName = "equipo2")]
		public string Equipo2 { get; set; }
		[XmlAttribute(AttributeName = "pt1")]
		public string Pt1 { get; set; }
		[XmlAttribute(AttributeName = "ptX")]
		public string PtX { get; set; }
		[XmlAttribute(AttributeName = "pt2")]
		public string Pt2 { get; set; }
		[XmlAttribute(AttributeName = "sig")]
		public string Sig { get; set; }
	}
}
