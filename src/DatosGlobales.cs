/*
 * Holds the shared state for one quiniela matchday. It downloads four XML feeds (played columns,
 * matchday results and prizes, and two sets of sign percentages) and deserializes them into the
 * download fields. It then turns them into hit counts, per-match sign tallies and estimated
 * prizes. GetAllData sets the order: main and E8 columns, results, BF percentages, LAE
 * percentages, and then, only when all four are loaded, it builds the winning combination, runs
 * ProcesarDatos and ProcesarDatosE8, and redraws the hit grid and timeline. Combinations are
 * 16-character strings: 14 signs '1', 'X', '2' or '-', then two characters for match 15; the int
 * arrays mirror them with codes 0 to 3 and -1 for '-'. CambiarGanadora, VaciarGanadora and
 * ReestablecerGanadoraReal edit CombinacionGanadora and re-run both processing passes, so every
 * derived array is rebuilt from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.Net.Http;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

using Xamarin.Forms;

namespace Peldenix
{
    // Clase que contiene los datos obtenidos de XMLs y calculados
    public class DatosGlobales
    {
        // Settings
        public Settings settings = new Settings();

        // Medidas
        public double ancho;
        public double alto;

        // Datos descargados
        public Quinielista quinielista;
        /// <summary>
        /// Played columns for the main game; each Columna entry is a 16-character combination
        /// compared against CombinacionGanadora, and its Jornada and Temporada take priority over
        /// quinielista when the matchday is derived.
        /// </summary>
        public QuinielaCombis quinielaCombis;
        /// <summary>
        /// E8 columns are compared only over their first 14 positions, where '-' marks a match left
        /// out of that column.
        /// </summary>
        public QuinielaCombis quinielaCombisE8;
        /// <summary>
        /// ProcesarDatos reads the first 14 PartidoPorcentajeXML entries of each percentage feed,
        /// one per match, with the 1, X and 2 values.
        /// </summary>
        public PorcentajeXML PorcentajesLAExml;
        public PorcentajeXML PorcentajesBFxml;
        public ResultadosParciales ResultadosParciales;

        // Precios Apuestas
        private const bool B_INCOMPLETAR = true;
        /// <summary>
        /// Working counter for Incompletar; Incompletar reloads it from settings.NoJugadosForzados
        /// on every call, so numIncompletar only seeds it in the constructor.
        /// </summary>
        public int actualNumIncompletar;
        public int numIncompletar = 3;
        public int incrementoIncompletar = 1;
        public bool repetir = true;

        // Simples
        public Multiple multiple = new Multiple();
        /// <summary>
        /// Filled by GetSimplesFromStringOfInts with one combination string per 8-character chunk
        /// of simplesStringOfInts.
        /// </summary>
        public List<string> simples = new List<string>();
        public string simplesStringOfInts = "";
        public string simpleActual;

        // Combinacion Ganadora
        public string CombinacionGanadoraWS = "----------------";       // Ultimo giro
        public string CombinacionGanadoraReal = "----------------";     // Combinacion definitiva de jornada finalizada
        public string CombinacionGanadora = "----------------";         // La que se asigna a ACTUAL
        /// <summary>
        /// Filled by CGaiCG or _CombinacionGanadora: positions 0 to 13 hold ResToInt codes (0, 1,
        /// 2, or -1 for '-'), positions 14 and 15 hold ResToIntP15 codes (0 to 3, or -1).
        /// </summary>
        public int[] iCombinacionGanadora = new int[16];
        public int[] iCombinacionGanadoraReal = new int[16];
        public int[] iCombinacionGanadoraWS = new int[16];

        // Columnas Jugadas
        public List<string> ColumnasMaxListado = new List<string>();        // Contiene todas las columnas de la jornada
        /// <summary>
        /// Duplicates are judged by EstaIncluida, which compares only the matches still '-' in
        /// CombinacionGanadora, so two columns that differ only in decided matches count once here
        /// but twice in ColumnasMaxListado.
        /// </summary>
        public List<string> ColumnasMax = new List<string>();               // Contiene las columnas jugadas con Max Aciertos De 14 (sin repetidas)
        List<string> ColumnasMaxE8 = new List<string>();
        /// <summary>
        /// Histogram indexed by hit count: index 15 means all 14 signs plus both match-15
        /// characters matched, as counted by NumAciertos.
        /// </summary>
        public int[] Aciertos = new int[16];
        public int[] AciertosE8 = new int[16];
        /// <summary>
        /// Counts E8 columns with at least one decided miss, indexed by their hit count; AciertosE8
        /// counts only the miss-free ones.
        /// </summary>
        public int[] AciertosConFallosE8 = new int[16];

        /// <summary>
        /// Histogram of played columns against the estimated column; CalcularAciertosColEst folds
        /// index 15 into 14, so 14 counts both.
        /// </summary>
        public int[] AciertosColEstimada = new int[16];
        /// <summary>
        /// Tally per match of how many columns played each sign: column 0 is '1', 1 is 'X', 2 is
        /// '2'; the E8 array adds column 3 for '-'.
        /// </summary>
        public int[,] SignosApostados = new int[14, 3];
        public int[,] SignosApostadosE8 = new int[14, 4];

        /// <summary>
        /// Set by ProcesarDatos from positions 14 and 15 of the first played column; stays "**"
        /// until then.
        /// </summary>
        public string P15Jugado = "**";

        // Datos Premios
        public int[] PremiosCent = new int[7];

        // Porcentajes LAE
        public int[,] PorcentajesLAE = new int[15, 3];
        // Porcentajes BF
        public double[,] PorcentajesBF = new double[15, 3];

        // Premios Estimados
        public int[] PremiosEstimadosCent = new int[7];
        /// <summary>
        /// Index i of PremiosEstimadosCent holds the estimate for 10 + i hits (0 to 4), index 6
        /// their sum; Estimar writes no value to index 5.
        /// </summary>
        public int[] AcertantesEstimados = new int[6];

        // Mis signos para los mejores aciertos actuales
        public int[,] SignosApostadosColsMaxAciertos = new int[14, 3];
        /// <summary>
        /// Both max-hit tallies are cleared whenever a higher hit count appears, so they only count
        /// signs of columns at the current maximum.
        /// </summary>
        public int[,] SignosApostadosColsMaxAciertosE8 = new int[14, 4];

        /// <summary>
        /// One entry per E8 column; miss-free columns store hits + 10 so they sort apart from
        /// columns with misses. List.Sort with no comparer needs ColumnaE8Orden to be comparable.
        /// </summary>
        public List<ColumnaE8Orden> ListaColsE8Orden = new List<ColumnaE8Orden>();

        //=================================================================================================================================
        // Constructor
        public DatosGlobales()
        {
            // Starts from the field default of 3; Incompletar replaces it with the settings value
            // once data loads.
            actualNumIncompletar = numIncompletar;
        }

        /// <summary>
        /// Copies the stored multiple, simple columns and their matchday from settings; simples
        /// keep their old value if the stored string is null or empty.
        /// </summary>
        public void ActualizarDeSettings()
        {
            multiple = new Multiple(settings.Multiple);
            GetSimplesFromStringOfInts(settings.Simples);
            JornadaColumnasSimples = settings.JornadaColumnasSimples;
        }

        /// <summary>
        /// Splits the string into 8-character chunks, each decoded by Simple into one combination;
        /// extra characters beyond a multiple of 8 are ignored, so a length of 20 gives 2 entries.
        /// Null or empty input leaves both the list and simplesStringOfInts as they were.
        /// </summary>
        public void GetSimplesFromStringOfInts(string s)
        {
            if (String.IsNullOrEmpty(s)) return;
            simplesStringOfInts = s;
            simples = new List<string>();
            for (int i = 0; i < s.Length/8; i++)
            {
                Simple simple = new Simple();
                simple.GetFromStringAndPosition(s, i);
                simples.Add(simple.ACombinacion());
            }
        }


        /// <summary>
        /// ParcialCargada: the combination on show is the last spin. ParcialDisponible: a last spin
        /// exists that differs from the final result.
        /// </summary>
        public bool ParcialCargada { get => CombinacionGanadora == CombinacionGanadoraWS; set { } }
        public bool ParcialDisponible { get => CombinacionGanadoraWS != CombinacionGanadoraReal && CombinacionGanadoraWS != "----------------"; set { } }

        /// <summary>
        /// Index into quinielista.Quiniela: with more than 2 entries it is Jornada - 1 (e.g.
        /// Jornada 12 gives 11) when a matchday is pinned or columns are loaded, else Count - 1,
        /// the last entry; otherwise 0. In the unpinned, no-columns case the Count branch avoids
        /// calling Jornada, whose getter calls back into PosJornada in that same state. Needs
        /// quinielista to be set.
        /// </summary>
        public int PosJornada { get => (quinielista.Quiniela.Count > 2) ? ((_Jornada > 0 || quinielaCombis != null) ? Jornada : quinielista.Quiniela.Count) - 1 : 0; set { } }
        public int NumColumnasMax { get => ColumnasMax.Count; set { } }

        /// <summary>
        /// True when the main and E8 downloads report the same matchday and season; ProcesarDatosE8
        /// does nothing otherwise.
        /// </summary>
        public bool CoincideJornadaE8 { get => (_JornadaPeldenix == _JornadaPeldenixE8 && _TemporadaPeldenix == _TemporadaPeldenixE8); set { } }

        // Jornada
        public int JornadaCargada
        {
            // Same chain as Jornada but ignores the _Jornada override, so it reports what the
            // loaded data holds.
            get => (quinielaCombis != null) ? int.Parse(quinielaCombis.Jornada) : (quinielista != null) ? int.Parse(quinielista.Quiniela[PosJornada].Jornada) : 0;
            set { }
        }
        /// <summary>
        /// 0 means no override; Jornada then derives from quinielaCombis, then from quinielista,
        /// then falls back to 0.
        /// </summary>
        private int _Jornada = 0;
        public int Jornada
        {
            get => (_Jornada > 0) ? _Jornada : (quinielaCombis != null) ? int.Parse(quinielaCombis.Jornada) : (quinielista != null) ? int.Parse(quinielista.Quiniela[PosJornada].Jornada) : 0;
            set => _Jornada = value;
        }
        public int JornadaPeldenix;
        /// <summary>
        /// Set by Descargar2_ResultadosJornada only when no played columns are loaded.
        /// </summary>
        private int _JornadaActual = 0;     // Actuall de LAE aunque no tenga Columnas jugadas
        private int _JornadaPeldenix = 0;      // Peldenix
        private int _JornadaPeldenixE8 = 0;

        // Resultados
        public bool Procesados = false;
        public bool ProcesadosE8 = false;
        /// <summary>
        /// Cargados also needs played columns; GetAllData runs processing only when it is true, and
        /// falls back to CargadaJornada for the status text.
        /// </summary>
        public bool Cargados { get => (quinielista != null && quinielaCombis != null && PorcentajesBFxml != null && PorcentajesLAExml != null); set { } }
        public bool CargadaJornada { get => (quinielista != null && PorcentajesBFxml != null && PorcentajesLAExml != null); set { } }
        /// <summary>
        /// GetAllData clears this on every exit path it reaches, including early returns after a
        /// failed download.
        /// </summary>
        public bool CargandoDatos = false;
        public int MaxAciertos;
        public int MaxAciertosE8;

        // Columnas Jugadas
        public int ColumnasJugadasXML { get => int.Parse(quinielaCombis.Columnas); set { } }
        public int ColumnasJugadas { get => quinielaCombis.Columna.Count; set { } }
        public int ColumnasJugadasE8 { get => quinielaCombisE8.Columna.Count; set { } }

        public int RecaudacionCent = 0;
        public int PrecioApuestaCent = 0;
        /// <summary>
        /// E.g. 100 columns at PrecioApuestaCent 75 gives 7500.
        /// </summary>
        public int TotalApostadoCent { get => ColumnasJugadas * PrecioApuestaCent; set { } }

        /// <summary>
        /// Multiplies, over decided matches only, the factor 2.6826957 × percentage / 100 for the
        /// sign that came out; e.g. a 50% sign contributes 1.34134785. Matches still at -1 are
        /// skipped, so with nothing decided the result is 1.
        /// </summary>
        public double ProbabilidadLAE
        {
            get
            {
                double probabilidad = 1;
                for (int i = 0; i < 14; i++)
                {
                    if (iCombinacionGanadora[i] > -1)
                        probabilidad *= 2.6826957 * PorcentajesLAE[i, iCombinacionGanadora[i]] / 100;
                }
                return probabilidad;
            }
            set { }
        }
        /// <summary>
        /// Same product as ProbabilidadLAE but with the BF percentages, so the two can be compared
        /// sign by sign.
        /// </summary>
        public double ProbabilidadBF
        {
            get
            {
                double probabilidad = 1;
                for (int i = 0; i < 14; i++)
                {
                    if (iCombinacionGanadora[i] > -1)
                        probabilidad *= 2.6826957 * PorcentajesBF[i, iCombinacionGanadora[i]] / 100;
                }
                return probabilidad;
            }
            set { }
        }
        /// <summary>
        /// Ratio of the two products times 100; with no decided matches both are 1 and the result
        /// is 100.
        /// </summary>
        public double RentabilidadSignos { get => 100 * ProbabilidadBF / ProbabilidadLAE; set { } }


        /// <summary>
        /// Zero until all 14 matches are decided; otherwise sums, for hit counts 10 to 14, the
        /// number of columns times the estimated prize, e.g. Aciertos[13] = 2 with
        /// PremiosEstimadosCent[3] = 5000 adds 10000.
        /// </summary>
        public int TotalPremiosEstimadosCent
        {
            get
            {
                if (PartidosJugados < 14) return 0;
                int totalCent = 0;
                for (int i = 0; i < 5; i++) totalCent += Aciertos[i + 10] * PremiosEstimadosCent[i];
                return totalCent;
            }
            set { }
        }

        /// <summary>
        /// Same sum as the estimate but with the published prizes in PremiosCent.
        /// </summary>
        public int TotalPremiosRealesCent
        {
            get
            {
                if (PartidosJugados < 14) return 0;
                int totalCent = 0;
                for (int i = 0; i < 5; i++) totalCent += Aciertos[i + 10] * PremiosCent[i];
                return totalCent;
            }
            set { }
        }

        /// <summary>
        /// Season from the columns, or else the last four characters of a "AAAA/BBBB" string, i.e.
        /// BBBB, taken by Substring(5, 4).
        /// </summary>
        public int TemporadaCargada
        {
            get => (quinielaCombis != null) ? int.Parse(quinielaCombis.Temporada) : (quinielista != null) ? int.Parse(quinielista.Quiniela[PosJornada].Temporada.Substring(5,4)) : 0;
            set { }
        }

        private int _Temporada = 0;
        public int Temporada
        {
            // _Temporada overrides when positive, as _Jornada does for Jornada.
            get => (_Temporada > 0) ? _Temporada : (quinielaCombis != null) ? int.Parse(quinielaCombis.Temporada) : (quinielista != null) ? int.Parse(quinielista.Quiniela[PosJornada].Temporada.Substring(5,4)) : 0;
            set => _Temporada = value;
        }

        private int _TemporadaActual = 0;     // Actuall de LAE aunque no tenga Columnas jugadas
        private int _TemporadaPeldenix = 0;      // Peldenix
        private int _TemporadaPeldenixE8 = 0;

        public int JornadaColumnasSimples = 0;
        public int TemporadaColumnasSimples = 0;


        /// <summary>
        /// Which entry of ColumnasMax fills the undecided matches for the prize estimate; every
        /// combination change and GetAllData reset it to 0, and EstimadaIzquierda/EstimadaDerecha
        /// move it within bounds.
        /// </summary>
        public int ordenColumnaEstimada;
        /// <summary>
        /// Decided matches, 0 to 15; 15 only when all 14 signs and match 15 are decided.
        /// </summary>
        public int PartidosJugados;
        /// <summary>
        /// ProcesoTrasCarga redraws the hit grid only when PartidosJugados differs from this; both
        /// start at 0, so a first load with nothing decided draws nothing.
        /// </summary>
        public int PartidosJugadosAnterior;

        /// <summary>
        /// pos 1 gives the home team; any other value gives Equipo2.
        /// </summary>
        public string Equipos(int partido, int pos) { return (pos == 1) ? quinielista.Quiniela[PosJornada].Partit[partido].Equipo1
                                                                        : quinielista.Quiniela[PosJornada].Partit[partido].Equipo2; }

        /// <summary>
        /// True once any of the prizes for 10 to 13 hits is non-zero; Incompletar sets them to "0"
        /// so this reads false afterwards.
        /// </summary>
        public bool EscrutinioRealizado { get => PremiosCent[0] > 0 || PremiosCent[1] > 0 || PremiosCent[2] > 0 || PremiosCent[3] > 0; set { } }

        //=================================================================================================================================
        // Inicializar Incompletar
        public void IncicializarIncompletar()
        {
            actualNumIncompletar = settings.NoJugadosForzados;
        }

        // Incompletar
        public void Incompletar()
        {
            // Reloads the count from settings each call. When it is positive, zeroes every prize
            // string and blanks the signs of the last N matches, counting down from index 13; N =
            // 2 clears matches 13 and 12. N must not exceed 14 or Partit[13 - i] goes below 0.
            // GetAllData calls this before _CombinacionGanadora so the blanked matches read as
            // '-'.
            actualNumIncompletar = settings.NoJugadosForzados;

            if (actualNumIncompletar > 0)
            {
                quinielista.Quiniela[PosJornada].El10 = "0";
                quinielista.Quiniela[PosJornada].El11 = "0";
                quinielista.Quiniela[PosJornada].El12 = "0";
                quinielista.Quiniela[PosJornada].El13 = "0";
                quinielista.Quiniela[PosJornada].El14 = "0";
                quinielista.Quiniela[PosJornada].El15 = "0";
            }

            for (int i = 0; i < actualNumIncompletar; i++) quinielista.Quiniela[PosJornada].Partit[13 - i].Sig = "";
            // Ends one below the settings value, or back at it when that was 0 (0 - 1 is reset
            // below).
            actualNumIncompletar--;

            if (actualNumIncompletar < 0)
            {
                actualNumIncompletar = settings.NoJugadosForzados;
            }

        }



        //=================================================================================================================================

        // Resultado Columna Máxima
        public int resultadoColumnaMax(int partido)
        {
            // Sign code of the currently estimated max column at the given match; needs
            // ColumnasMax to be non-empty.
            return ResToInt(ColumnasMax[ordenColumnaEstimada][partido]);
        }
        /// <summary>
        /// '1', 'X', '2' map to 0, 1, 2; any other character, '-' included, gives -1.
        /// </summary>
        public int ResToInt(char ch)
        {
            int resp = -1;
            if (ch == '1') resp = 0;
            if (ch == 'X') resp = 1;
            if (ch == '2') resp = 2;
            return resp;
        }
        /// <summary>
        /// Match-15 characters '0', '1', '2', 'M' map to 0 to 3; anything else gives -1.
        /// </summary>
        public int ResToIntP15(char ch)
        {
            int resp = -1;
            if (ch == '0') resp = 0;
            if (ch == '1') resp = 1;
            if (ch == '2') resp = 2;
            if (ch == 'M') resp = 3;
            return resp;
        }
        /// <summary>
        /// Inverse of ResToInt/ResToIntP15 over 16 positions; a value outside the mapped set
        /// appends nothing, so the result is shorter than 16.
        /// </summary>
        public string iCombToComb(int[] iComb)
        {
            string comb = "";
            for (int i = 0; i < 14; i++)
            {
                if (iComb[i] == -1) comb += "-";
                if (iComb[i] == 0) comb += "1";
                if (iComb[i] == 1) comb += "X";
                if (iComb[i] == 2) comb += "2";
            }
            for (int i = 14; i < 16; i++)
            {
                if (iComb[i] == -1) comb += "-";
                if (iComb[i] == 0) comb += "0";
                if (iComb[i] == 1) comb += "1";
                if (iComb[i] == 2) comb += "2";
                if (iComb[i] == 3) comb += "M";
            }
            return comb;
        }


        // Calcular Combinacion Ganadora de LAE
        // funciones auxiliares
        public void CambiarGanadora(int pos)
        {
            // pos encodes match × 3 + sign: pos 22 sets match 7 to sign 1 ('X'). The string is
            // rebuilt from the array so both stay in step before reprocessing.
            ordenColumnaEstimada = 0;
            iCombinacionGanadora[pos / 3] = pos % 3;
            CombinacionGanadora = iCombToComb(iCombinacionGanadora);
            ProcesarDatos();
            ProcesarDatosE8();
        }
        /// <summary>
        /// pos is offset by 101 (pos 101 is match 0). A decided match is blanked; a blank one gets
        /// the real result back. For index 14 both match-15 slots move together.
        /// </summary>
        public void VaciarGanadora(int pos)
        {
            ordenColumnaEstimada = 0;
            if (iCombinacionGanadora[pos - 101] != -1)
            {
                iCombinacionGanadora[pos - 101] = -1;
                if (pos - 101 == 14) iCombinacionGanadora[15] = -1;
            }
            else
            {
                iCombinacionGanadora[pos - 101] = iCombinacionGanadoraReal[pos - 101];
                if (pos - 101 == 14) iCombinacionGanadora[15] = iCombinacionGanadoraReal[15];
            }

            CombinacionGanadora = iCombToComb(iCombinacionGanadora);
            ProcesarDatos();
            ProcesarDatosE8();
        }
        public void ReestablecerGanadoraReal()
        {
            // Rebuilding from the results listing also resets iCombinacionGanadora and
            // iCombinacionGanadoraReal; skipped when nothing was edited.
            if (CombinacionGanadora == CombinacionGanadoraReal) return;
            ordenColumnaEstimada = 0;
            CombinacionGanadora = _CombinacionGanadora();
            ProcesarDatos();
            ProcesarDatosE8();
        }
        public void EstimadaIzquierda()
        {
            // Only re-runs Estimar: hit histograms stay; only the estimated column and prizes
            // change.
            if (ordenColumnaEstimada > 0) { ordenColumnaEstimada--; Estimar(); }
        }
        public void EstimadaDerecha()
        {
            if (ordenColumnaEstimada < ColumnasMax.Count-1) { ordenColumnaEstimada++; Estimar(); }
        }

        /// <summary>
        /// E.g. index 1 of 5 columns gives "Columna 2 de 5".
        /// </summary>
        public string textoColumnaEstimada()
        {
            string oc = (ordenColumnaEstimada + 1).ToString() + " de " + ColumnasMax.Count.ToString();
            return $"Columna {oc}";
        }
        /// <summary>
        /// All three strings must have at least 16 characters, since positions 14 and 15 are read
        /// for each.
        /// </summary>
        public void CGaiCG()
        {
            // Combinaciones Iniciales
            for (int i = 0; i < 14; i++)
            {
                iCombinacionGanadora[i] = ResToInt(CombinacionGanadora[i]);
                iCombinacionGanadoraReal[i] = ResToInt(CombinacionGanadoraReal[i]);
                iCombinacionGanadoraWS[i] = ResToInt(CombinacionGanadoraWS[i]);
            }
            for (int i = 14; i < 16; i++)
            {
                iCombinacionGanadora[i] = ResToIntP15(CombinacionGanadora[i]);
                iCombinacionGanadoraReal[i] = ResToIntP15(CombinacionGanadoraReal[i]);
                iCombinacionGanadoraWS[i] = ResToIntP15(CombinacionGanadoraWS[i]);
            }
        }
        /// <summary>
        /// Concatenates the Sig of the first 15 matches, using "-" for an empty sign and "--" for
        /// an empty match 15, so a complete string is 16 characters. Writes the parsed codes into
        /// both the current and the real int arrays.
        /// </summary>
        private string _CombinacionGanadora()
        {
            string cGanadora = "";
            string s;
            // Combinaciones Iniciales
            for (int i = 0; i < 15; i++)
            {
                s = quinielista.Quiniela[PosJornada].Partit[i].Sig;
                if (string.IsNullOrEmpty(s))
                {
                    if (i == 14) s = "--";
                    else s = "-";
                }
                cGanadora += s;
            }
            for (int i = 0; i < 14; i++)
            {
                iCombinacionGanadora[i] = ResToInt(cGanadora[i]);
                iCombinacionGanadoraReal[i] = ResToInt(cGanadora[i]);
            }
            for (int i = 14; i < 16; i++)
            {
                iCombinacionGanadora[i] = ResToIntP15(cGanadora[i]);
                iCombinacionGanadoraReal[i] = ResToIntP15(cGanadora[i]);
            }
            return cGanadora;
        }

        /// <summary>
        /// Keeps decided matches from iCombinacionGanadora and fills each -1 from the given column;
        /// only positions 0 to 13 are written, so the caller must preload 14 and 15.
        /// </summary>
        private void Calcular_CombinacionGanadoraEst(string columna, int[] iComb)
        {
            for (int i = 0; i < 14; i++)
            {
                if (iCombinacionGanadora[i] == -1)
                {
                    iComb[i] = ResToInt(columna[i]);
                }
                else
                {
                    iComb[i] = iCombinacionGanadora[i];
                }
            }
        }


        // Partidos Jugados
        private int _PartidosJugados()
        {
            // A decided match 15 is counted only when all 14 signs are decided, so 13 decided plus
            // match 15 gives 13.
            int PartidosJugados = 0;
            for (int i = 0; i < 14; i++)
            {
                if (CombinacionGanadora[i] != '-') PartidosJugados++;
            }
            if (PartidosJugados == 14)
                if (CombinacionGanadora[14] != '-') PartidosJugados++;
            return PartidosJugados;
        }


        /// <summary>
        /// Counts equal signs in positions 0 to 13; a fifteenth hit needs all 14 plus both match-15
        /// characters equal, which lands the column in Aciertos[15].
        /// </summary>
        private int NumAciertos(string combinacion)
        {
            int aciertos = 0;
            for (int i = 0; i < 14; i++)
            {
                if (combinacion[i] == CombinacionGanadora[i])
                {
                    aciertos++;
                }
            }

            if (aciertos > 13 && combinacion[14] == CombinacionGanadora[14] && combinacion[15] == CombinacionGanadora[15])
            {
                aciertos++;
            }

            return aciertos;
        }
        /// <summary>
        /// '-' positions in the E8 column are skipped; match 15 is not considered.
        /// </summary>
        private int NumAciertosE8(string combinacion)
        {
            int aciertos = 0;
            for (int i = 0; i < 14; i++)
            {
                if (combinacion[i] != '-')
                    if (combinacion[i] == CombinacionGanadora[i]) aciertos++;
            }
            return aciertos;
        }

        /// <summary>
        /// Counts only positions decided in both the column and CombinacionGanadora, so undecided
        /// matches are never misses.
        /// </summary>
        private int NumFallosE8(string combinacion)
        {
            int fallos = 0;
            for (int i = 0; i < 14; i++)
            {
                if ((combinacion[i] != '-') && (CombinacionGanadora[i] != '-'))
                    if (combinacion[i] != CombinacionGanadora[i]) fallos++;
            }
            return fallos;
        }

        private int NumAciertos(string combinacion, string cGanadora)
        {
            int aciertos = 0;
            for (int i = 0; i < 14; i++)
            {
                if (combinacion[i] == cGanadora[i])
                {
                    aciertos++;
                }
            }

            if (aciertos > 13 && combinacion[14] == cGanadora[14] && combinacion[15] == cGanadora[15])
            {
                aciertos++;
            }

            return aciertos;
        }

        /// <summary>
        /// Unlike the one-argument version, positions where both strings have '-' count as hits
        /// here.
        /// </summary>
        private int NumAciertosE8(string combinacion, string cGanadora)
        {
            int aciertos = 0;
            for (int i = 0; i < 14; i++)
            {
                if (combinacion[i] == cGanadora[i]) aciertos++;
            }
            return aciertos;
        }

        /// <summary>
        /// Rebuilds the histogram of every played column against the given combination and folds
        /// index 15 into 14.
        /// </summary>
        public void CalcularAciertosColEst(string colEstimada)
        {
            for (int i = 0; i < 16; i++)
                AciertosColEstimada[i] = 0;
            for (int i = 0; i < ColumnasJugadas; i++)
            {
                AciertosColEstimada[NumAciertos(quinielaCombis.Columna[i], colEstimada)]++;
            }
            AciertosColEstimada[14] += AciertosColEstimada[15];
        }

        /// <summary>
        /// Linear search, so building ColumnasMax costs one comparison per kept column for each
        /// max-hit column.
        /// </summary>
        private bool EstaIncluida(string col, List<string> colsMax)
        {
            for (int i = 0; i < colsMax.Count; i++)
            {
                if (IgualesRestantes(col, colsMax[i])) return true;
            }
            return false;
        }
        /// <summary>
        /// Positions already decided in CombinacionGanadora are ignored; with all 14 decided any
        /// two columns compare equal, so ColumnasMax keeps just one.
        /// </summary>
        private bool IgualesRestantes(string c1, string c2)
        {
            for (int i = 0; i < 14; i++)
            {
                if ((CombinacionGanadora[i] == '-') && (c1[i] != c2[i])) return false;
            }
            return true;
        }


        /// <summary>
        /// Single pass over the played columns builds the hit histogram, sign tallies and max-hit
        /// lists, then copies prizes, bet price and both percentage tables from the feeds and calls
        /// Estimar. Needs all four downloads, at least one played column (for P15Jugado) and a
        /// non-empty ColumnasMax for Estimar.
        /// </summary>
        public void ProcesarDatos()
        {
            int aciertosColumna;
            int maxAciertos = 0;

            // Combinacion Ganadora. Partidos Jugados
            PartidosJugados = _PartidosJugados();

            // Columnas Maximas
            ColumnasMax.Clear();
            ColumnasMaxListado.Clear();

            for (int i = 0; i < 16; i++) Aciertos[i] = 0;
            for (int i = 0; i < 14; i++)
                for (int j = 0; j < 3; j++)
                {
                    SignosApostadosColsMaxAciertos[i, j] = 0;
                    SignosApostados[i, j] = 0;
                }

            for (int i = 0; i < ColumnasJugadas; i++)
            {
                // Aciertos
                aciertosColumna = NumAciertos(quinielaCombis.Columna[i]);
                Aciertos[aciertosColumna]++;

                // A new maximum discards the lists and tallies gathered for the old one; the
                // current column is then added by the equality check below.
                if (aciertosColumna > maxAciertos)
                {
                    maxAciertos = aciertosColumna;


                    for (int j = 0; j < 14; j++)
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            SignosApostadosColsMaxAciertos[j, k] = 0;
                        }
                    }
                    ColumnasMax.Clear();
                    ColumnasMaxListado.Clear();
                }

                // Apuestas
                Incrementar(SignosApostados, quinielaCombis.Columna[i]);

                // Runs also right after a new maximum was set, so the first column at each level
                // always enters both lists.
                if (aciertosColumna == maxAciertos)
                {
                    Incrementar(SignosApostadosColsMaxAciertos, quinielaCombis.Columna[i]);
                    if (!EstaIncluida(quinielaCombis.Columna[i], ColumnasMax))
                        ColumnasMax.Add(quinielaCombis.Columna[i]);
                    ColumnasMaxListado.Add(quinielaCombis.Columna[i]);
                }
            }
            MaxAciertos = maxAciertos;

            // Taken from the first column only.
            P15Jugado = quinielaCombis.Columna[0][14].ToString() + quinielaCombis.Columna[0][15].ToString();
            // Premios
            PremiosCent[0] = int.Parse(quinielista.Quiniela[PosJornada].El10);
            // PremiosCent indices 0 to 5 hold El10 to El15, parsed as whole numbers.
            PremiosCent[1] = int.Parse(quinielista.Quiniela[PosJornada].El11);
            PremiosCent[2] = int.Parse(quinielista.Quiniela[PosJornada].El12);
            PremiosCent[3] = int.Parse(quinielista.Quiniela[PosJornada].El13);
            PremiosCent[4] = int.Parse(quinielista.Quiniela[PosJornada].El14);
            PremiosCent[5] = int.Parse(quinielista.Quiniela[PosJornada].El15);

            RecaudacionCent = int.Parse(quinielista.Quiniela[PosJornada].Recaudacion);
            // Integer division: an Apuesta of 7500 gives 75. Estimar divides by this value.
            PrecioApuestaCent = int.Parse(quinielista.Quiniela[PosJornada].Apuesta) / 100;

            // Porcentajes LAE
            for (int i = 0; i < 14; i++)
            {
                // LAE values are parsed as integers; BF values as doubles with the invariant
                // culture, so they must use '.' as decimal separator.
                PorcentajesLAE[i, 0] = int.Parse(PorcentajesLAExml.Porcentajes.PartidoPorcentajeXML[i].Porc_1);
                PorcentajesLAE[i, 1] = int.Parse(PorcentajesLAExml.Porcentajes.PartidoPorcentajeXML[i].Porc_X);
                PorcentajesLAE[i, 2] = int.Parse(PorcentajesLAExml.Porcentajes.PartidoPorcentajeXML[i].Porc_2);
                // Porcentajes BF
                PorcentajesBF[i, 0] = double.Parse(PorcentajesBFxml.Porcentajes.PartidoPorcentajeXML[i].Porc_1, System.Globalization.CultureInfo.InvariantCulture);
                PorcentajesBF[i, 1] = double.Parse(PorcentajesBFxml.Porcentajes.PartidoPorcentajeXML[i].Porc_X, System.Globalization.CultureInfo.InvariantCulture);
                PorcentajesBF[i, 2] = double.Parse(PorcentajesBFxml.Porcentajes.PartidoPorcentajeXML[i].Porc_2, System.Globalization.CultureInfo.InvariantCulture);
            }

            // Estimar
            Estimar();
            // Set only after Estimar so a failure there leaves Procesados unchanged.
            Procesados = true;
        }

        // E8
        public void ProcesarDatosE8()
        {
            // Leaves all E8 results as they were when the E8 feed is for another matchday or
            // season.
            if (!CoincideJornadaE8) return;

            int aciertosColumna;
            int maxAciertos = 0;

            // Combinacion Ganadora. Partidos Jugados
            PartidosJugados = _PartidosJugados();

            for (int i = 0; i < 16; i++)
            {
                AciertosE8[i] = 0;
                AciertosConFallosE8[i] = 0;
            }
            for (int i = 0; i < 14; i++)
                for (int j = 0; j < 4; j++)
                {
                    SignosApostadosColsMaxAciertosE8[i, j] = 0;
                    SignosApostadosE8[i, j] = 0;
                }
            ListaColsE8Orden.Clear();
            ColumnasMaxE8.Clear();
            for (int i = 0; i < ColumnasJugadasE8; i++)
            {
                // Aciertos
                aciertosColumna = NumAciertosE8(quinielaCombisE8.Columna[i]);
                // A column with any decided miss is recorded with its raw hit count and then
                // treated as 0 for the maximum; a miss-free one is stored with hits + 10. E.g. 6
                // hits with no misses sorts as 16, 7 hits with one miss as 7.
                if (NumFallosE8(quinielaCombisE8.Columna[i]) > 0)
                {
                    AciertosConFallosE8[aciertosColumna]++;
                    ListaColsE8Orden.Add(new ColumnaE8Orden() { Orden = i, Aciertos = aciertosColumna });
                    aciertosColumna = 0;
                }
                else
                {
                    aciertosColumna = NumAciertosE8(quinielaCombisE8.Columna[i]);
                    AciertosE8[aciertosColumna]++;
                    ListaColsE8Orden.Add(new ColumnaE8Orden() { Orden = i, Aciertos = aciertosColumna + 10 });
                }

                // Columns with misses enter with 0 here, so the maximum and its lists reflect
                // miss-free columns except when every column has a miss.
                if (aciertosColumna > maxAciertos)
                {
                    maxAciertos = aciertosColumna;


                    for (int j = 0; j < 14; j++)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            SignosApostadosColsMaxAciertosE8[j, k] = 0;
                        }
                    }
                    ColumnasMaxE8.Clear();
                }
                // Apuestas
                IncrementarE8(SignosApostadosE8, quinielaCombisE8.Columna[i]);

                if (aciertosColumna == maxAciertos)
                {
                    IncrementarE8(SignosApostadosColsMaxAciertosE8, quinielaCombisE8.Columna[i]);
                    if (!EstaIncluida(quinielaCombisE8.Columna[i], ColumnasMaxE8))
                        ColumnasMaxE8.Add(quinielaCombisE8.Columna[i]);
                }
            }
            // Sort runs after all entries are added, so ListaColsE8Orden is ordered as a whole.
            ListaColsE8Orden.Sort();
            MaxAciertosE8 = maxAciertos;
            ProcesadosE8 = true;
        }

        /// <summary>
        /// Characters other than '1', 'X', '2' (e.g. '-') add nothing.
        /// </summary>
        private void Incrementar(int[,] sj, string comb)
        {
            for (int i = 0; i < 14; i++)
            {
                if (comb[i] == '1') sj[i, 0]++;
                if (comb[i] == 'X') sj[i, 1]++;
                if (comb[i] == '2') sj[i, 2]++;
            }
        }
        private void IncrementarE8(int[,] sj, string comb)
        {
            for (int i = 0; i < 14; i++)
            {
                if (comb[i] == '1') sj[i, 0]++;
                if (comb[i] == 'X') sj[i, 1]++;
                if (comb[i] == '2') sj[i, 2]++;
                if (comb[i] == '-') sj[i, 3]++;
            }
        }


        /// <summary>
        /// Estimates the prize for 14 down to 10 hits from the LAE percentages on an estimated
        /// result: decided matches keep their sign and undecided ones take the sign from
        /// ColumnasMax[ordenColumnaEstimada]. For k misses it sums, over every set of k missed
        /// matches, bets × product of per-match probabilities, then divides the category's share of
        /// RecaudacionCent by that rounded count.
        /// </summary>
        private void Estimar()
        {

            double probabilidad;
            double sumaProbabilidades;
            // Integer division RecaudacionCent / PremioMinimoCent gives the number of bets, e.g.
            // 7500000 / 75 = 100000.
            int PremioMinimoCent = PrecioApuestaCent;
            int[] cg = new int[16];

            for (int i = 0; i < 16; i++)
            {
                // Positions 14 and 15 come from the real result; the call below overwrites 0 to
                // 13.
                cg[i] = iCombinacionGanadoraReal[i];
            }

            Calcular_CombinacionGanadoraEst(ColumnasMax[ordenColumnaEstimada], cg);
            CalcularAciertosColEst(iCombToComb(cg));

            // Each coefficient is applied as a percentage of RecaudacionCent: coeMayor goes to
            // index 4 (14 hits), coe11 to 3, coe10 to 2, coe9 to 1, coe8 to 0.
            double coeMayor = 16;
            double coe11 = 7.5;
            double coe10 = 7.5;
            double coe9 = 7.5;
            double coe8 = 9;

            for (int i = 0; i < 7; i++) PremiosEstimadosCent[i] = 0;

            // Coeficiente 9
            probabilidad = RecaudacionCent / PremioMinimoCent;
            // Expected bets with all 14 right: e.g. 100000 bets × product 0.00002 = 2.
            for (int i = 0; i < 14; i++) probabilidad = probabilidad * PorcentajesLAE[i, cg[i]] / 100;

            // With borde 2 and RecaudacionCent 7500000 the prize is 7500000 × 16 / 2 / 100 =
            // 600000; below 1 no division is made.
            double borde = Math.Round(probabilidad);
            int premioEstimadoCent;
            if (borde < 1)
                premioEstimadoCent = (int)(RecaudacionCent * coeMayor / 100);
            else
                premioEstimadoCent = (int)(RecaudacionCent * coeMayor / borde / 100);

            PremiosEstimadosCent[4] = premioEstimadoCent;
            PremiosEstimadosCent[6] += premioEstimadoCent;

            // Coeficiente 10
            sumaProbabilidades = 0;
            for (int i = 0; i < 14; i++)
            {
                // Swapping the percentage for 100 - percentage turns match i into a miss for this
                // product; the swap is undone right after, and the order matters, because a missed
                // restore would leave PorcentajesLAE altered for later calls and for
                // ProbabilidadLAE.
                PorcentajesLAE[i, cg[i]] = 100 - PorcentajesLAE[i, cg[i]];
                probabilidad = RecaudacionCent / PremioMinimoCent;
                for (int j = 0; j < 14; j++) probabilidad = probabilidad * PorcentajesLAE[j, cg[j]] / 100;

                sumaProbabilidades += probabilidad;

                PorcentajesLAE[i, cg[i]] = 100 - PorcentajesLAE[i, cg[i]];
            }

            borde = Math.Round(sumaProbabilidades);
            // Clamping to 1 keeps a rounded 0 from dividing by zero.
            if (borde < 1) borde = 1;
            premioEstimadoCent = (int)(RecaudacionCent * coe11 / borde / 100);

            PremiosEstimadosCent[3] = premioEstimadoCent;
            PremiosEstimadosCent[6] += premioEstimadoCent;

            // Coeficiente 11
            sumaProbabilidades = 0;
            // Two misses: 91 pairs (14 choose 2), each swapped in and restored in nesting order.
            for (int i = 0; i < 13; i++)
            {
                PorcentajesLAE[i, cg[i]] = 100 - PorcentajesLAE[i, cg[i]];
                for (int j = i + 1; j < 14; j++)
                {
                    PorcentajesLAE[j, cg[j]] = 100 - PorcentajesLAE[j, cg[j]];
                    probabilidad = RecaudacionCent / PremioMinimoCent;
                    for (int k = 0; k < 14; k++) probabilidad = probabilidad * PorcentajesLAE[k, cg[k]] / 100;

                    sumaProbabilidades += probabilidad;
                    PorcentajesLAE[j, cg[j]] = 100 - PorcentajesLAE[j, cg[j]];
                }
                PorcentajesLAE[i, cg[i]] = 100 - PorcentajesLAE[i, cg[i]];
            }

            borde = Math.Round(sumaProbabilidades);
            if (borde < 1) borde = 1;
            premioEstimadoCent = (int)(RecaudacionCent * coe10 / borde / 100);
            PremiosEstimadosCent[2] = premioEstimadoCent;
            PremiosEstimadosCent[6] += premioEstimadoCent;

            // Coeficiente 12
            sumaProbabilidades = 0;
            // Three misses: 364 triples, restored innermost first.
            for (int i = 0; i < 12; i++)
            {
                PorcentajesLAE[i, cg[i]] = 100 - PorcentajesLAE[i, cg[i]];
                for (int j = i + 1; j < 13; j++)
                {
                    PorcentajesLAE[j, cg[j]] = 100 - PorcentajesLAE[j, cg[j]];
                    for (int k = j + 1; k < 14; k++)
                    {
                        PorcentajesLAE[k, cg[k]] = 100 - PorcentajesLAE[k, cg[k]];
                        probabilidad = RecaudacionCent / PremioMinimoCent;
                        for (int l = 0; l < 14; l++) probabilidad = probabilidad * PorcentajesLAE[l, cg[l]] / 100;

                        sumaProbabilidades += probabilidad;
                        PorcentajesLAE[k, cg[k]] = 100 - PorcentajesLAE[k, cg[k]];
                    }
                    PorcentajesLAE[j, cg[j]] = 100 - PorcentajesLAE[j, cg[j]];
                }
                PorcentajesLAE[i, cg[i]] = 100 - PorcentajesLAE[i, cg[i]];
            }

            borde = Math.Round(sumaProbabilidades);
            if (borde < 1) borde = 1;
            premioEstimadoCent = (int)(RecaudacionCent * coe9 / borde / 100);
            PremiosEstimadosCent[1] = premioEstimadoCent;
            PremiosEstimadosCent[6] += premioEstimadoCent;

            // Coeficiente 13
            sumaProbabilidades = 0;
            // Four misses: 1001 sets of four matches.
            for (int i = 0; i < 11; i++)
            {
                PorcentajesLAE[i, cg[i]] = 100 - PorcentajesLAE[i, cg[i]];
                for (int j = i + 1; j < 12; j++)
                {
                    PorcentajesLAE[j, cg[j]] = 100 - PorcentajesLAE[j, cg[j]];
                    for (int k = j + 1; k < 13; k++)
                    {
                        PorcentajesLAE[k, cg[k]] = 100 - PorcentajesLAE[k, cg[k]];
                        for (int l = k + 1; l < 14; l++)
                        {
                            PorcentajesLAE[l, cg[l]] = 100 - PorcentajesLAE[l, cg[l]];
                            probabilidad = RecaudacionCent / PremioMinimoCent;
                            for (int m = 0; m < 14; m++) probabilidad = probabilidad * PorcentajesLAE[m, cg[m]] / 100;

                            sumaProbabilidades += probabilidad;
                            PorcentajesLAE[l, cg[l]] = 100 - PorcentajesLAE[l, cg[l]];
                        }
                        PorcentajesLAE[k, cg[k]] = 100 - PorcentajesLAE[k, cg[k]];
                    }
                    PorcentajesLAE[j, cg[j]] = 100 - PorcentajesLAE[j, cg[j]];
                }
                PorcentajesLAE[i, cg[i]] = 100 - PorcentajesLAE[i, cg[i]];
            }

            // The four-miss sum is divided by 3.5 before rounding.
            borde = Math.Round(sumaProbabilidades/3.5);
            if (borde < 1) borde = 1;
            premioEstimadoCent = (int)(RecaudacionCent * coe8 / borde / 100);

            PremiosEstimadosCent[0] = premioEstimadoCent;
            PremiosEstimadosCent[6] += premioEstimadoCent;

            // Estimates above 250000 become 0.8 × value + 50000, e.g. 300000 becomes 290000; index
            // 6 keeps the unadjusted sum.
            for (int i = 0; i < 6; i++)
                if (PremiosEstimadosCent[i] > 250000)
                    PremiosEstimadosCent[i] = (int)(PremiosEstimadosCent[i] * 0.8 + 50000);


        }


        /// ===============================================================
        private static XmlReader LectorXmlSeguro(string xml)
        {
            // Every download is parsed through this reader, which skips DTDs and has no resolver
            // for external resources.
            XmlReaderSettings configuracion = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Ignore,
                XmlResolver = null
            };
            return XmlReader.Create(new StringReader(xml), configuracion);
        }

        /// <summary>
        /// Fetches the main played columns and records their matchday and season for
        /// CoincideJornadaE8. GetAsync does not throw on an error status, so an error page reaches
        /// the deserializer and its failure propagates to GetAllData.
        /// </summary>
        public async Task Descargar1_ColsJugadas(Label l)
        {
            Uri requestUri = new Uri(settings.UrlColumnasJugadas);

            using HttpClient httpClient = new HttpClient();

            string histCombsXML_WS = await(await httpClient.GetAsync(requestUri)).Content.ReadAsStringAsync();

            var serializer = new XmlSerializer(typeof(QuinielaCombis));
            using (XmlReader reader = LectorXmlSeguro(histCombsXML_WS))
            {
                quinielaCombis = (QuinielaCombis)serializer.Deserialize(reader);
            };

            _JornadaPeldenix = int.Parse(quinielaCombis.Jornada);
            _TemporadaPeldenix = int.Parse(quinielaCombis.Temporada);
        }

        /// <summary>
        /// Same as Descargar1_ColsJugadas for the E8 columns, feeding the E8 side of
        /// CoincideJornadaE8.
        /// </summary>
        public async Task Descargar1_ColsJugadasE8(Label l)
        {
            Uri requestUri = new Uri(settings.UrlColumnasJugadasE8);

            using HttpClient httpClient = new HttpClient();

            string histCombsXML_WS = await(await httpClient.GetAsync(requestUri)).Content.ReadAsStringAsync();

            var serializer = new XmlSerializer(typeof(QuinielaCombis));
            using (XmlReader reader = LectorXmlSeguro(histCombsXML_WS))
            {
                quinielaCombisE8 = (QuinielaCombis)serializer.Deserialize(reader);
            };

            _JornadaPeldenixE8 = int.Parse(quinielaCombisE8.Jornada);
            _TemporadaPeldenixE8 = int.Parse(quinielaCombisE8.Temporada);
        }

        public async Task Descargar2_ResultadosJornada(Label l)
        {
            string sUrl;
            // With neither columns nor a matchday, "{0}" is replaced by an empty string; otherwise
            // by Jornada.
            if (quinielaCombis == null && Jornada == 0) sUrl = settings.UrlDatosJornada.Replace("{0}", ""); else sUrl = settings.UrlDatosJornada.Replace("{0}", Jornada.ToString());
            Uri requestUri = new Uri(sUrl);
            using HttpClient httpClient = new HttpClient();
            // Cleared first so a failed request below leaves null and triggers the season
            // fallback.
            quinielista = null;

            string sTemporada;
            XmlSerializer serializer;
            // Any exception is swallowed; the checks below decide whether to fall back.
            try
            {
                string s = await(await httpClient.GetAsync(requestUri)).Content.ReadAsStringAsync();
                serializer = new XmlSerializer(typeof(Quinielista));
                using (XmlReader reader = LectorXmlSeguro(s))
                {
                    quinielista = (Quinielista)serializer.Deserialize(reader);
                };
                sTemporada = (Temporada - 1).ToString() + "/" + Temporada.ToString();
            }
            catch (Exception)
            {
            }


            sTemporada = (Temporada - 1).ToString() + "/" + Temporada.ToString();
            // Falls back when nothing parsed, the feed's Error is not "0", or the entry at
            // PosJornada is for another season; for Temporada N the expected string is "N-1/N".
            if ((quinielista == null) || (quinielista.Error != "0") || (quinielista.Quiniela[PosJornada].Temporada != sTemporada))
            {
                // Requests the whole season listing for Temporada and parses it the same way; a
                // failure here propagates to GetAllData.
                sUrl = "https://www.quinielista.es/xml/temporada.asp?Temporada=" + Temporada.ToString();
                requestUri = new Uri(sUrl);
                using HttpClient httpClientTemporada = new HttpClient();
                string s = await(await httpClientTemporada.GetAsync(requestUri)).Content.ReadAsStringAsync();
                serializer = new XmlSerializer(typeof(Quinielista));
                using (XmlReader reader = LectorXmlSeguro(s))
                {
                    quinielista = (Quinielista)serializer.Deserialize(reader);
                };
            }

            if (quinielaCombis == null)
            {
                // Without columns, remembers the matchday and season of the listing entry at
                // PosJornada.
                _JornadaActual = int.Parse(quinielista.Quiniela[PosJornada].Jornada);
                _TemporadaActual = int.Parse(quinielista.Quiniela[PosJornada].Temporada.Substring(5,4));
            }
        }
        public async Task Descargar3_Porcentajes_BetFair(Label l)
        {
            // "{0}" takes the matchday and "{1}" the season; without columns the matchday comes
            // from the listing's string, and with no listing both become empty.
            string sUrl = settings.UrlPorcentajeBF;
            if (quinielaCombis == null)
            {
                if (quinielista != null)
                {
                    sUrl = sUrl.Replace("{0}", quinielista.Quiniela[PosJornada].Jornada);
                    sUrl = sUrl.Replace("{1}", Temporada.ToString());
                }
                else
                {
                    sUrl = sUrl.Replace("{0}", "");
                    sUrl = sUrl.Replace("{1}", "");
                }
            }
            else
            {
                sUrl = sUrl.Replace("{0}", Jornada.ToString());
                sUrl = sUrl.Replace("{1}", Temporada.ToString());
            }

            Uri requestUri = new Uri(sUrl);
            using HttpClient httpClient = new HttpClient();

            string PorcBetFairXML_BF = await(await httpClient.GetAsync(requestUri)).Content.ReadAsStringAsync();

            var serializer = new XmlSerializer(typeof(PorcentajeXML));

            using (XmlReader reader = LectorXmlSeguro(PorcBetFairXML_BF))
            {
                PorcentajesBFxml = (PorcentajeXML)serializer.Deserialize(reader);
            };

        }
        /// <summary>
        /// Same URL rules as the BF download, storing into PorcentajesLAExml.
        /// </summary>
        public async Task Descargar4_Porcentajes_LAE(Label l)
        {
            string sUrl = settings.UrlPorcentajeLAE;
            if (quinielaCombis == null)
            {
                if (quinielista != null)
                {
                    sUrl = sUrl.Replace("{0}", quinielista.Quiniela[PosJornada].Jornada);
                    sUrl = sUrl.Replace("{1}", Temporada.ToString());
                }
                else
                {
                    sUrl = sUrl.Replace("{0}", "");
                    sUrl = sUrl.Replace("{1}", "");

                }
            }
            else
            {
                sUrl = sUrl.Replace("{0}", Jornada.ToString());
                sUrl = sUrl.Replace("{1}", Temporada.ToString());
            }

            Uri requestUri = new Uri(sUrl);
            using HttpClient httpClient = new HttpClient();

            string PorcLAEXML_LAE = await(await httpClient.GetAsync(requestUri)).Content.ReadAsStringAsync();

            var serializer = new XmlSerializer(typeof(PorcentajeXML));

            using (XmlReader reader = LectorXmlSeguro(PorcLAEXML_LAE))
            {
                PorcentajesLAExml = (PorcentajeXML)serializer.Deserialize(reader);
            };

        }

        /// <summary>
        /// Callers cannot await this; results show through the label, CargandoDatos and the grid. A
        /// failed column download only sets the label, while a failed results or percentage
        /// download returns early, skipping the label and image reset and the button refresh.
        /// </summary>
        public async void GetAllData(Label l, Image img, Grid GridAciertos, Label lTiempo, bool SinColsJugadas = false, MainPage mp = null, int EjeFunc = 0)
        {
            ordenColumnaEstimada = 0;
            bool conConexion = true;
            // Columns are fetched unless SinColsJugadas is set and columns are already loaded.
            if (!SinColsJugadas || quinielaCombis == null)
            {

                if (NetworkCheck.IsInternet())
                {
                    try
                    {
                        await Descargar1_ColsJugadas(l);
                        await Descargar1_ColsJugadasE8(l);
                        // Pins Jornada to the columns' matchday so the later URLs use it.
                        JornadaPeldenix = int.Parse(quinielaCombis.Jornada);
                        _JornadaPeldenix = JornadaPeldenix;
                        Jornada = JornadaPeldenix;

                    }
                    catch (Exception)
                    {
                        l.Text = "Error al descargar datos Columnas Jugadas";
                    }
                }
                else
                {
                    conConexion = false;
                }
            }
            if (NetworkCheck.IsInternet())
            {
                try
                {
                    await Descargar2_ResultadosJornada(l);
                }
                catch
                {
                    l.Text = "Error al descargar datos Jornada";
                    CargandoDatos = false;
                    return;
                }
            }
            else
            {
                conConexion = false;
            }
            if (NetworkCheck.IsInternet())
            {
                try
                {
                    await Descargar3_Porcentajes_BetFair(l);
                }
                catch
                {
                    l.Text = "Error al descargar datos Porcentajes BF";
                    CargandoDatos = false;
                    return;
                }
            }
            else
            {
                conConexion = false;
            }

            if (NetworkCheck.IsInternet())
            {
                try
                {
                    await Descargar4_Porcentajes_LAE(l);
                }
                catch
                {
                    l.Text = "Error al descargar datos Porcentajes LAE";
                    CargandoDatos = false;
                    return;
                }
            }
            else
            {
                conConexion = false;
            }

            if (Cargados)
            {
                // Incompletar must run before _CombinacionGanadora so its blanked matches read as
                // '-'; the result is then also taken as the real one before processing.
                Incompletar();
                CombinacionGanadora = _CombinacionGanadora();
                CombinacionGanadoraReal = CombinacionGanadora;
                ProcesarDatos();
                ProcesarDatosE8();
                l.Text = "J" + Jornada.ToString() + " Cargada " + DateTime.Now.ToLocalTime().ToString();
                ProcesoTrasCarga(GridAciertos);
                MostrarLineaDeTiempo(GridAciertos, lTiempo);
            }
            else if (CargadaJornada)
            {
                l.Text = "J" + Jornada.ToString() + " Cargada Sin Cols. Jugadas " + DateTime.Now.ToLocalTime().ToString();
            }
            else l.Text = "Datos No Cargados " + DateTime.Now.ToLocalTime().ToString();
            // No connection at any step overrides the status text.
            if (!conConexion) l.Text = "Sin Conexión a Internet";

            if (img != null) img.CancelAnimations();
            l.CancelAnimations();
            l.Opacity = 1;
            CargandoDatos = false;
            if (mp != null)
            {
                // Runs only when every download succeeded or was skipped.
                mp.ActualizarJornadasBotones(false);
            }
        }

        /// <summary>
        /// Rebuilds the hit grid: row 0 shows hit counts 0 to 15, row 1 how many columns got each.
        /// It skips when PartidosJugados has not changed since the last draw.
        /// </summary>
        private void ProcesoTrasCarga(Grid GridAciertos)
        {
            if (PartidosJugados == PartidosJugadosAnterior) return;
            PartidosJugadosAnterior = PartidosJugados;

            Label l;

            ResourceDictionary resourceDictionary = new EstilosPage().Resources;
            Style styleTL1c = (Style)resourceDictionary["TablaAciertosTransLabelDarkRed"];
            Style styleTL1 = (Style)resourceDictionary["TablaAciertosTransLabelDarkRed"];
            GridAciertos.Children.Clear();
            for (int i = 0; i < 16; i++)
            {
                // Non-empty buckets are shaded by distance from PartidosJugados: e.g. with 12
                // played, bucket 12 gets 100, 11 gets 80, 9 gets 40, 8 gets 25, lower ones 10;
                // empty buckets get 0.
                Color bgC1 = Colores.PorcBF(0);
                if (Aciertos[i] > 0)
                {
                    bgC1 = Colores.PorcBF(10);
                    if (i == PartidosJugados) bgC1 = Colores.PorcBF(100);
                    if (i == PartidosJugados - 1) bgC1 = Colores.PorcBF(80);
                    if (i == PartidosJugados - 2) bgC1 = Colores.PorcBF(60);
                    if (i == PartidosJugados - 3) bgC1 = Colores.PorcBF(40);
                    if (i == PartidosJugados - 4) bgC1 = Colores.PorcBF(25);
                }

                // Hit counts above PartidosJugados are unreachable so far and drawn grey.
                if (i > PartidosJugados)
                {
                    l = new Label() { Style = styleTL1c,
                        Text = i.ToString(),
                        TextColor = Color.Black,
                        BackgroundColor = Color.Gray
                    };
                    GridAciertos.Children.Add(l, i, 0);
                }
                else
                {
                    l = new Label() { Style = styleTL1,
                        Text = i.ToString(),
                        TextColor = Color.Black,
                        BackgroundColor = bgC1
                    };
                    GridAciertos.Children.Add(l, i, 0);
                }

                if (Cargados)
                {
                    if (i > PartidosJugados)
                    {
                        l = new Label() { Style = styleTL1c,
                            Text = Aciertos[i].ToString(),
                            TextColor = Color.Black,
                            BackgroundColor = Color.Gray
                        };
                        GridAciertos.Children.Add(l, i, 1);
                    }
                    else
                    {
                        l = new Label() { Style = styleTL1,
                            Text = Aciertos[i].ToString(),
                            TextColor = Color.Black,
                            BackgroundColor = bgC1
                        };
                        GridAciertos.Children.Add(l, i, 1);
                    }

                    // The top four reachable buckets slide in from the left with offset and
                    // duration scaled by i: ancho 300 and i 12 give -240 and 4800 ms.
                    if (i <= PartidosJugados & i > PartidosJugados - 4)
                    {
                        l.TranslationX = -(ancho * i / 15);
                        l.TranslateTo(0, 0, (uint)(20*ancho * i / 15), null);
                    }
                }
                else
                {
                    l = new Label() { Style = styleTL1c,
                            Text = "-",
                            TextColor = Color.Black,
                            BackgroundColor = Color.Gray
                        };
                    GridAciertos.Children.Add(l, i, 1);
                }
            }
            // porJugar is 14 - PartidosJugados, so -1 when match 15 is decided, which draws no
            // placeholders.
            RellenarPremiosConseguidos(GridAciertos, MaxAciertos, 14 - PartidosJugados);
        }
        /// <summary>
        /// Draws a greedy banknote breakdown of the prize total: real prizes once 15 matches are in
        /// and prizes are published, otherwise half the estimate. E.g. 87500 gives 500, 200, 100,
        /// 50, 20 and 5 notes; a remainder below 500 is not drawn.
        /// </summary>
        private void DibujarPremiosOEstimacion(Grid GridAciertos)
        {
            if (PartidosJugados >= 14)
            {
                int poscubo = 0;
                int total = 0;
                if (EscrutinioRealizado && PartidosJugados > 14)
                    total = TotalPremiosRealesCent;
                else
                    total = TotalPremiosEstimadosCent / 2;  // /2 para mejorar la visualización
                while (total >= 50000) { DibujarBillete(GridAciertos, 500, poscubo++); total -= 50000; }
                while (total >= 20000) { DibujarBillete(GridAciertos, 200, poscubo++); total -= 20000; }
                while (total >= 10000) { DibujarBillete(GridAciertos, 100, poscubo++); total -= 10000; }
                while (total >= 5000) { DibujarBillete(GridAciertos, 50, poscubo++); total -= 5000; }
                while (total >= 2000) { DibujarBillete(GridAciertos, 20, poscubo++); total -= 2000; }
                while (total >= 1000) { DibujarBillete(GridAciertos, 10, poscubo++); total -= 1000; }
                while (total >= 500) { DibujarBillete(GridAciertos, 5, poscubo++); total -= 500; }
            }
        }
        public void RellenarPremiosConseguidos(Grid GridAciertos, int maxAci, int porJugar)
        {
            // Nothing is drawn below 10 hits; 12 hits picks numR1 and numR2.
            if (maxAci < 10) return;
            Image imgDecenas = new Image
            {
                Source = "numR1.png"
            };
            Image imgUnidades = new Image
            {
                Source = "numR" + (maxAci - 10).ToString() + ".png"
            };

            GridAciertos.Children.Add(imgDecenas, 14, 0);
            imgDecenas.TranslationY = -(4 + GridAciertos.Height / 2);

            GridAciertos.Children.Add(imgUnidades, 15, 0);
            imgUnidades.TranslationY = -(4 + GridAciertos.Height / 2);

            // Dibujar Restantes
            if (porJugar > 0)
            {
                // One placeholder per unplayed match, placed from column 13 leftwards.
                for (int i = 0; i < porJugar; i++)
                {
                    Image imgPorJugar = new Image
                    {
                        Source = "anadir.png",
                    };
                    GridAciertos.Children.Add(imgPorJugar, 13 - i, 0);
                    imgPorJugar.TranslationY = -(4 + GridAciertos.Height / 2);
                    imgPorJugar.TranslationX = i * imgPorJugar.Width / 2 + imgPorJugar.Width / 4;
                    imgPorJugar.Scale = 0.6;
                }
            }

            // AciertosE8 counts only miss-free E8 columns, so the badge needs one with exactly 8
            // hits.
            if (AciertosE8[8]>0)
            {
                Image imgOcho = new Image
                {
                    Source = "ocho.png",
                };
                if (porJugar > 0) 
                    GridAciertos.Children.Add(imgOcho, 0, 0);
                else
                    GridAciertos.Children.Add(imgOcho, 13, 0);
                imgOcho.TranslationY = -(4 + GridAciertos.Height / 2);
                imgOcho.BackgroundColor = Color.FromRgb(0, 113, 178); // Peldenix
                imgOcho.Scale = 1;
            }


            DibujarPremiosOEstimacion(GridAciertos);
        }


        /// <summary>
        /// Places a status icon, one icon per match and an arrow on row 2 by hours to the next
        /// match start. In debug mode the clock is shifted by settings.Hora and settings.Minutos,
        /// or a fixed day is used when the minutes end in 7.
        /// </summary>
        public void MostrarLineaDeTiempo(Grid GridAciertos, Label label)
        {
            string imagen = "partidoTerminado.png";
            string texto = "";
            TimeSpan tsProximoPartidoComience = quinielaCombis.Horario.TimeToProximoPartidoComience(this, DateTime.Now);
            if (settings.ModoDebug()) tsProximoPartidoComience = (quinielaCombis.Horario.TimeToProximoPartidoComience(this, DateTime.Now + new TimeSpan(settings.Hora, settings.Minutos, 0)));
            if ((settings.ModoDebug()) && (settings.Minutos % 10 == 7))
                tsProximoPartidoComience = (quinielaCombis.Horario.TimeToProximoPartidoComience(this, new DateTime(2018, 8, 12, settings.Hora, Math.Min(59, settings.Minutos), 0)));

            var posicion = tsProximoPartidoComience.TotalHours;
            double posicion2 = posicion;
            double margen = 0;
            // Minutes since that match started; positive only once it is under way.
            double tiempoDescanso = -tsProximoPartidoComience.TotalMinutes;

            // TimeSpan.MinValue is the marker for no match to show; only "*" is written.
            if (tsProximoPartidoComience.Equals(TimeSpan.MinValue))
            {
                label.Text = "*";
                return;
            }

            if (tsProximoPartidoComience.Days != 0)
            {
                texto = texto + tsProximoPartidoComience.Days.ToString() + " d " + tsProximoPartidoComience.Hours.ToString() + " h";
            }
            else
            {
                texto = texto + (" " + tsProximoPartidoComience.ToString(@"hh\:mm"));
            }
            // More than an hour past the start, the text shows the start time plus 1 h 45 m, or
            // minutes only when under 2 h 45 m have passed.
            if (posicion < -1)
            {
                texto = " " + (tsProximoPartidoComience + new TimeSpan(1, 45, 0)).ToString(@"hh\:mm");
                if (tsProximoPartidoComience.Days != 0)
                {
                    texto = tsProximoPartidoComience.Days.ToString() + " d " + tsProximoPartidoComience.Hours.ToString() + " h";
                }
                if ((-tsProximoPartidoComience) < (new TimeSpan(2, 45, 0)))
                    texto = " " + (tsProximoPartidoComience + new TimeSpan(1, 45, 0)).ToString(@"mm") + "'";
            }
            // In the first 115 minutes the text follows the game clock: 30 gives "1 PARTE 30'", 50
            // gives "DESCANSO 45' + 5'", 70 gives "2 PARTE 55'", and 105 or more switches to the
            // added-time icon.
            if (tiempoDescanso >=0 & tiempoDescanso<115)
            {
                texto = " DESCANSO 45' + " + ((int)tiempoDescanso-45).ToString() + "'";
                imagen = "partidoDescanso2.png";
                if ((int)tiempoDescanso < 46)
                {
                    texto = " 1 PARTE " + ((int)tiempoDescanso).ToString() + "'";
                    imagen = "partidoEnJuego.png";
                }
                if ((int)tiempoDescanso >= 60)
                {
                    texto = " 2 PARTE " + ((int)tiempoDescanso - 15).ToString() + "'";
                    imagen = "partidoEnJuego.png";
                }
                if ((int)tiempoDescanso >= 105)
                {
                    imagen = "partidoDescuento.png";
                }
            }
            label.Text = texto;

            // The arrow position is clamped to 12.25 hours ahead or 13.5625 behind, and the excess
            // goes to margen, which moves the status icon.
            if (posicion > 0)
            {
                imagen = "partidoNoEmpezado.png";
                if (posicion > 12.25)
                {
                    posicion2 = 12.25;
                    margen = posicion - 12.25;
                }
            }
            else
            {
                if (posicion < -13.5625)
                {
                    posicion2 = -13.5625;
                    margen = posicion + 13.5625;
                }
            }
            Image imgEstado = new Image
            {
                Source = imagen
            };
            Image imgFlecha = new Image
            {
                Source = "partidoFlecha3.png"
            };

            quinielaCombis.Horario.TimeToProximosPartidosComiencen(this, DateTime.Now);
            if (settings.ModoDebug()) quinielaCombis.Horario.TimeToProximosPartidosComiencen(this, DateTime.Now + new TimeSpan(settings.Hora, settings.Minutos, 0));
            if ((settings.ModoDebug()) && (settings.Minutos % 10 == 7))
                quinielaCombis.Horario.TimeToProximosPartidosComiencen(this, new DateTime(2018, 8, 12, settings.Hora, Math.Min(59, settings.Minutos), 0));
            foreach (var partido in quinielaCombis.Horario.Partido)
            {
                var posicion3 = partido.TScomience.TotalHours;
                double posicion4;
                posicion4 = 0;

                var tiempoDescanso2 = -partido.TScomience.TotalMinutes;
                imagen = "partidoTerminado.png";
                if ((tiempoDescanso2 >= 0) & (tiempoDescanso2 < 115))
                {
                    imagen = "partidoDescanso2.png";
                    if ((int)tiempoDescanso2 < 46)
                    {
                        imagen = "partidoEnJuego.png";
                    }
                    if ((int)tiempoDescanso2 >= 60)
                    {
                        imagen = "partidoEnJuego.png";
                    }
                    if ((int)tiempoDescanso2 >= 105)
                    {
                        imagen = "partidoDescuento.png";
                    }

                }
                if (posicion3 > 0)
                {
                    imagen = "partidoNoEmpezado.png";
                }
                // Num is 1-based; a decided sign switches the icon to the result one regardless of
                // time.
                if (CombinacionGanadora[int.Parse(partido.Num)-1] != '-')
                {
                    imagen = "partidoConResultado.png";
                }

                // Each match is placed relative to the clamped arrow position, with wider limits
                // when the arrow sits at either end.
                posicion4 = posicion3 - posicion2;

                if (posicion2 <= -12.5625) { if (posicion4 > 13.25) posicion4 = 13.25; }
                else
                    if (posicion4 > 12.25) posicion4 = 12.25;

                if (posicion2 >= 11.25) { if (posicion4 < -15) posicion4 = -15; }
                else
                    if (posicion4 < -14) posicion4 = -14;

                var imgPartido = new Image
                {
                    Source = imagen
                };


                GridAciertos.Children.Add(imgPartido, 8, 2);
                imgPartido.TranslationX = posicion4 * imgPartido.Width / 1.75;
                imgPartido.Scale = 1.2;
                imgPartido.Opacity = 0.5;

            }

            // Corregir "margen" si está fuera del límite
            if (margen > 12.25) margen = 12.25;
            // Same clamp range as the match icons so the status icon stays within the row.
            if (margen < -14) margen = -14;
            GridAciertos.Children.Add(imgEstado, 8, 2);
            imgEstado.TranslationX = margen * imgEstado.Width / 1.75;
            imgEstado.Scale = 1.42;

            GridAciertos.Children.Add(imgFlecha, 8, 2);
            // The arrow moves left as the next start gets further away.
            imgFlecha.TranslationX = -8*imgFlecha.Width / 10-posicion2 * imgFlecha.Width / 1.75;
            imgFlecha.Scale = 1;

        }

        /// <summary>
        /// Positions above 16 are dropped, so at most 17 notes are drawn. From position 11 each
        /// note turns by a further 18 degrees and rises on a sine curve: pos 11 gives angle 18 and
        /// lift m × 0.049, pos 15 gives angle 90, lift m and rotation 0.
        /// </summary>
        private void DibujarBillete(Grid GridAciertos, int cantidad, int pos)
        {
            if (pos > 16) return;
            string nombreBillete = string.Format("money{0}.png", AFormatoCeros(cantidad, 3));
            Image imgBillete = new Image
            {
                Source = nombreBillete
            };

            double ang = 0, seno = 0, sumaY = 0;
            double m = GridAciertos.Height / 4;
            if (pos > 10)
            {
                ang = (pos - 10) * 90 / 5;
                seno = ang / 180 * Math.PI;
                sumaY = m * (1 + Math.Sin(seno + 3.0 / 2 * Math.PI));
            }

            GridAciertos.Children.Add(imgBillete, 0, 0);
            imgBillete.TranslationY = -(4 + GridAciertos.Height / 2) - sumaY;
            imgBillete.TranslationX = pos * imgBillete.Width / 2;
            imgBillete.Scale = 0.85;
            imgBillete.Rotation = 90 - ang;
        }
        /// <summary>
        /// Left-pads with zeros to the given width: (5, 3) gives "005", (500, 3) gives "500".
        /// </summary>
        public static string AFormatoCeros(int cantidad, int cifras)
        {
            string texto = "0000000" + cantidad.ToString();
            return texto.Substring(texto.Length - cifras, cifras);
        }

    }
}
