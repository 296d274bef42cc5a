/*
 * Builds the "quiniela" XML document written for a multiple bet. The constructor takes the columns
 * from a Multiple and the jornada and temporada from DatosGlobales. It derives the schedule and
 * the column count from those values and fills display options with fixed strings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Peldenix
{
	[XmlRoot(ElementName = "quiniela")]
	public class QuinielaCombis
	{
		[XmlElement(ElementName = "horario")]
		public Horario Horario { get; set; }
		[XmlElement(ElementName = "columna")]
		public List<string> Columna { get; set; }
		[XmlAttribute(AttributeName = "temporada")]
		public string Temporada { get; set; }
		[XmlAttribute(AttributeName = "jornada")]
		public string Jornada { get; set; }
		[XmlAttribute(AttributeName = "columnas")]
		public string Columnas { get; set; }
		[XmlAttribute(AttributeName = "titulo")]
		public string Titulo { get; set; }
		[XmlAttribute(AttributeName = "colorTitTab")]
		public string ColorTitTab { get; set; }
		[XmlAttribute(AttributeName = "colorTitEst")]
		public string ColorTitEst { get; set; }
		[XmlAttribute(AttributeName = "colorBorTab")]
		public string ColorBorTab { get; set; }
		[XmlAttribute(AttributeName = "termometro")]
		public string Termometro { get; set; }
		[XmlAttribute(AttributeName = "conEstimacion")]
		public string ConEstimacion { get; set; }
		[XmlAttribute(AttributeName = "conContador")]
		public string ConContador { get; set; }
		[XmlAttribute(AttributeName = "conEstimacionMjCo")]
		public string ConEstimacionMjCo { get; set; }


	    /// <summary>
	    /// XmlSerializer needs a public parameterless constructor to create instances while
	    /// deserializing.
	    /// </summary>
	    public QuinielaCombis()
	    {

	    }

        /// <summary>
        /// Fills every property from the two arguments plus fixed display values, so the object is
        /// ready to serialize without further setup.
        /// </summary>
        public QuinielaCombis(Multiple multiple, DatosGlobales dg)
        {
            this.Columna = multiple.ACombinaciones();
            this.Temporada = (dg.Temporada).ToString();
            this.Jornada = (dg.Jornada).ToString();
			// Runs after Jornada and Temporada are set because Horario is built from those two
			// strings.
			this.Horario = new Horario(this.Jornada, this.Temporada);
            // Derived from the list just produced, so it always matches the number of columna
            // elements. For example, 12 combinations give "12".
            this.Columnas = (this.Columna.Count).ToString();
            this.Titulo = "Multiple";
            this.ColorTitTab = "PaleTurquoise";
            this.ColorTitEst = "grey";
            this.ColorBorTab = "SteelBlue";
            // Options are written as the literal strings "SI" or "NO", not as booleans.
            this.Termometro = "SI";
            this.ConEstimacion = "SI";
            this.ConContador = "NO";
            this.ConEstimacionMjCo = "SI";
        }
	}


}
