/*
 * Fills the E8 results table, a grid of labels laid out 14 per row and addressed by child index as
 * row * 14 + column. Row 0 is the header, rows 1 to 14 show one match each with its signs, counts
 * and colours, and row 15 shows the fifteenth match with its two-part result. All values come from
 * the shared datosGlobales state, which must be loaded for the current PosJornada before the fill
 * runs. A separate method shows the profitability table, building it on the first call and
 * updating it on later ones.
 */
using Xamarin.Forms;
using System;

using System.Net.Http;
using Plugin.Connectivity;

namespace Peldenix
{
    public partial class MainPage : ContentPage
    {
        #region TABLASE8
        /// <summary>
        /// Writes every label of GridTablaE8 in place, so the grid must already hold at least 16
        /// rows of 14 Label children. Any other child type makes the casts throw.
        /// </summary>
        private void RellenarTablaE8()
        {
            // Sets the shared field columnaE8escrutada to -6 at the start of each redraw.
            columnaE8escrutada = -6;
            
            // The other tables are hidden first so that only this grid stays visible.
            OcultarTodas();
            GridTablaE8.IsVisible = true;
            // CABECERA
            ((Label)GridTablaE8.Children[0]).Text = "#";
            ((Label)GridTablaE8.Children[1]).Text = "LOCAL";
            ((Label)GridTablaE8.Children[2]).Text = "VISITANTE";
            ((Label)GridTablaE8.Children[3]).Text = "S";
            ((Label)GridTablaE8.Children[4]).Text = "1";
            ((Label)GridTablaE8.Children[5]).Text = "X";
            ((Label)GridTablaE8.Children[6]).Text = "2";
            ((Label)GridTablaE8.Children[7]).Text = "1";
            ((Label)GridTablaE8.Children[8]).Text = "X";
            ((Label)GridTablaE8.Children[9]).Text = "2";
            ((Label)GridTablaE8.Children[10]).Text = "Ac";
            ((Label)GridTablaE8.Children[11]).Text = "COLs";
            ((Label)GridTablaE8.Children[12]).Text = "CCF";
            ((Label)GridTablaE8.Children[13]).Text = "-";

            // PARTIDOS
            string equipo1, equipo2;
            int resultado, resultadoReal;
            // Fills rows 1 to 14, where match i uses children (i+1)*14 to (i+1)*14+13. For
            // example, i = 0 uses 14 to 27, which sits just after the header's 0 to 13. Column 10
            // shows i and is white while i ≤ PartidosJugados. Column 11 shows "-" for i above 8
            // and column 12 shows "-" for i above 7. Their colours are still computed from
            // AciertosE8[i] and AciertosConFallosE8[i], so those arrays are read at every index
            // from 0 to 13.
            for (int i = 0; i < 14; i++)
            {
                // Nombres de equipos alineados a la izquierda
                equipo1 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[i].Equipo1 + "            ").Substring(0, LONG_NOMBRES).Trim();
                // Twelve spaces are appended before Substring so that names shorter than
                // LONG_NOMBRES do not throw. Trim then drops the padding. With a length of 10,
                // "Betis" becomes "Betis     " and then "Betis". A name longer than the limit is
                // cut to that length.
                equipo2 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[i].Equipo2 + "            ").Substring(0, LONG_NOMBRES).Trim();

                // Resultado
                resultado = ResToInt(datosGlobales.CombinacionGanadora[i]);
                // Two results are compared: CombinacionGanadora and CombinacionGanadoraReal. When
                // they differ and a partial exists for match i, the sign cell shows the partial
                // score instead of the sign. Its colour always comes from both results.
                resultadoReal = ResToInt(datosGlobales.CombinacionGanadoraReal[i]);
                ((Label)GridTablaE8.Children[(i + 1) * 14]).Text = "" + (i + 1);
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 1]).Text = equipo1;
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 2]).Text = equipo2;
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 3]).Text = ""+datosGlobales.CombinacionGanadora[i];
                if (resultado != resultadoReal &&
                    datosGlobales.ResultadosParciales != null && datosGlobales.ResultadosParciales.HayParcial(i))
                    ((Label)GridTablaE8.Children[(i + 1) * 14 + 3]).Text = datosGlobales.ResultadosParciales.MarcadorPartido(i);

                ((Label)GridTablaE8.Children[(i + 1) * 14 + 3]).BackgroundColor = Colores.Resultado(resultado, resultadoReal);

                // Porcentajes de signos 1-X-2, con colores adecuados (segun se ha jugado y acierto/fallo del resultado)
                int valor = datosGlobales.SignosApostadosE8[i, 0];
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 4]).Text = PorcentajeE8(valor);
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 4]).BackgroundColor = Colores.PorcSignosJugados(valor, datosGlobales.ColumnasJugadasE8, resultado, 0);
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 4]).TextColor = Colores.TextoPorcent(resultado, 0);

                // Columns 4, 5 and 6 hold signs 1, X and 2, read from the second index 0, 1 and 2
                // of SignosApostadosE8. Each sign's background is computed against
                // ColumnasJugadasE8 and the current result.
                valor = datosGlobales.SignosApostadosE8[i, 1];
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 5]).Text = PorcentajeE8(valor);
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 5]).BackgroundColor = Colores.PorcSignosJugados(valor, datosGlobales.ColumnasJugadasE8, resultado, 1);
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 5]).TextColor = Colores.TextoPorcent(resultado, 1);

                valor = datosGlobales.SignosApostadosE8[i, 2];
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 6]).Text = PorcentajeE8(valor);
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 6]).BackgroundColor = Colores.PorcSignosJugados(valor, datosGlobales.ColumnasJugadasE8, resultado, 2);
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 6]).TextColor = Colores.TextoPorcent(resultado, 2);

                // Columnas máximo aciertos
                valor = datosGlobales.SignosApostadosColsMaxAciertosE8[i, 0];
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 7]).Text = valor + "";
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 7]).BackgroundColor = Colores.ColumnasMaxAc(resultado, resultadoReal, 0, valor);

                // Columns 7 to 9 show the raw counts for signs 1, X and 2 taken from
                // SignosApostadosColsMaxAciertosE8. They are coloured by comparing both results
                // for that sign.
                valor = datosGlobales.SignosApostadosColsMaxAciertosE8[i, 1];
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 8]).Text = valor + "";
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 8]).BackgroundColor = Colores.ColumnasMaxAc(resultado, resultadoReal, 1, valor);

                // This is the last of the three max-hit columns (sign 2). After it, the row's hit
                // columns are filled.
                valor = datosGlobales.SignosApostadosColsMaxAciertosE8[i, 2];
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 9]).Text = valor + "";
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 9]).BackgroundColor = Colores.ColumnasMaxAc(resultado, resultadoReal, 2, valor);

                // Aciertos sin fallos
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 10]).Text = i + "";
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 10]).BackgroundColor = i <= datosGlobales.PartidosJugados ? Color.White : Color.FromHex("#255192");
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 11]).Text = i > 8 ? "-" : datosGlobales.AciertosE8[i] + "";
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 11]).BackgroundColor = Colores.AciertosSinFallos(i, datosGlobales.AciertosE8[i], datosGlobales.PartidosJugados);
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 12]).Text = i > 7 ? "-" : datosGlobales.AciertosConFallosE8[i] + "";
                ((Label)GridTablaE8.Children[(i + 1) * 14 + 12]).BackgroundColor = Colores.AciertosConFallos(i, datosGlobales.AciertosConFallosE8[i], datosGlobales.PartidosJugados);
            }
            // Pleno al 15
            int ii = 14;
            // Row 15 uses index 14, so its labels are children 210 to 223.
            equipo1 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[ii].Equipo1 + "            ").Substring(0, LONG_NOMBRES).Trim();
            equipo2 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[ii].Equipo2 + "            ").Substring(0, LONG_NOMBRES).Trim();
            ((Label)GridTablaE8.Children[(ii + 1) * 14]).Text = "" + (ii + 1);
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 1]).Text = equipo1;
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 2]).Text = equipo2;
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 3]).Text = "" + datosGlobales.CombinacionGanadora[ii] + datosGlobales.CombinacionGanadora[ii + 1];
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 3]).BackgroundColor = Color.FromHex("#0071B2");

            // The result cell joins two characters, CombinacionGanadora[14] and [15]. If either
            // one differs from its Real counterpart and partial results exist, the cell shows
            // MarcadorPartido(14) on silver. Unlike the loop, this branch does not check
            // HayParcial. Afterwards, columns 0 to 12 of this row are given black text.
            if (datosGlobales.ResultadosParciales != null)
                if (datosGlobales.CombinacionGanadora[ii] + "" != datosGlobales.CombinacionGanadoraReal[ii] + "" ||
                    datosGlobales.CombinacionGanadora[ii + 1] + "" != datosGlobales.CombinacionGanadoraReal[ii + 1] + "")
                {
                    ((Label)GridTablaE8.Children[(ii + 1) * 14 + 3]).Text = datosGlobales.ResultadosParciales.MarcadorPartido(ii);
                    ((Label)GridTablaE8.Children[(ii + 1) * 14 + 3]).BackgroundColor = Color.Silver;
                }
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 4]).Text = "";
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 5]).Text = datosGlobales.P15Jugado;
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 6]).Text = "";
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 7]).Text = "";
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 8]).Text = "";
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 9]).Text = "";
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 10]).Text = ii + "";
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 10]).BackgroundColor = ii <= datosGlobales.PartidosJugados ? Color.White : Color.FromHex("#255192");
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 11]).Text = "-";
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 11]).BackgroundColor = ii <= datosGlobales.PartidosJugados ? Color.White : Color.FromHex("#255192");
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 12]).Text = "-";
            ((Label)GridTablaE8.Children[(ii + 1) * 14 + 12]).BackgroundColor = ii <= datosGlobales.PartidosJugados ? Color.White : Color.FromHex("#255192");

            // Colocamos el color negro en todos los partidos
            for (int x = 0; x < 13; x++)
                ((Label)GridTablaE8.Children[(ii + 1) * 14 + x]).TextColor = Color.Black;


            // The left label, image and button of the E8 view are hidden after every fill.
            E8_labelIZQ.IsVisible = false;
            E8_imgIzq.IsVisible = false;
            E8_botonIZQ.IsVisible = false;
            
        }
        #endregion
        #region TABLARENTABILIDAD
        /// <summary>
        /// Hides the other tables and shows the profitability grid. It then picks the build path or
        /// the update path.
        /// </summary>
        private void RellenarTablaRentabilidad()
        {
            OcultarTodas();
            GridTablaRentabilidad.IsVisible = true;
            // The first call, while tablaRentabilidadCreada is false, runs
            // RellenarTablaRentabilidad_1. Every later call runs RellenarTablaRentabilidad_2.
            if (!tablaRentabilidadCreada)
            {
                RellenarTablaRentabilidad_1();
            }
            else
            {
                RellenarTablaRentabilidad_2();
            }
            // Setting the flag after either branch means the first path runs only once, unless
            // something else clears the flag.
            tablaRentabilidadCreada = true;
        }
        #endregion
    }
}
