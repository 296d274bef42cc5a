/*
 * Holds one match's schedule entry from a "partido" XML element, with number, day, time and order
 * kept as raw attribute strings. Two extra properties are excluded from XML and are filled only at
 * run time.
 */
using System;
using System.Xml.Serialization;

namespace Peldenix
{
	[XmlRoot(ElementName = "partido")]
	public class Partido
	{
		[XmlAttribute(AttributeName = "num")]
		public string Num { get; set; }
		[XmlAttribute(AttributeName = "dia")]
		public string Dia { get; set; }
		[XmlAttribute(AttributeName = "hora")]
		public string Hora { get; set; }
		[XmlAttribute(AttributeName = "orden")]
		public string Orden { get; set; }

        /// <summary>
        /// Excluded from serialization, so it keeps its default value until code assigns it.
        /// </summary>
        [XmlIgnore]
        public TimeSpan TScomience { get; set; }

        [XmlIgnore]
        public bool EsSiguiente { get; set; }

		public Partido()
		{
		}

		public Partido(string Num, string Dia, string Hora, string Orden)
		{
            this.Num = Num;
            this.Dia = Dia;
            this.Hora = Hora;
            this.Orden = Orden;
		}
	}
}
