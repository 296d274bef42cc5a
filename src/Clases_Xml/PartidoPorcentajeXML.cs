/*
 * Maps one "partido" element of percentage data to raw string attributes. TieneErrores parses
 * those strings and checks that they add up to a plausible total. Match "15" is checked on its
 * eight split percentages, and every other match is checked on its 1, X and 2 percentages.
 */
using System.Xml.Serialization;
using System.Globalization;

namespace Peldenix
{
	[XmlRoot(ElementName = "partido")]
	public class PartidoPorcentajeXML
	{
		[XmlAttribute(AttributeName = "num")]
		public string Num { get; set; }
		[XmlAttribute(AttributeName = "local")]
		public string Local { get; set; }
		[XmlAttribute(AttributeName = "visitante")]
		public string Visitante { get; set; }
		[XmlAttribute(AttributeName = "porc_1")]
		public string Porc_1 { get; set; }
		[XmlAttribute(AttributeName = "porc_X")]
		public string Porc_X { get; set; }
		[XmlAttribute(AttributeName = "porc_2")]
		public string Porc_2 { get; set; }

		[XmlAttribute(AttributeName = "porc_15L_0")]
		public string Porc_15L_0 { get; set; }
		[XmlAttribute(AttributeName = "porc_15L_1")]
		public string Porc_15L_1 { get; set; }
		[XmlAttribute(AttributeName = "porc_15L_2")]
		public string Porc_15L_2 { get; set; }
		[XmlAttribute(AttributeName = "porc_15L_M")]
		public string Porc_15L_M { get; set; }

		[XmlAttribute(AttributeName = "porc_15V_0")]
		public string Porc_15V_0 { get; set; }
		[XmlAttribute(AttributeName = "porc_15V_1")]
		public string Porc_15V_1 { get; set; }
		[XmlAttribute(AttributeName = "porc_15V_2")]
		public string Porc_15V_2 { get; set; }
		[XmlAttribute(AttributeName = "porc_15V_M")]
		public string Porc_15V_M { get; set; }

		/// <summary>
		/// Adds each parsed percentage times 100 and accepts totals within one point of the
		/// expected sum. For example, 45.5, 30 and 24.5 give 10000, which lies inside 9900..10100,
		/// so the result is false.
		/// </summary>
		public bool TieneErrores
		{
			get
			{
				double suma = 0;
				// Match 15 has two groups of four values, so the accepted total is 200 ± 1 instead
				// of 100 ± 1.
				if(this.Num == "15")
				{
					// Invariant culture means a dot is the decimal separator. A null, empty or
					// unparsable attribute throws instead of counting as an error.
					suma += 100 * double.Parse(Porc_15L_0, CultureInfo.InvariantCulture);
                    suma += 100 * double.Parse(Porc_15L_1, CultureInfo.InvariantCulture);
                    suma += 100 * double.Parse(Porc_15L_2, CultureInfo.InvariantCulture);
                    suma += 100 * double.Parse(Porc_15L_M, CultureInfo.InvariantCulture);
                    suma += 100 * double.Parse(Porc_15V_0, CultureInfo.InvariantCulture);
                    suma += 100 * double.Parse(Porc_15V_1, CultureInfo.InvariantCulture);
                    suma += 100 * double.Parse(Porc_15V_2, CultureInfo.InvariantCulture);
                    suma += 100 * double.Parse(Porc_15V_M, CultureInfo.InvariantCulture);
                    if (suma >= 199 * 100 && suma <= 201 * 100)
					{
					   return false;
					}
				}
				else
                {
                    suma += 100 * double.Parse(Porc_1, CultureInfo.InvariantCulture);
                    suma += 100 * double.Parse(Porc_X, CultureInfo.InvariantCulture);
                    suma += 100 * double.Parse(Porc_2, CultureInfo.InvariantCulture);
                    if (suma >= 99 * 100 && suma <= 101 * 100)
					{
						return false;
					}
				}

				return true;
			}

			// Any value assigned is discarded, including one assigned during deserialization, so
			// the getter always recomputes from the percentages.
			set
			{
			}
		}

	}


}
