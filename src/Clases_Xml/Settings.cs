/*
 * Stores the app's settings as one SQLite-net table row: the data endpoints, the user name and
 * password, and schedule and column preferences. The constructor fills default URL templates whose
 * {n} placeholders are completed later with string.Format. Two methods compare the stored
 * credentials with fixed pairs to unlock extra modes. Static dictionaries map display names to the
 * endpoint templates that can be chosen for each setting.
 */
using System;
using System.Collections.Generic;
using SQLite;


namespace Peldenix
{

    public class Settings
    {

        /// <summary>
        /// SQLite-net makes this the row key and assigns it on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public Int64 ID { get; set; }

        /// <summary>
        /// SQLite-net maps each public property to a column of the same name.
        /// </summary>
        public string UrlColumnasJugadas { get; set; }
    
        public string UrlColumnasJugadasE8 { get; set; }

        public string UrlDatosJornada { get; set; }

        public string UrlPorcentajeLAE { get; set; }

        public string UrlPorcentajeBF { get; set; }

		public string UrlDatosUsuarios { get; set; }

        public string UrlResultadosParciales { get; set; }

        public string UrlResultadosParciales2 { get; set; }

		public string Usuario { get; set; }

		public string Password { get; set; }

        /// <summary>
        /// Defaults to 0 in the constructor.
        /// </summary>
        public int NoJugadosForzados { get; set; }

        public int Hora { get; set; }
        public int Minutos { get; set; }

        public string Multiple { get; set; }

        public string Simples { get; set; }

        public int NumColumnasSimples { get; set; }
        public int JornadaColumnasSimples { get; set; }
        public int TemporadaColumnasSimples { get; set; }

        /// <summary>
        /// Values assigned after construction, for example values loaded from storage, replace
        /// these defaults.
        /// </summary>
        public Settings()
        {
            UrlColumnasJugadas = "http://quinielas-datos.example/quiniela/xml/ColumnasJugadas.xml";
            UrlColumnasJugadasE8 = "http://quinielas-datos.example/quiniela/xml/ColumnasJugadasE8.xml";
            // Takes a single {0} placeholder.
            UrlDatosJornada = "https://quinielista.es/xml2/jornada.asp?jornada={0}";
            // The {0} placeholder receives the jornada and {1} receives the temporada, in that
            // order. The templates in the percentage dictionaries below use the same order.
            UrlPorcentajeLAE = "http://quinielas-datos.example/quiniela/xml/porcentajes_edu.php?jor={0}&temp={1}&tipo=porcentajes_lae";
            UrlPorcentajeBF = "http://quinielas-datos.example/quiniela/xml/porcentajes_edu.php?jor={0}&temp={1}&tipo=porcentajes_tecnicos";
            UrlDatosUsuarios = "http://quinielas-datos.example/quiniela/xml/Usuarios.xml";
            UrlResultadosParciales = "https://www.quiniela15.com/resultados-quiniela/{0}";
            // Needs three format arguments, filled into {0}, {1} and {2} in order.
            UrlResultadosParciales2 = "https://www.combinacionganadora.com/quiniela/{0}-{1}/jornada-{2}";
            
            // Empty credentials make both ModoDebug and ModoSettings return false until the user
            // fills them in.
            Usuario = "";
            Password = "";
            NoJugadosForzados = 0;

            Hora = 0;
            Minutos = 0;
        }

        /// <summary>
        /// Returns true only when both the user name and the password equal one fixed pair.
        /// </summary>
        public bool ModoDebug()
        {
            if(Password == "debug" && Usuario == "garrevia")
            { 
                return true;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this accepts either of two complete pairs.
        /// Every pair accepted by ModoDebug also passes here.
        /// </summary>
        public bool ModoSettings()
        {
            if(Password == "peldenix" && Usuario == "peldenix" || Password == "debug" && Usuario == "garrevia")
            { 
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a new dictionary on every call, so callers may change it freely. Keys are display
        /// names and values are full URLs. The "URL PERSONALIZADA" entry maps to an empty string.
        /// </summary>
        public static Dictionary<string, string> DiccionarioNameToUrlColsJugs()
        {
            return new Dictionary<string, string>()
            {
                    {"quinielas-datos.example",                        "http://quinielas-datos.example/quiniela/xml/ColumnasJugadas.xml" },
                    {"columnas-espejo.example",               "http://columnas-espejo.example/xml/ColumnasJugadas.xml" },
                    {"quinielas-datos.example/minisistemistas ",       "http://quinielas-datos.example/quiniela/xml/ColumnasJugadasMiniSistemistas.xml" },
                    {"quinielas-datos.example/sistemistas",            "http://quinielas-datos.example/quiniela/xml/ColumnasJugadasSistemistas.xml" },
                    {"esy.es/minisistemistas",          "http://columnas-espejo.example/xml/ColumnasJugadasMiniSistemistas.xml" },
                    {"esy.es/sistemistas",              "http://columnas-espejo.example/xml/ColumnasJugadasSistemistas.xml" },
                    {"URL PERSONALIZADA",               "" },
            };
        }

        /// <summary>
        /// Has the same keys as the previous dictionary, each pointing to the E8 variant of its
        /// file.
        /// </summary>
        public static Dictionary<string, string> DiccionarioNameToUrlColsJugsE8()
        {
            return new Dictionary<string, string>()
            {
                    {"quinielas-datos.example",                        "http://quinielas-datos.example/quiniela/xml/ColumnasJugadasE8.xml" },
                    {"columnas-espejo.example",               "http://columnas-espejo.example/xml/ColumnasJugadasE8.xml" },
                    {"quinielas-datos.example/minisistemistas ",       "http://quinielas-datos.example/quiniela/xml/ColumnasJugadasMiniSistemistasE8.xml" },
                    {"quinielas-datos.example/sistemistas",            "http://quinielas-datos.example/quiniela/xml/ColumnasJugadasSistemistasE8.xml" },
                    {"esy.es/minisistemistas",          "http://columnas-espejo.example/xml/ColumnasJugadasMiniSistemistasE8.xml" },
                    {"esy.es/sistemistas",              "http://columnas-espejo.example/xml/ColumnasJugadasSistemistasE8.xml" },
                    {"URL PERSONALIZADA",               "" },
            };
        }

        /// <summary>
        /// Every non-empty template needs the jornada as {0} and the temporada as {1}.
        /// </summary>
        public static Dictionary<string, string> DiccionarioNameToUrlPorcentajeLAE()
        {
            return new Dictionary<string, string>()
            {
                    {"LAE > quinielas-datos.example",            "http://quinielas-datos.example/quiniela/xml/porcentajes.php?jor={0}&temp={1}&tipo=lae" },
                    {"LAE > columnas-espejo.example",   "http://columnas-espejo.example/xml/porcentajes.php?jor={0}&temp={1}&tipo=lae" },
                    {"LAE > Marca1x2",            "http://marca1x2.com/xml2/porcentajes_lae.asp?jornada={0}&temporada={1}" },
                    {"LAE > Quinielista",         "https://www.quinielista.es/xml2/porcentajes_lae.asp?jornada={0}&temporada={1}" },
                    {"URL PERSONALIZADA",         "" },
            };
        }

        /// <summary>
        /// Uses the same key layout and placeholder order as the LAE dictionary.
        /// </summary>
        public static Dictionary<string, string> DiccionarioNameToUrlPorcentajeBF()
        {
            return new Dictionary<string, string>()
            {
                    {"BF > quinielas-datos.example",           "http://quinielas-datos.example/quiniela/xml/porcentajes.php?jor={0}&temp={1}&tipo=betfair" },
                    {"BF > columnas-espejo.example",  "http://columnas-espejo.example/xml/porcentajes.php?jor={0}&temp={1}&tipo=betfair" },
                    {"BF > Marca1x2",           "http://marca1x2.com/xml2/porcentajes_betfair.asp?jornada={0}&temporada={1}" },
                    {"BF > Quinielista",        "https://www.quinielista.es/xml2/porcentajes_betfair.asp?jornada={0}&temporada={1}" },
                    {"URL PERSONALIZADA",        "" },
            };
        }
    }
}
