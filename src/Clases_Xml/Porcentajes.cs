/*
 * Groups the per-match percentage rows of one jornada and temporada.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Peldenix
{
	[XmlRoot(ElementName = "porcentajes")]
	public class Porcentajes
	{
		[XmlElement(ElementName = "partido")]
		public List<PartidoPorcentajeXML> PartidoPorcentajeXML { get; set; }
		[XmlAttribute(AttributeName = "jornada")]
		public string Jornada { get; set; }
		[XmlAttribute(AttributeName = "temporada")]
		public string Temporada { get; set; }
		[XmlAttribute(AttributeName = "activo")]
		public string Activo { get; set; }

		public bool TieneErrores
		{
			get
			{
				// Stops at the first row that fails its sum check. An empty list reports no
				// errors, and a parse exception from any row propagates to the caller.
				foreach(PartidoPorcentajeXML p in this.PartidoPorcentajeXML)
				{
					if(p.TieneErrores)
					{
						return true;
					}
				}

				return false;

			}

			set
			{

			}
		}
    }
}
