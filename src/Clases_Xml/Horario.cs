/*
 * Holds one round's match schedule as XML-serializable data and computes how long until its
 * matches start. A schedule is either read from a "horario" element or built by the two-argument
 * constructor with fifteen default matches. The timing methods take a DatosGlobales, whose
 * CombinacionGanadora has one character per match, and a current time. A match whose character is
 * '-' counts as still to come. They turn three-letter Spanish day codes into a Saturday-first
 * index through StringToInt, find today's first match order through OrdenSiEnDiasDeJuego, and add
 * a whole-day offset to today's date at each "HH:MM" hour.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Peldenix
{
    /// <summary>
    /// The element and attribute names here fix the XML shape: a root "horario", repeated "partido"
    /// children and "jornada"/"temporada" attributes. Renaming them breaks reading existing files.
    /// </summary>
    [XmlRoot(ElementName = "horario")]
    public class Horario
    {
        /// <summary>
        /// Matches are kept in list order, and OrdenSiEnDiasDeJuego and HoraStringToTimeSpan depend
        /// on that order rather than on each match's numbers. The parameterless constructor leaves
        /// this null until deserialization fills it.
        /// </summary>
        [XmlElement(ElementName = "partido")]
        public List<Partido> Partido { get; set; }
        [XmlAttribute(AttributeName = "jornada")]
        public string Jornada { get; set; }
        [XmlAttribute(AttributeName = "temporada")]
        public string Temporada { get; set; }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor.
        /// </summary>
        public Horario() { }
        public Horario(string Jornada, string Temporada)
        {
            this.Jornada = Jornada;
            this.Temporada = Temporada;
            this.Partido = new List<Partido>();
            // Builds seven Saturday matches for x = 1..7 at 11:00 to 17:00 (10+x), passing x as
            // both the first and the last argument.
            for (int x = 1; x < 8; x++)
            {
                this.Partido.Add(new Partido(x.ToString(), "SAB", (10+x).ToString() + ":00", x.ToString()));
            }
            // Then adds eight Sunday matches for x = 8..15 at 11:00 to 18:00 (3+x), fifteen in
            // total. Every hour has two digits, so the fixed-position "HH:MM" parsing elsewhere
            // works.
            for (int x = 8; x < 16; x++)
            {
                this.Partido.Add(new Partido(x.ToString(), "DOM", (3+x).ToString() + ":00", x.ToString()));
            }
        }

        /// <summary>
        /// With more than five time slots the hour is split over two lines, so "11:00" becomes
        /// "11h", a newline, then "00". Five or fewer slots leave it unchanged.
        /// </summary>
        public static string formatoHora (string hora, int franjasH) {
            if (franjasH <= 5)
            {
                return hora;
            }
            else
            {
                return hora.Replace(":", "h\n");
            }
        }

        /// <summary>
        /// Returns the highest Orden among the matches, or 1 if the list is empty; with the default
        /// constructor this is 15. Every Orden must parse as an integer or int.Parse throws.
        /// </summary>
        public int franjasHorarias()
        {
            int maximaOrden;
            maximaOrden = 1;   // Garantizando un mínimo 1
            foreach (Partido p in this.Partido)
            {
                if (int.Parse(p.Orden) > maximaOrden)
                    maximaOrden = int.Parse(p.Orden);
            }
            return maximaOrden;
        }

        /// <summary>
        /// Maps the weekday to the three-letter code used in each match's Dia. The empty-string
        /// fallback is reached only for values outside the seven weekdays.
        /// </summary>
        public static string DateTimeToString(DateTime dt)
        {
            if (dt.DayOfWeek == DayOfWeek.Sunday)
                return "DOM";
            if (dt.DayOfWeek == DayOfWeek.Saturday)
                return "SAB";
            if (dt.DayOfWeek == DayOfWeek.Friday)
                return "VIE";
            if (dt.DayOfWeek == DayOfWeek.Thursday)
                return "JUE";
            if (dt.DayOfWeek == DayOfWeek.Wednesday)
                return "MIE";
            if (dt.DayOfWeek == DayOfWeek.Tuesday)
                return "MAR";
            if (dt.DayOfWeek == DayOfWeek.Monday)
                return "LUN";
            return String.Empty;
        }

        /// <summary>
        /// Any string other than the six listed codes, including "LUN", yields Monday.
        /// </summary>
        public static DayOfWeek StringToDayOfWeek(string s)
        {
            if (s == "DOM")
                return DayOfWeek.Sunday;
            if (s == "SAB")
                return DayOfWeek.Saturday;
            if (s == "VIE")
                return DayOfWeek.Friday;
            if (s == "JUE")
                return DayOfWeek.Thursday;
            if (s == "MIE")
                return DayOfWeek.Wednesday;
            if (s == "MAR")
                return DayOfWeek.Tuesday;
            return DayOfWeek.Monday;
        }

        /// <summary>
        /// Orders the week from Saturday: SAB 0, DOM 1, LUN 2 through VIE 6, and -1 for anything
        /// unknown. Subtracting two results gives a day offset, so DOM minus SAB is 1.
        /// </summary>
        public static int StringToInt(string s)
        {
            if (s == "DOM")
                return 1;
            if (s == "SAB")
                return 0;
            if (s == "VIE")
                return 6;
            if (s == "JUE")
                return 5;
            if (s == "MIE")
                return 4;
            if (s == "MAR")
                return 3;
            if (s == "LUN")
                return 2;
            return -1;
        }

        /// <summary>
        /// Returns TimeSpan.MinValue once fifteen matches are played. Otherwise it returns the span
        /// from dtAhora to the start of the lowest-Orden match whose character is '-', and that
        /// span may be negative.
        /// </summary>
        public TimeSpan TimeToProximoPartidoComience(DatosGlobales datosGlobales, DateTime dtAhora)
        {
            int proximaOrden = 99, siguienteOrden = 99, diaProxPartido = 0, horasProxPart, minProxPart;
            String strProxDia = "", strProxHora = "";

            if (datosGlobales.PartidosJugados == 15)
                return TimeSpan.MinValue;
            else
            {
                int franjasH = this.franjasHorarias();  // P.ej. franjasH = 7
                int diaDeHoy;   // Sólo vale si hoy es uno de los días de juego. Si no es ninguno, diaDeHoy = -1.

                // Each match's Num indexes CombinacionGanadora at Num - 1, so that string must
                // have a character for every Num.
                foreach (Partido p in this.Partido)
                {
                    if (Int32.Parse(p.Orden) < proximaOrden && datosGlobales.CombinacionGanadora[Int32.Parse(p.Num) - 1] == '-')
                    {
                        siguienteOrden = proximaOrden;
                        proximaOrden = Int32.Parse(p.Orden);
                        strProxDia = p.Dia;
                        strProxHora = p.Hora;
                        diaProxPartido = Int32.Parse(p.Orden);
                    }
                    if (Int32.Parse(p.Orden) < siguienteOrden && Int32.Parse(p.Orden) > proximaOrden && datosGlobales.CombinacionGanadora[Int32.Parse(p.Num) - 1] == '-')
                    {
                        siguienteOrden = Int32.Parse(p.Orden);
                    }
                }
                
                int siguienteDiaSem = StringToInt(strProxDia);  // strProxDia: "DOM","SAB",...
                // This is the Orden of today's first listed match, or -1 when today is not one of
                // the schedule's days.
                diaDeHoy = OrdenSiEnDiasDeJuego(dtAhora);

                // A round with nothing played is treated like a match day, so the offset can wrap
                // forward from today.
                if (diaDeHoy > -1 || datosGlobales.PartidosJugados == 0)
                {
                    int diferenciaDias = siguienteDiaSem - StringToInt(DateTimeToString(dtAhora));

                    // Example: on Friday 20:00 with nothing played and the next match on Saturday
                    // at 11:00, diaDeHoy is -1 and the difference is 0 - 6 = -6. Orden 1 is >= -1,
                    // so the offset becomes 1, giving Saturday 11:00 and a span of 15 hours. When
                    // the next match's Orden is below today's first, the offset is pulled back a
                    // week instead.
                    if (diaProxPartido >= diaDeHoy)    // Si hoy aún quedan franjas hasta la final [O si no habían días en día de juego y aún quedan 15 partidos por jugar]
                    {
                        if (diferenciaDias < 0)
                            diferenciaDias += 7;
                    }
                    else
                        if (diferenciaDias > 0)
                            diferenciaDias -= 7;

                    // Hour and minute are read from fixed positions, so Hora must be in "HH:MM"
                    // form.
                    horasProxPart = Int32.Parse(strProxHora.Substring(0, 2));
                    minProxPart = Int32.Parse(strProxHora.Substring(3, 2));
                    DateTime w = (new DateTime(dtAhora.Year, dtAhora.Month, dtAhora.Day, horasProxPart, minProxPart, 0) + new TimeSpan(diferenciaDias, 0, 0, 0));

                    return w - dtAhora;
                }
                else
                {
                    // Off a match day with some matches played, any positive offset is moved a
                    // week back. The target then falls on or before today's weekday, and the span
                    // can be negative.
                    int diferenciaDias = siguienteDiaSem - StringToInt(DateTimeToString(dtAhora));
                    if (diferenciaDias > 0)
                        diferenciaDias -= 7;

                    horasProxPart = Int32.Parse(strProxHora.Substring(0, 2));
                    minProxPart = Int32.Parse(strProxHora.Substring(3, 2));
                    DateTime w2 = (new DateTime(dtAhora.Year, dtAhora.Month, dtAhora.Day, horasProxPart, minProxPart, 0) + new TimeSpan(diferenciaDias, 0, 0, 0));

                    return w2 - dtAhora;
                }
            }
        }


        // En caso de partidosJugados == 15, se devuelve una lista vacía.
        public List<TimeSpan> TimeToProximosPartidosComiencen(DatosGlobales datosGlobales, DateTime dtAhora)
        {
            // Computes a span for every match, played or not, comparing each match's own Dia and
            // Orden with today's first Orden.
            int proximaOrden = 99, siguienteOrden = 99, diaProxPartido = 0, siguienteDiaSem;
            String strProxDia = "", strSiguienteDia = "", strProxHora = "";

            List<TimeSpan> getTS = new List<TimeSpan>();

            // Returns before any match's TScomience is touched.
            if (datosGlobales.PartidosJugados == 15)
                return getTS;
            else
            {
                franjasHorarias();

                foreach (Partido p in this.Partido)   // Buscar el próximo día de juego
                {
                    if (Int32.Parse(p.Orden) < proximaOrden && datosGlobales.CombinacionGanadora[Int32.Parse(p.Num) - 1] == '-')
                    {
                        siguienteOrden = proximaOrden;
                        proximaOrden = Int32.Parse(p.Orden);
                        strProxDia = p.Dia;
                        strProxHora = p.Hora;
                        diaProxPartido = Int32.Parse(p.Orden);
                    }
                    if (Int32.Parse(p.Orden) < siguienteOrden && Int32.Parse(p.Orden) > proximaOrden && datosGlobales.CombinacionGanadora[Int32.Parse(p.Num) - 1] == '-')
                    {
                        siguienteOrden = Int32.Parse(p.Orden);
                        strSiguienteDia = p.Dia;
                    }
                }

                siguienteDiaSem = StringToInt(strProxDia);  // strProxDia: "DOM","SAB",...
                int hoy = OrdenSiEnDiasDeJuego(dtAhora);

                if (hoy > -1 || datosGlobales.PartidosJugados == 0)
                {
                    foreach (Partido p in this.Partido) // Calcular el TimeSpan de TODOS los próximos partidos
                    {
                        int diferenciaDias = StringToInt(p.Dia) - StringToInt(DateTimeToString(dtAhora));

                        // Example with the default schedule on Sunday 12:00 (hoy 8): a Sunday
                        // 13:00 match with Orden 10 gets offset 0 and a span of +1 hour. A
                        // Saturday match with Orden 3 has offset 0 - 1 = -1, which is kept, so its
                        // span points back to yesterday and is negative.
                        if (Int32.Parse(p.Orden) >= hoy)          // Partidos que quedan hoy cuando ya se ha jugado el primero del día
                        {
                            if (diferenciaDias < 0)
                                diferenciaDias += 7;
                        }
                        else
                            if (diferenciaDias > 0)
                                diferenciaDias -= 7;              // diferenciaDias puede ser negativo, pero interesa para el cálculo

                        int horasProx = Int32.Parse(p.Hora.Substring(0, 2));
                        int minProx = Int32.Parse(p.Hora.Substring(3, 2));
                        DateTime w = (new DateTime(dtAhora.Year, dtAhora.Month, dtAhora.Day, horasProx, minProx, 0) + new TimeSpan(diferenciaDias, 0, 0, 0));
                        // The span is stored on the match as well as in the returned list, and the
                        // list follows Partido order.
                        p.TScomience = (w - dtAhora);
                        getTS.Add(w - dtAhora);
                    }
                    return getTS;
                }
                else
                {
                    // Uses the same rule as the single-match method: positive offsets move back a
                    // week.
                    foreach (Partido p in this.Partido) // Calcular el TimeSpan de TODOS los próximos partidos
                    {
                        int diferenciaDias = StringToInt(p.Dia) - StringToInt(DateTimeToString(dtAhora));

                        if (diferenciaDias > 0)
                            diferenciaDias -= 7;

                        int horasProx = Int32.Parse(p.Hora.Substring(0, 2));
                        int minProx = Int32.Parse(p.Hora.Substring(3, 2));
                        DateTime w = (new DateTime(dtAhora.Year, dtAhora.Month, dtAhora.Day, horasProx, minProx, 0) + new TimeSpan(diferenciaDias, 0, 0, 0));
                        p.TScomience = (w - dtAhora);
                        getTS.Add(w - dtAhora);
                    }
                    return getTS;
                }

            }
        }

        /// <summary>
        /// Si el día de la semana de dt es uno de los días de juego de la jornada,
        /// nos indica el ORDEN del primer partido de ese día.
        /// </summary>
        /// <param name="dt"></param>
        /// <returns>
        /// El orden del primer partido de ese día, o -1 si no es uno de los días de juego
        /// </returns>
        public int OrdenSiEnDiasDeJuego(DateTime dt)
        {
            // Takes the first match in list order whose Dia matches. If the list is not sorted by
            // Orden, this can return a later Orden than the day's earliest.
            foreach (Partido p in this.Partido)
            {
                if (p.Dia == DateTimeToString(dt))
                    return Int32.Parse(p.Orden);
            }
            return -1;
        }

        /// <summary>
        /// num is a 1-based list position, not a match's Num field. A num outside 1..Count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public TimeSpan HoraStringToTimeSpan(int num)
        {
            // 'num' pueden ser valores de 1 a 15
            return new TimeSpan (Int32.Parse(this.Partido[num - 1].Hora.Substring(0, 2)), 
                Int32.Parse(this.Partido[num - 1].Hora.Substring(3, 2)), 0);
        }
    }       
}
