/*
 * Builds and refreshes a profitability grid for the current round's 15 matches, and a hit-count
 * grid, from data held in datosGlobales. RellenarTablaRentabilidad_1 clears GridTablaRentabilidad
 * and adds its children in a fixed order: 13 header labels, 13 labels for each of rows 1 to 15,
 * then 15 transparent buttons over column 0. RellenarTablaRentabilidad_2 rewrites those labels by
 * child index, so it only works after _1 has built the grid in that order. Tapping a row button
 * clears that row's winning result and refreshes through _2. RellenarAciertos fills GridAciertos
 * once, guarded by the aciertosRellenada flag.
 */
using System;
using Xamarin.Forms;

namespace Peldenix
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Rebuilds the whole table from scratch and attaches the per-row buttons; later refreshes
        /// go through RellenarTablaRentabilidad_2, which depends on the child order created here.
        /// </summary>
        private void RellenarTablaRentabilidad_1()
	    {        
            string sNom1, sNom2;
            int n, j, k, i;

            // Ocultamos todas las demás tablas antes de mostrar ésta.
            OcultarTodas();
            GridTablaRentabilidad.IsVisible = true;

            // Pink marks the header row and the last row; white marks the 14 ordinary match rows.
            var estiloAciertosWhite = (Style)Resources["TablaAciertosTransLabelWhite"];
            var estiloAciertosPink = (Style)Resources["TablaAciertosTransLabelPink"];
            // Clearing first makes the header labels children 0 to 12, so row r's label in column
            // c ends up at child index r*13+c.
            VaciarGrid(GridTablaRentabilidad);			
			GridTablaRentabilidad.Children.Add(new Label() { Text = "  #  ", Style = estiloAciertosPink }, 0, 0);
			GridTablaRentabilidad.Children.Add(new Label() { Text = "LOCAL", Style = estiloAciertosPink }, 1, 0);
			GridTablaRentabilidad.Children.Add(new Label() { Text = "VISITANTE", Style = estiloAciertosPink }, 2, 0);
			GridTablaRentabilidad.Children.Add(new Label() { Text = "  S.  ", Style = estiloAciertosPink }, 3, 0);
			GridTablaRentabilidad.Children.Add(new Label() { Text = "  1  ", Style = estiloAciertosPink }, 4, 0);
            GridTablaRentabilidad.Children.Add(new Label() { Text = "  X  ", Style = estiloAciertosPink }, 5, 0);
			GridTablaRentabilidad.Children.Add(new Label() { Text = "  2  ", Style = estiloAciertosPink }, 6, 0);
            GridTablaRentabilidad.Children.Add(new Label() { Text = "  1  ", Style = estiloAciertosPink }, 7, 0);
            GridTablaRentabilidad.Children.Add(new Label() { Text = "  X  ", Style = estiloAciertosPink }, 8, 0);
            GridTablaRentabilidad.Children.Add(new Label() { Text = "  2  ", Style = estiloAciertosPink }, 9, 0);
            GridTablaRentabilidad.Children.Add(new Label() { Text = "  1  ", Style = estiloAciertosPink }, 10, 0);
            GridTablaRentabilidad.Children.Add(new Label() { Text = "  X  ", Style = estiloAciertosPink }, 11, 0);
            GridTablaRentabilidad.Children.Add(new Label() { Text = "  2  ", Style = estiloAciertosPink }, 12, 0);

            // Rows 1 to 14 hold matches 0 to 13; the last match (index 14) has a different layout
            // and is handled after the loop.
            for (j = 0; j < 14; j++)
            {
                // Padding with 12 spaces before Substring(0, 12) keeps short names from throwing;
                // longer names are cut to 12 characters and trailing padding is trimmed.
                sNom1 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[j].Equipo1 + "            ").Substring(0, 12).Trim();
                sNom2 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[j].Equipo2 + "            ").Substring(0, 12).Trim();
                // k is the column index of the winning result (0, 1 or 2), or -1 while the result
                // is unknown.
                k = ResToInt(datosGlobales.CombinacionGanadora[j]);

                GridTablaRentabilidad.Children.Add(new Label() { Text = (j + 1).ToString(), Style = estiloAciertosWhite }, 0, j + 1);
                GridTablaRentabilidad.Children.Add(new Label() { Text = sNom1, Style = estiloAciertosWhite }, 1, j + 1);
                GridTablaRentabilidad.Children.Add(new Label() { Text = sNom2, Style = estiloAciertosWhite }, 2, j + 1);

                if (k > -1)
                {
                    // Ratio of BF percentage to LAE percentage for the winning sign, as a whole
                    // percentage: BF 45.7 and LAE 38 give 4570/38 = 120.
                    n = (int)((datosGlobales.PorcentajesBF[j, k] * 100) / datosGlobales.PorcentajesLAE[j, k]);
                }
                else
                {
                    // With no result, column 3 is painted LightGray whatever n holds.
                    n = 100;
                }

                GridTablaRentabilidad.Children.Add(new Label() {
                    Text = datosGlobales.CombinacionGanadora[j].ToString(),
                    Style = estiloAciertosWhite,
                    BackgroundColor = (k > -1) ? Colores.Rentabilidad(n) : Color.LightGray
                    }, 3, j + 1);

                // Columns 4 to 6 show the LAE percentages for 1, X and 2, each coloured by
                // Colores.PorcLAE.
                n = datosGlobales.PorcentajesLAE[j, 0];
                GridTablaRentabilidad.Children.Add(new Label() { Text = n.ToString(), Style = estiloAciertosWhite, BackgroundColor = Colores.PorcLAE(n) }, 4, j + 1);
                n = datosGlobales.PorcentajesLAE[j, 1];
                GridTablaRentabilidad.Children.Add(new Label() { Text = n.ToString(), Style = estiloAciertosWhite, BackgroundColor = Colores.PorcLAE(n) }, 5, j + 1);
                n = datosGlobales.PorcentajesLAE[j, 2];
                GridTablaRentabilidad.Children.Add(new Label() { Text = n.ToString(), Style = estiloAciertosWhite, BackgroundColor = Colores.PorcLAE(n) }, 6, j + 1);

                // Columns 7 to 9 show the BF percentages, truncated to int before display and
                // colouring.
                n = (int)datosGlobales.PorcentajesBF[j, 0];
                GridTablaRentabilidad.Children.Add(new Label() { Text = n.ToString(), Style = estiloAciertosWhite, BackgroundColor = Colores.PorcBF(n) }, 7, j + 1);
                n = (int)datosGlobales.PorcentajesBF[j, 1];
                GridTablaRentabilidad.Children.Add(new Label() { Text = n.ToString(), Style = estiloAciertosWhite, BackgroundColor = Colores.PorcBF(n) }, 8, j + 1);
                n = (int)datosGlobales.PorcentajesBF[j, 2];
                GridTablaRentabilidad.Children.Add(new Label() { Text = n.ToString(), Style = estiloAciertosWhite, BackgroundColor = Colores.PorcBF(n) }, 9, j + 1);

                // Only BF*100 is cast, so the division by the int LAE value is integer division:
                // 45.7 and 38 give 4570/38 = 120. An LAE value of 0 makes this throw.
                n = (int)(datosGlobales.PorcentajesBF[j, 0] * 100) / datosGlobales.PorcentajesLAE[j, 0];
                GridTablaRentabilidad.Children.Add(new Label() { Text = n.ToString(), Style = estiloAciertosWhite, BackgroundColor = Colores.Rentabilidad(n) }, 10, j + 1);
                n = (int)(datosGlobales.PorcentajesBF[j, 1] * 100) / datosGlobales.PorcentajesLAE[j, 1];
                GridTablaRentabilidad.Children.Add(new Label() { Text = n.ToString(), Style = estiloAciertosWhite, BackgroundColor = Colores.Rentabilidad(n) }, 11, j + 1);
                n = (int)(datosGlobales.PorcentajesBF[j, 2] * 100) / datosGlobales.PorcentajesLAE[j, 2];
                GridTablaRentabilidad.Children.Add(new Label() { Text = n.ToString(), Style = estiloAciertosWhite, BackgroundColor = Colores.Rentabilidad(n) }, 12, j + 1);
            } // finJ

            // The last row shows only names and a two-character result built from
            // CombinacionGanadora[14] and [15], so CombinacionGanadora needs at least 16 entries.
            j = 14;
            sNom1 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[j].Equipo1 + "            ").Substring(0, 12).Trim();
            sNom2 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[j].Equipo2 + "            ").Substring(0, 12).Trim();
            GridTablaRentabilidad.Children.Add(new Label() { Text = (j + 1).ToString(), Style = estiloAciertosPink }, 0, j + 1);
            GridTablaRentabilidad.Children.Add(new Label() { Text = sNom1, Style = estiloAciertosPink }, 1, j + 1);
            GridTablaRentabilidad.Children.Add(new Label() { Text = sNom2, Style = estiloAciertosPink }, 2, j + 1);

            GridTablaRentabilidad.Children.Add(new Label() {
                Text = datosGlobales.CombinacionGanadora[j]+ datosGlobales.CombinacionGanadora[j + 1].ToString(),
                Style = estiloAciertosPink
                }, 3, j + 1);

            // Empty labels keep 13 children in this row, so indices stay aligned with the r*13+c
            // layout.
            for (i = 4; i <= 12; i++){				
				GridTablaRentabilidad.Children.Add(new Label() { Text = "", Style = estiloAciertosPink }, i, j + 1);
			}

            // Buttons are added after every label, so they take child indices 208 onward and leave
            // the label indices untouched.
            for (i = 1; i <= 15; i++)
            {
                Button boton = new Button();
                // ClassId 101 to 115 carries the row number to the click handler.
                boton.ClassId = (100 + i).ToString();
                boton.BackgroundColor = Color.Transparent;
                boton.Clicked += (sender, e) =>
                {
                    // The handler reads ClassId from the captured button, so each closure keeps
                    // its own row number even though i is shared.
                    int ir = int.Parse(boton.ClassId);
                    datosGlobales.VaciarGanadora(ir);
                    // After the winning result is cleared, the grid is refreshed in place instead
                    // of being rebuilt, which keeps these buttons attached.
                    RellenarTablaRentabilidad_2();

                    // Cached estimates were computed from the previous winning combination, so
                    // they are discarded once it changes.
                    if (tablaEstimacionCreada)
                    {
                        VaciarRegistroEstimaciones();
                    }

                    ActualizarBotonAlternar();
                };
                GridTablaRentabilidad.Children.Add(boton, 0, i);
            } // finI

	    }	                

        /// <summary>
        /// Integer percentage of n over ColumnasJugadas, truncated: n = 37 of 200 gives 3700/200 =
        /// 18, returned as " 18% ". ColumnasJugadas of 0 throws.
        /// </summary>
        public string Porcentaje(int n) {
			return " " + (n*100/datosGlobales.ColumnasJugadas).ToString() + "% ";		
		} // fin

        /// <summary>
        /// Same calculation against ColumnasJugadasE8.
        /// </summary>
        public string PorcentajeE8(int n) {
			return " " + (n*100/datosGlobales.ColumnasJugadasE8).ToString() + "% ";		
		} // fin

        /// <summary>
        /// Maps a result sign to its column in the percentage arrays; any other character,
        /// including lowercase 'x' or a blank, gives -1.
        /// </summary>
        public int ResToInt(char ch) {
            int d = -1;
            if (ch == '1') { d = 0; }
            if (ch == 'X') { d = 1; }
            if (ch == '2') { d = 2; }
            return d;
        } // fin

        /// <summary>
        /// Updates the labels made by RellenarTablaRentabilidad_1 through their child index
        /// (row+1)*13+column. It uses the same formulas as the first build, with names cut to
        /// LONG_NOMBRES instead of 12.
        /// </summary>
        private void RellenarTablaRentabilidad_2()
        {
            string sNom1, sNom2;
            int n, j, k;

            for (j = 0; j < 14; j++)
            {
                sNom1 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[j].Equipo1 + "            ").Substring(0, LONG_NOMBRES).Trim();
                sNom2 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[j].Equipo2 + "            ").Substring(0, LONG_NOMBRES).Trim();
                // k is recomputed because the winning combination may have just been cleared by a
                // row button.
                k = ResToInt(datosGlobales.CombinacionGanadora[j]);

                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 0]).Text = (j + 1).ToString();
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 1]).Text = sNom1;
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 2]).Text = sNom2;

                // Same ratio as the initial build, but the division here is integer division: BF
                // 45.7 and LAE 38 give 4570/38 = 120.
                if (k > -1){
                    n = (int)(datosGlobales.PorcentajesBF[j, k]*100)/datosGlobales.PorcentajesLAE[j, k];
                }
                else{
                    n = 100;
                }

                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 3]).Text = datosGlobales.CombinacionGanadora[j].ToString();
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 3]).BackgroundColor = (k > -1) ? Colores.Rentabilidad(n) : Color.LightGray;

                // The LAE, BF and ratio cells in columns 4 to 12 are rewritten in the same order
                // as they were created.
                n = datosGlobales.PorcentajesLAE[j, 0];
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 4]).Text = n.ToString();
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 4]).BackgroundColor = Colores.PorcLAE(n);

                n = datosGlobales.PorcentajesLAE[j, 1];
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 5]).Text = n.ToString();
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 5]).BackgroundColor = Colores.PorcLAE(n);

                n = datosGlobales.PorcentajesLAE[j, 2];
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 6]).Text = n.ToString();
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 6]).BackgroundColor = Colores.PorcLAE(n);

                n = (int)datosGlobales.PorcentajesBF[j, 0];
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 7]).Text = n.ToString();
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 7]).BackgroundColor = Colores.PorcBF(n);

                n = (int)datosGlobales.PorcentajesBF[j, 1];
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 8]).Text = n.ToString();
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 8]).BackgroundColor = Colores.PorcBF(n);

                n = (int)datosGlobales.PorcentajesBF[j, 2];
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 9]).Text = n.ToString();
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 9]).BackgroundColor = Colores.PorcBF(n);

                // The per-sign ratios use integer division by LAE, so an LAE value of 0 throws.
                n = (int)(datosGlobales.PorcentajesBF[j, 0] * 100) / datosGlobales.PorcentajesLAE[j, 0];
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 10]).Text = n.ToString();
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 10]).BackgroundColor = Colores.Rentabilidad(n);

                n = (int)(datosGlobales.PorcentajesBF[j, 1] * 100) / datosGlobales.PorcentajesLAE[j, 1];
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 11]).Text = n.ToString();
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 11]).BackgroundColor = Colores.Rentabilidad(n);

                n = (int)(datosGlobales.PorcentajesBF[j, 2] * 100) / datosGlobales.PorcentajesLAE[j, 2];
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 12]).Text = n.ToString();
                ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 12]).BackgroundColor = Colores.Rentabilidad(n);

            } // finJ

            // For the last row, the names and the two-character result are refreshed. P15Jugado is
            // written to child 15*13+5 = 200 of GridTablaGeneral, which needs that grid to have at
            // least 201 children.
            j = 14;
            sNom1 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[j].Equipo1 + "            ").Substring(0, LONG_NOMBRES).Trim();
            sNom2 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[j].Equipo2 + "            ").Substring(0, LONG_NOMBRES).Trim();
            k = ResToInt(datosGlobales.CombinacionGanadora[j]);

            ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 0]).Text = (j + 1).ToString();
            ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 1]).Text = sNom1;
            ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 2]).Text = sNom2;

            ((Label)GridTablaRentabilidad.Children[(j + 1) * 13 + 3]).Text = datosGlobales.CombinacionGanadora[j] + datosGlobales.CombinacionGanadora[j+1].ToString();            
            
            ((Label)GridTablaGeneral.Children[(j + 1) * 13 + 5]).Text = datosGlobales.P15Jugado;
        }

        /// <summary>
        /// Colours the hit-count grid: row 0 holds hit counts 0 to 15, and row 1 holds how many
        /// columns reached each count.
        /// </summary>
        public void RellenarAciertos()
        {
            // The flag is set before any work, so a later call returns at once even if this one
            // fails partway.
            if (aciertosRellenada)
            {
                // La tabla de aciertos sólo necesita llenarse una vez.
                return;
            }
            aciertosRellenada = true;

            // Cleared so that a call made while the flag is false does not stack labels on old
            // ones.
            VaciarGrid(GridAciertos);
            // Both styles load the same resource, so the two branches below differ only in
            // background colour.
            var estilo1 = (Style)Resources["TablaAciertosTransLabelDarkRed"];
            var estilo2 = (Style)Resources["TablaAciertosTransLabelDarkRed"];

			// Indexes 0 to 15, so datosGlobales.Aciertos must have at least 16 entries.
			for (int i = 0; i < 16; i++){
				// Counts with no columns keep the PorcBF(0) colour.
				var v = Colores.PorcBF(0);
				// A reached count gets PorcBF(10), brighter the closer it is to PartidosJugados.
				// With 10 matches played: 10 gives PorcBF(100), 9 gives 80, 8 gives 60, 7 gives
				// 40, 6 gives 25, and lower counts stay at 10.
				if (datosGlobales.Aciertos[i] > 0) {
					v = Colores.PorcBF(10);
					if (i == datosGlobales.PartidosJugados) {
						v = Colores.PorcBF(100); }
					if (i == datosGlobales.PartidosJugados-1) {
						v = Colores.PorcBF(80);
					} 
					if (i == datosGlobales.PartidosJugados-2) { 
						v = Colores.PorcBF(60); 
					} 
					if (i == datosGlobales.PartidosJugados-3) { 
						v = Colores.PorcBF(40); 
					} 
					if (i == datosGlobales.PartidosJugados-4) { 
						v = Colores.PorcBF(25); 
					}
				}
				// More hits than matches played cannot yet occur, so those cells are greyed out.
				if (i > datosGlobales.PartidosJugados) {
					GridAciertos.Children.Add(new Label() { Text = i.ToString(), Style = estilo1, TextColor = Color.Black, BackgroundColor = Color.Gray }, i, 0);
				} else {
					GridAciertos.Children.Add(new Label() { Text = i.ToString(), Style = estilo2, TextColor = Color.Black, BackgroundColor = v }, i, 0);			
				}
                // Until Cargados is set, every count cell shows "-" on grey.
                if (datosGlobales.Cargados)
                {
                    if (i > datosGlobales.PartidosJugados)
                    {
                        GridAciertos.Children.Add(new Label() { Text = datosGlobales.Aciertos[i].ToString(), Style = estilo1, TextColor = Color.Black, BackgroundColor = Color.Gray }, i, 1);
                    }
                    else
                    {
                        GridAciertos.Children.Add(new Label() { Text = datosGlobales.Aciertos[i].ToString(), Style = estilo2, TextColor = Color.Black, BackgroundColor = v }, i, 1);
                    }
                }
                else
                {
                    // Ni siquiera se ha consultado BF, así que aparece un "-" en todas las casillas.
                    GridAciertos.Children.Add(new Label() { Text = "-", Style = estilo1, TextColor = Color.Black, BackgroundColor = Color.Gray }, i, 1);
                }
            }

            // The last argument is the number of matches still to be played: 14 minus
            // PartidosJugados.
            datosGlobales.RellenarPremiosConseguidos(GridAciertos, datosGlobales.MaxAciertos, 14-datosGlobales.PartidosJugados);
            // lblInfoDebug is passed in for MostrarLineaDeTiempo to use.
            datosGlobales.MostrarLineaDeTiempo(GridAciertos, lblInfoDebug);

            // Rellenamos en color azul el E8 si éste se ha logrado

            if (datosGlobales.AciertosE8[8] > 0)
            {
                // The E8 label turns blue when AciertosE8[8] is above zero.
                lblE8.BackgroundColor = Color.FromHex("#255192");  // Azul                     
            }                
		}
    }
}
