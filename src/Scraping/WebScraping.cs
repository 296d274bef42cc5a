/*
 * Scrapes match-results pages with HtmlAgilityPack and turns them into sign strings: 14 single
 * characters ('1', 'X', '2' or a placeholder), then two characters for match 15's goals. The
 * public fetchers set the shared static url and load the page. They walk its result rows and
 * convert each score through the private Marcador helpers, building a live string from current
 * scores and a definitive one from settled signs. Two fetcher families read two different page
 * layouts; those returning ResultadosParciales also fill a 15×2 goals array. On success the
 * fetchers stop animations on the optional Image and zero its rotation, while Correcto and
 * CombinarConReal validate and merge the 16-character strings.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using HtmlAgilityPack;
using Xamarin.Forms;

namespace Peldenix
{
    public static class WebScraping
    {
        #region Privados

        /// <summary>
        /// Maps a compact score such as "2-1" to its sign: home goals above away give "1", equal
        /// give "X", below give "2". Only spaces are stripped, so callers remove newlines first. A
        /// string with no dash yields "?", and any length other than three yields "-", so a
        /// two-digit score like "10-2" is not read. Non-digit characters on either side of the dash
        /// make int.Parse throw.
        /// </summary>
        private static string MarcadorToSigno(String marcador)
        {
            var marc = marcador.Replace(" ", "");
            marcador = marcador.Trim();
            if (!marc.Contains("-"))
            {
                return "?";
            }
            else
            {
                if (marc.Length != 3)
                {
                    return "-";
                }
                else
                {
                    var goles1 = int.Parse(marc.Substring(0, 1));
                    var goles2 = int.Parse(marc.Substring(2, 1));
                    if (goles1 > goles2)
                    {
                        return "1";
                    }

                    if (goles1 == goles2)
                    {
                        return "X";
                    }

                    if (goles1 < goles2)
                    {
                        return "2";
                    }
                }
            }

            return "?";
        }

        /// <summary>
        /// Writes the home and away goals of one score into row pos of marcadores, stripping spaces
        /// and newlines first. A score that lacks a dash or is not exactly three characters stores
        /// -1 in both columns, so "" + '-' + "" gives -1,-1. pos must lie within the array's rows
        /// or the write throws.
        /// </summary>
        private static void MarcadorToArray(String marcador, int[,] marcadores, int pos)
        {
            var marc = marcador.Replace(" ", "");
            marc = marc.Replace("\n", "");
            marcador = marcador.Trim();
            if (!marc.Contains("-"))
            {
                marcadores[pos, 0] = -1;
                marcadores[pos, 1] = -1;
            }
            else
            {
                if (marc.Length != 3)
                {
                    marcadores[pos, 0] = -1;
                    marcadores[pos, 1] = -1;
                }
                else
                {
                    var goles1 = int.Parse(marc.Substring(0, 1));
                    var goles2 = int.Parse(marc.Substring(2, 1));
                    marcadores[pos, 0] = goles1;
                    marcadores[pos, 1] = goles2;
                }
            }
            //En caso de que no sea un resultado adecuado y no quede mas remedio que 
            //poner para completar el resultado procesado
            //-1,-1
        }

        /// <summary>
        /// Builds the two-character result for match 15 from a score: each side keeps its digit
        /// when it is 0, 1 or 2, and anything above 2 becomes "M", so "3-1" gives "M1" and "M-2"
        /// gives "M2". A missing dash gives "??" and a wrong length gives "--". A side that is
        /// neither "M" nor a digit makes int.Parse throw.
        /// </summary>
        private static string MarcadorP15ToSigno(String marcador)
        {
            var marc = marcador.Replace(" ", "");
            marcador = marcador.Trim();
            if (!marc.Contains("-"))
            {
                return "??";
            }
            else
            {
                if (marc.Length != 3)
                {
                    return "--";
                }
                else
                {
                    var goles1 = marc.Substring(0, 1);
                    if ((goles1 != "M") && (int.Parse(goles1) > 2))
                    {
                        goles1 = "M";
                    }

                    var goles2 = marc.Substring(2, 1);
                    if ((goles2 != "M") && (int.Parse(goles2) > 2))
                    {
                        goles2 = "M";
                    }

                    return goles1 + goles2;
                }
            }
        }

        #endregion

        #region Publicos

        /// <summary>
        /// Page address shared by every call. The fetchers assign it before loading, and the
        /// parameterless ResultadosProvisionalesStr reads whatever was stored last, so it must be
        /// set first.
        /// </summary>
        public static String url = "";

        /// <summary>
        /// Points url at the given jornada on the default results page pattern and runs the parsing
        /// overload below.
        /// </summary>
        public static async Task<String> ResultadosProvisionalesStr(int jornada, Image img)
        {
            url = "https://www.quiniela15.com/resultados-quiniela/" + jornada;

            return await ResultadosProvisionalesStr(img);
        }


        /// <summary>
        /// Merges two sign strings position by position over 16 characters, keeping the partial
        /// character unless it is '-', where the real one fills the gap. With partial "1-X..." and
        /// real "122..." the result begins "12X". Both strings need at least 16 characters or
        /// indexing throws.
        /// </summary>
        public static string CombinarConReal(string resParcial, string resReal)
        {
            var resFinal = "";
            for (var i = 0; i < 16; i++)
            {
                if (resParcial[i] == '-')
                {
                    resFinal = resFinal + resReal[i];
                }
                else
                {
                    resFinal = resFinal + resParcial[i];
                }
            }

            return resFinal;
        }

        /// <summary>
        /// Accepts only strings of exactly 16 characters whose first 14 are '1', 'X', '2' or '-'
        /// and whose last two are '0', '1', '2', 'M' or '-'. The '?' that MarcadorToSigno returns
        /// for dash-less scores fails this check.
        /// </summary>
        public static bool Correcto(string resParcial)
        {
            if (resParcial.Length != 16)
            {
                return false;
            }

            for (var i = 0; i < 14; i++)
            {
                if (resParcial[i] != '1' && resParcial[i] != 'X' && resParcial[i] != '2' && resParcial[i] != '-')
                {
                    return false;
                }
            }

            for (var i = 14; i < 16; i++)
            {
                if (resParcial[i] != '0' && resParcial[i] != '1' && resParcial[i] != '2' && resParcial[i] != 'M' &&
                    resParcial[i] != '-')
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Loads the page at url and returns only the live sign string, with one character per
        /// match below 15 and two for match 15. Rows without spans add nothing, so the result
        /// reaches 16 characters only when all 15 rows carry spans. Nothing is caught here: a
        /// missing title div or a non-numeric row number throws to the caller.
        /// </summary>
        public static async Task<String> ResultadosProvisionalesStr(Image img)
        {
            var resDefinitivos = "";
            var resEnJuego = ""; //En juego con parciales

            var web = new HtmlWeb();
            var htmlDoc = await web.LoadFromWebAsync(url);
            // A null result means the results table is absent, and the 16-dash fallback below is
            // used.
            var filas = htmlDoc.DocumentNode.SelectNodes("//table[@class='results']/tbody/tr");
            // SelectSingleNode returns null when the title div is missing, so reading InnerText
            // throws before any row is parsed.
            var titulo = htmlDoc.DocumentNode.SelectSingleNode("//div[@class='title_results_quiniela one']/h1").InnerText;
            Console.WriteLine("TITULO: " + titulo);

            string txt, txt2;
            if (filas != null)
            {
                foreach (var fila in filas)
                {
                    // Reparsing the row's inner HTML as its own document scopes the "//td/span"
                    // query to this row; run on the original node, "//" would search the whole
                    // page.
                    var doc = new HtmlDocument();
                    doc.LoadHtml(fila.InnerHtml);
                    var celdas = doc.DocumentNode.SelectNodes("//td/span");
                    if (celdas != null)
                    {
                        // The row number sits in the bold element of the tnum cell. Numbers below
                        // 15 are single-sign matches, and the rest are handled as match 15.
                        var tnum = fila.SelectSingleNode("td[@class='tnum']/b").InnerText;
                        Console.WriteLine("tNum: " + tnum);

                        if (int.Parse(tnum) < 15)
                        {
                            Console.WriteLine("Text X: " + celdas[0].InnerHtml);
                            Console.WriteLine(">" + celdas[1].InnerHtml);
                            // A dash in the first span means a score is present. The second span
                            // then holds the settled sign if there is one; otherwise the live
                            // score is converted, so "1-1" gives "X" while the definitive string
                            // gets "-".
                            if (celdas[0].InnerHtml.Contains("-"))
                            {
                                txt = celdas[1].InnerText.Replace(" ", "");
                                txt2 = celdas[0].InnerText.Replace(" ", "");
                                txt = txt.Replace("\n", "");
                                txt2 = txt2.Replace("\n", "");

                                if (txt == "1" || txt == "X" || txt == "2")
                                {
                                    resDefinitivos = resDefinitivos + txt;
                                    resEnJuego = resEnJuego + txt;
                                }
                                else
                                {
                                    resDefinitivos = resDefinitivos + "-";
                                    resEnJuego = resEnJuego + MarcadorToSigno(txt2.Replace(" ", ""));
                                }
                            }
                            else
                            {
                                resDefinitivos = resDefinitivos + "-";
                                resEnJuego = resEnJuego + "-";
                            }
                        }
                        else
                        {
                            Console.WriteLine("Text 15: " + celdas[0].InnerHtml);
                            Console.WriteLine(">" + celdas[1].InnerHtml);
                            // Match 15 reads the second span's raw HTML, not its text. When that
                            // contains a dash it is converted for both strings; otherwise only the
                            // live string gets the converted current score, so "3-0" gives "M0"
                            // and the definitive string gets "--".
                            txt = celdas[1].InnerHtml.Replace(" ", "");
                            txt2 = celdas[0].InnerText.Replace(" ", "");
                            txt = txt.Replace("\n", "");
                            txt2 = txt2.Replace("\n", "");

                            if (txt2.Contains("-"))
                            {
                                if (txt.Contains("-"))
                                {
                                    resDefinitivos = resDefinitivos + MarcadorP15ToSigno(txt);
                                    resEnJuego = resEnJuego + MarcadorP15ToSigno(txt);
                                }
                                else
                                {
                                    resDefinitivos = resDefinitivos + "--";
                                    resEnJuego = resEnJuego + MarcadorP15ToSigno(txt2);
                                }
                            }
                            else
                            {
                                resDefinitivos = resDefinitivos + "--";
                                resEnJuego = resEnJuego + "--";
                            }
                        }
                    }
                }
            }
            else
            {
                // With no table, both strings become 16 dashes, a value that Correcto accepts.
                resEnJuego = "----------------";
                resDefinitivos = "----------------";
                Console.WriteLine("No hay datos");
            }

            // Stops any animation on the supplied image and returns it to zero rotation once
            // parsing finishes.
            if (img != null)
            {
                img.CancelAnimations();
                img.Rotation = 0;
            }

            return resEnJuego;
        }

        /// <summary>
        /// Takes the jornada, the Temporada and the second layout's URL pattern from datosGlobales
        /// and parses that layout.
        /// </summary>
        public static async Task<ResultadosParciales> ResultadosProvisionales2(DatosGlobales datosGlobales, Image img)
        {
            return await ResultadosProvisionales2(img, datosGlobales.Jornada, datosGlobales.Temporada, datosGlobales.settings.UrlResultadosParciales2);
        }

        /// <summary>
        /// Same delegation for the first layout, whose URL pattern needs no season.
        /// </summary>
        public static async Task<ResultadosParciales> ResultadosProvisionales(DatosGlobales datosGlobales, Image img)
        {
            return await ResultadosProvisionales(img, datosGlobales.Jornada, datosGlobales.settings.UrlResultadosParciales);
        }

        /// <summary>
        /// Same parsing as ResultadosProvisionalesStr, but it also records every row's goals in
        /// Marcadores and returns both strings. formatoUrl has a single placeholder for jornada.
        /// Any exception, including a row number above 15 overrunning the 15-row array, yields 16
        /// dashes in both strings.
        /// </summary>
        public static async Task<ResultadosParciales> ResultadosProvisionales(Image img, int jornada, string formatoUrl = "https://www.quiniela15.com/resultados-quiniela/{0}")
        {
            var resParciales = new ResultadosParciales();
            try
            {
                url = String.Format(formatoUrl, jornada);

                var resDefinitivos = "";
                var resEnJuego = ""; //En juego con parciales
                // Rows 1–15 map to indices 0–14. Rows never reached keep the default 0,0, which
                // looks the same as a 0-0 score, while unreadable scores are stored as -1,-1.
                var marcadores = new int[15, 2];
                var web = new HtmlWeb();
                var htmlDoc = await web.LoadFromWebAsync(url);
                var filas = htmlDoc.DocumentNode.SelectNodes("//table[@class='results']/tbody/tr");
                var titulo = htmlDoc.DocumentNode.SelectSingleNode("//div[@class='title_results_quiniela one']/h1")
                    .InnerText;
                Console.WriteLine("TITULO: " + titulo);

                string txt, txt2;
                if (filas != null)
                {
                    foreach (var fila in filas)
                    {
                        var doc = new HtmlDocument();
                        doc.LoadHtml(fila.InnerHtml);
                        var celdas = doc.DocumentNode.SelectNodes("//td/span");
                        if (celdas != null)
                        {
                            var tnum = fila.SelectSingleNode("td[@class='tnum']/b").InnerText;
                            Console.WriteLine("tNum: " + tnum);

                            if (int.Parse(tnum) < 15)
                            {
                                Console.WriteLine("Text X: " + celdas[0].InnerHtml);
                                Console.WriteLine(">" + celdas[1].InnerHtml);
                                // Row n fills index n-1. The score text may still contain newlines
                                // here, and MarcadorToArray strips them itself.
                                MarcadorToArray(celdas[0].InnerText.Replace(" ", ""), marcadores,
                                    int.Parse(tnum) - 1);
                                if (celdas[0].InnerHtml.Contains("-"))
                                {
                                    txt = celdas[1].InnerText.Replace(" ", "");
                                    txt2 = celdas[0].InnerText.Replace(" ", "");
                                    txt = txt.Replace("\n", "");
                                    txt2 = txt2.Replace("\n", "");

                                    if (txt == "1" || txt == "X" || txt == "2")
                                    {
                                        resDefinitivos = resDefinitivos + txt;
                                        resEnJuego = resEnJuego + txt;
                                    }
                                    else
                                    {
                                        resDefinitivos = resDefinitivos + "-";
                                        resEnJuego = resEnJuego + MarcadorToSigno(txt2.Replace(" ", ""));
                                    }
                                }
                                else
                                {
                                    resDefinitivos = resDefinitivos + "-";
                                    resEnJuego = resEnJuego + "-";
                                }
                            }
                            else
                            {
                                Console.WriteLine("Text 15: " + celdas[0].InnerHtml);
                                Console.WriteLine(">" + celdas[1].InnerHtml);
                                txt = celdas[1].InnerHtml.Replace(" ", "");
                                txt2 = celdas[0].InnerText.Replace(" ", "");
                                txt = txt.Replace("\n", "");
                                txt2 = txt2.Replace("\n", "");
                                // For match 15, the live score, already stripped of newlines, is
                                // what goes into the array.
                                MarcadorToArray(txt2, marcadores, int.Parse(tnum) - 1);
                                if (txt2.Contains("-"))
                                {
                                    if (txt.Contains("-"))
                                    {
                                        resDefinitivos = resDefinitivos + MarcadorP15ToSigno(txt);
                                        resEnJuego = resEnJuego + MarcadorP15ToSigno(txt);
                                    }
                                    else
                                    {
                                        resDefinitivos = resDefinitivos + "--";
                                        resEnJuego = resEnJuego + MarcadorP15ToSigno(txt2);
                                    }
                                }
                                else
                                {
                                    resDefinitivos = resDefinitivos + "--";
                                    resEnJuego = resEnJuego + "--";
                                }
                            }
                        }
                    }
                }
                else
                {
                    resEnJuego = "----------------";
                    resDefinitivos = "----------------";
                    Console.WriteLine("No hay datos");
                }

                resParciales.CombGanadoraParcial = resEnJuego;
                resParciales.CombGanadoraDefinitivos = resDefinitivos;
                resParciales.Marcadores = marcadores;

                if (img != null)
                {
                    img.CancelAnimations();
                    img.Rotation = 0;
                }

                return resParciales;
            }
            catch (Exception)
            {
                // The dash strings overwrite whatever was assigned before the failure; Marcadores
                // is assigned only on the success path.
                Console.WriteLine(
                    "[ResultadosProvisionales] Se Produjo una excepcion intentando recuperar la Comb. Ganandora.");
                resParciales.CombGanadoraParcial = "----------------";
                resParciales.CombGanadoraDefinitivos = "----------------";
                Console.WriteLine("No hay datos");
                return resParciales;
            }
        }

        /// <summary>
        /// Parses the second layout, where each match row holds the goals in columns 4 and 6 and
        /// the sign markers in column 9. The URL takes the previous season, the season and the
        /// jornada: with temporada 21 and jornada 5 the default pattern ends in "20-21/jornada-5".
        /// Any failure ends in the catch, which returns a fresh ResultadosParciales.
        /// </summary>
        public static async Task<ResultadosParciales> ResultadosProvisionales2(Image img, int jornada, int temporada, string formatoUrl = "https://www.combinacionganadora.com/quiniela/{0}-{1}/jornada-{2}")
        {
            url = String.Format(formatoUrl, (temporada - 1).ToString(),
                temporada.ToString(), jornada.ToString());

            var resDefinitivos = "";
            var resEnJuego = ""; //En juego con parciales
            var marcadores = new int[15, 2];
            var resParciales = new ResultadosParciales();//Resultado de los combinaciones ganadoras

            var web = new HtmlWeb();
            try
            {
                var htmlDoc = await web.LoadFromWebAsync(url);
                // @class= compares the whole attribute value, so a different class list or order
                // returns null, and the first row lookup then throws.
                var cuerpoQuiniela = htmlDoc.DocumentNode.SelectSingleNode("//table[@class='matchTable quiniela core_noZebra borderedRows core_spaceBzero core_thin trans1 core_full core_dotted']/tbody");


                string txt, txt2;
                for (var k = 1; k < 15; k++)
                {
                    var fila = cuerpoQuiniela.SelectSingleNode("tr[" + k + "]");
                  
                    // The home and away goal texts are joined with '-' below. Empty cells
                    // therefore give "-", which is stored as -1,-1 and mapped to sign "-".
                    txt = fila.SelectSingleNode("td[4]/span").InnerText;
                    txt2 = fila.SelectSingleNode("td[6]/span").InnerText;
                    var clases = fila.SelectSingleNode("td[9]");
                    var signo = "-";
                    // When column 9 has a time element, the spans are not read and signo stays
                    // "-". Otherwise the three spans stand for 1, X and 2, and the one with the
                    // "active" class sets the sign; if several are active, the last one wins.
                    for (var i = 1; i < 4; i++)
                    {
                       
                        if (cuerpoQuiniela.SelectSingleNode("tr["+k+"]/td[9]/time") == null)
                        {
                            var listaClases= clases.SelectSingleNode("span[" + i + "]").GetClasses();
                            if (listaClases.Contains("active"))
                            {

                                if (i==1){ signo = "1"; }
                             if (i==2){ signo = "X"; }
                             if (i==3) { signo = "2"; }
                            }
                        }
                    }


                    resDefinitivos = resDefinitivos + signo;

                    MarcadorToArray(txt + '-' + txt2, marcadores, k-1);
                    // The live string uses the current score whatever the settled sign is, so "0"
                    // and "2" become "0-2" and give "2".
                    resEnJuego = resEnJuego + MarcadorToSigno(txt + '-' + txt2);
                }

                // Match 15 is found with a page-wide query, so it is the first tbody's 15th row in
                // document order rather than a row looked up inside cuerpoQuiniela.
                txt = htmlDoc.DocumentNode.SelectSingleNode("//tbody/tr[15]/td[4]/span").InnerText;
                txt2 = htmlDoc.DocumentNode.SelectSingleNode("//tbody/tr[15]/td[6]/span").InnerText;
                MarcadorToArray(txt + '-' + txt2, marcadores, 14);
                resEnJuego = resEnJuego + MarcadorP15ToSigno((txt + '-' + txt2));


                txt = "";
                // Column 9 of row 15 has eight spans: the first four append 0, 1, 2, M and the
                // next four append the same values again. Active spans append in order, so active
                // spans 2 and 8 give "1M".
                for (var i = 1; i < 9; i++)
                {
                    if (htmlDoc.DocumentNode.SelectNodes("//tbody/tr[15]/td[9]/time") == null)
                    {
                        var listaClases = htmlDoc.DocumentNode.SelectSingleNode("//tbody/tr[15]/td[9]/span[" + i + "]").GetClasses();
                        if (listaClases.Contains("active"))
                        {
                            if (i == 1){ txt = txt + "0"; }
                            if (i == 2){ txt = txt + "1"; }
                            if (i == 3){ txt = txt + "2";  }
                            if (i == 4) { txt = txt + "M"; }
                            if (i == 5){ txt = txt + "0"; }
                            if (i == 6){ txt = txt + "1";  }
                            if (i == 7){ txt = txt + "2"; }
                            if (i == 8){ txt = txt + "M"; }
                        }
                    }
                }

                // Anything other than exactly two active markers, such as a single marker or a
                // time element, becomes "--", so resDefinitivos stays 16 characters.
                if (string.IsNullOrEmpty(txt) || txt.Length != 2)
                {
                    txt = "--";
                }

                resDefinitivos = resDefinitivos + txt;

                resParciales.CombGanadoraParcial = resEnJuego;
                resParciales.CombGanadoraDefinitivos = resDefinitivos;
                resParciales.Marcadores = marcadores;

                if (img != null)
                {
                    img.CancelAnimations();
                    img.Rotation = 0;
                }
                
                return resParciales;
            }
            catch
            {
                // The image is reset on failure too, and the result is a new ResultadosParciales
                // holding whatever defaults that class gives.
                if (img != null)
                {
                    img.CancelAnimations();
                    img.Rotation = 0;
                }
                return new ResultadosParciales();
            }
          
        }

        #endregion
    }
}
