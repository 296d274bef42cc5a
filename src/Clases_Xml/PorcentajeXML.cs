/*
 * Root wrapper for a single porcentajes element. Its error flag only forwards
 * Porcentajes.TieneErrores, so it throws if that element is null.
 */
using System.Xml.Serialization;

namespace Peldenix
{
	[XmlRoot(ElementName = "quinielista")]
	public class PorcentajeXML
	{
		[XmlElement(ElementName = "porcentajes")]
		public Porcentajes Porcentajes { get; set; }

		public bool TieneErrores
		{
			get
			{
				if (Porcentajes.TieneErrores)
				{
					return true;
				}
				return false;
			}

			set
			{
			} 
		}

	}
}
