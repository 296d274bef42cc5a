/*
 * Button handlers and layout helpers for the main page, which show one result table at a time over
 * data held in datosGlobales. Each table handler ignores taps while a download is running. It then
 * processes the loaded data the first time it is needed, refills the shared hits grid and its own
 * table, or writes a not-downloaded message into lblLogo when nothing is loaded. Which grid is
 * visible is the only record of the current table, and GridActual and ActualizarActual read it
 * back. MeterLabelsTGeneral adds the general table's children in a fixed order, and later code
 * reaches cells by child index, so that order must not change. columnaEscrutada is shared by the
 * percentages handler and the arrow buttons as the first column of the six-column window on
 * ColumnasMaxListado.
 */
using System;
using System.Collections.Generic;
using Plugin.Connectivity;
using Xamarin.Forms;
using System.Linq;

namespace Peldenix
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Unlike the other table handlers, this one does not call RellenarAciertos, so the hits
        /// grid keeps whatever it last showed.
        /// </summary>
        private void BtnHorario_Clicked(object sender, EventArgs e)
        {
            if (datosGlobales.CargandoDatos) return;

            // Processed data is reused as is; ProcesarDatos runs only when data is loaded but not
            // yet processed.
            if (datosGlobales.Procesados) RellenarTablaHorarios();
            else
            if (datosGlobales.Cargados)
            {
                datosGlobales.ProcesarDatos();
                RellenarTablaHorarios();
            }
            else lblLogo.Text = "DATOS NO DESCARGADOS";
        }

        private void BtnPorcentajes_Clicked(object sender, EventArgs e)
        {
            if (datosGlobales.CargandoDatos) return;

            // The yellow column image is up only after MostrarPrincipal, so a tap while it shows
            // switches the general table into column-browsing mode instead of rebuilding it.
            if (imgColumnasAmarillo.IsVisible)
            {                
                MostrarFlechasTG();
                imgColumnasAmarillo.IsVisible = false;
                imgColumnas.IsVisible = true;
                // The window steps back six columns and is clamped at 0, e.g. 8 gives 2 and the
                // header shows 3 to 8, while 4 gives 0 and the header shows 1 to 6.
                columnaEscrutada -= 6;
                if (columnaEscrutada < 0) columnaEscrutada = 0;
                // Fourteen match rows by six visible columns; general-table rows hold twelve
                // children each, so cell (match k, column j) is child 12*(k+1)+4+j, e.g. k=0, j=0
                // is child 16, and child 4+j is the header label of row 0.
                for (int k = 0; k < 14; k++)
                    for (int j = 0; j < 6; j++)
                    {
                        // Positions past the end of ColumnasMaxListado are drawn as '-', so a
                        // short list still fills all six columns.
                        char ch = '-';
                        if (columnaEscrutada + j < datosGlobales.ColumnasMaxListado.Count)
                            ch= datosGlobales.ColumnasMaxListado[columnaEscrutada + j][k];
                        ((Label)GridTablaGeneral.Children[4 + j]).Text = (columnaEscrutada + j + 1).ToString();
                        ((Label)GridTablaGeneral.Children[12 * (k + 1) + 4 + j]).Text = ch.ToString();
                        ((Label)GridTablaGeneral.Children[12 * (k + 1) + 4 + j]).BackgroundColor
                            = Colores.Elige8Aci(ch, datosGlobales.CombinacionGanadora[k], 10);
                        ((Label)GridTablaGeneral.Children[12 * (k + 1) + 4 + j]).TextColor = Color.Black;
                    }
                return;
            }            
            // In table mode the arrows are hidden, so column browsing only works after the
            // yellow-image branch above has shown them.
            OcultarFlechasTG();

            if (datosGlobales.Procesados)
            {
                RellenarAciertos();
                RellenarTablaGeneral();
            }
            else
            if (datosGlobales.Cargados)
            {
                datosGlobales.ProcesarDatos();
                RellenarAciertos();
                RellenarTablaGeneral();
            }
            else lblLogo.Text = "DATOS NO DESCARGADOS";
        }

        private void BtnE8_Clicked(object sender, EventArgs e)
        {
            if (datosGlobales.CargandoDatos) return;

            // With no matching Elige 8 round the handler stops before any processing, leaving the
            // current table as it was.
            if (datosGlobales.CoincideJornadaE8 == false)
            {
                lblLogo.Text = "Sin Datos Elige 8";
                return;
            }
                        
            // Both processing flags must be set to reuse the data; otherwise the general and Elige
            // 8 processing both run again as long as data is loaded.
            if (datosGlobales.Procesados && datosGlobales.ProcesadosE8) 
            {
                RellenarAciertos();
                RellenarTablaE8();
            }
            else
            if (datosGlobales.Cargados)
            {
                datosGlobales.ProcesarDatos();
                datosGlobales.ProcesarDatosE8();
                RellenarAciertos();
                RellenarTablaE8();
                // The hits grid and Elige 8 table are still filled even when Elige 8 processing
                // leaves its flag unset; the message only tells the user that nothing was found.
                if (!datosGlobales.ProcesadosE8)
                    lblLogo.Text = "Sin Datos Elige 8";
            }
            else lblLogo.Text = "DATOS NO DESCARGADOS";
        }

        private void BtnRentabilidad_Clicked(object sender, EventArgs e)
        {
            if (datosGlobales.CargandoDatos) return;

            // The error checks apply only when data is loaded; an error in either percentage
            // source makes the tap do nothing, with no message.
            if(datosGlobales.Cargados && datosGlobales.PorcentajesLAExml.TieneErrores)
                return;
            if (datosGlobales.Cargados && datosGlobales.PorcentajesBFxml.TieneErrores)
                return;
            if (datosGlobales.Procesados)
            {
                RellenarAciertos();
                RellenarTablaRentabilidad();
            }
            else
            if (datosGlobales.Cargados)
            {
                datosGlobales.ProcesarDatos();
                RellenarAciertos();
                RellenarTablaRentabilidad();
            }
            else lblLogo.Text = "DATOS NO DESCARGADOS";
        }

        private void BtnSemaforo_Clicked(object sender, EventArgs e)
        {
            if (datosGlobales.CargandoDatos) return;

            if (datosGlobales.Procesados)
            {
                RellenarAciertos();
                RellenarTablaSemaforo();
            }
            else
            if (datosGlobales.Cargados)
            {
                datosGlobales.ProcesarDatos();
                RellenarAciertos();
                RellenarTablaSemaforo();
            }
            else lblLogo.Text = "DATOS NO DESCARGADOS";
        }

        private void BtnPremios_Clicked(object sender, EventArgs e)
        {
            if (datosGlobales.CargandoDatos) return;

            if (datosGlobales.Procesados)
            {
                RellenarAciertos();
                RellenarTablaPremios();
            }
            else
            if (datosGlobales.Cargados)
            {
                datosGlobales.ProcesarDatos();
                RellenarAciertos();
                RellenarTablaPremios();
            }
            else lblLogo.Text = "DATOS NO DESCARGADOS";
        }

        private void BtnEstimacion_Clicked(object sender, EventArgs e)
        {
            if (datosGlobales.CargandoDatos) return;

            if (datosGlobales.Procesados)
            {
                RellenarAciertos();
                RellenarTablaEstimacion();
            }
            else
            if (datosGlobales.Cargados)
            {
                datosGlobales.ProcesarDatos();
                RellenarAciertos();
                RellenarTablaEstimacion();
            }
            else lblLogo.Text = "DATOS NO DESCARGADOS";
        }

        /// <summary>
        /// Converts cents to euros with two decimals, e.g. 12345 gives "123.45€ " with the
        /// separators of the current culture and a trailing space.
        /// </summary>
        private string aEuros(int cent) { return (cent / 100.0).ToString("N2") + "€ "; }

        private void VaciarGrid(Grid g)
        { g.Children.Clear(); }

        private void BtnDescargar_Clicked(object sender, EventArgs e)
        {
            // While a download runs, further taps are ignored so GetAllData is not started twice.
            if (datosGlobales.CargandoDatos)
                return;            


            // Rotation is reset first so RotateTo always spins the icon 25 full turns over 50
            // seconds; neither animation is awaited, so the method goes on at once.
            imgAct.Rotation = 0;
            imgAct.RotateTo(360 * 25, 50000);

            lblLogo.Opacity = 0.8;
            lblLogo.FadeTo(0.4, 800);

            // The loading flag is raised before GetAllData so every table handler ignores taps
            // from this point.
            datosGlobales.CargandoDatos = true;

            datosGlobales.GetAllData(lblLogo, imgAct, GridAciertos, lblInfoDebug, true, this, 0);

            // Estimation records are cleared only if that table was ever built, since they belong
            // to the data now being replaced.
            if (this.tablaEstimacionCreada) VaciarRegistroEstimaciones();

            OcultarTodas();
            GridTablaMenu.IsVisible = true;
            // Marks the hits grid as not filled, so it is redrawn with the new data.
            aciertosRellenada = false;
        }

        /// <summary>
        /// The two column images are a pair that is switched together, so exactly one of them
        /// shows; the yellow one is what puts BtnPorcentajes_Clicked into browsing mode.
        /// </summary>
        private void MostrarPrincipal()
        {
            GridTablaGeneral.IsVisible = true;
            imgColumnas.IsVisible = false;
            imgColumnasAmarillo.IsVisible = true;
        }

        private void OcultarPrincipal()
        {
            GridTablaGeneral.IsVisible = false;
            imgColumnasAmarillo.IsVisible = false;
            imgColumnas.IsVisible = true;
        }

        /// <summary>
        /// Hides every table grid, including the menu, leaving the caller to make one visible
        /// again.
        /// </summary>
        private void OcultarTodas()
        {
            OcultarPrincipal();

            GridTabla.IsVisible = false;
            GridTablaRentabilidad.IsVisible = false;
            GridTablaHorarios.IsVisible = false;
            GridTablaEstimacion.IsVisible = false;
            GridTablaPremios.IsVisible = false;
            GridTablaSemaforo.IsVisible = false;
            GridTablaMenu.IsVisible = false;
            GridTablaE8.IsVisible = false;
        }

        /// <summary>
        /// Checks the grids in a fixed order and returns the first visible one, or null when all
        /// are hidden.
        /// </summary>
        private Grid GridActual()
        {
            if (GridTablaGeneral.IsVisible) return GridTablaGeneral;
            if (GridTabla.IsVisible) return GridTabla;
            if (GridTablaRentabilidad.IsVisible) return GridTablaRentabilidad;
            if (GridTablaHorarios.IsVisible) return GridTablaHorarios;
            if (GridTablaEstimacion.IsVisible) return GridTablaEstimacion;
            if (GridTablaPremios.IsVisible) return GridTablaPremios;
            if (GridTablaSemaforo.IsVisible) return GridTablaSemaforo;
            if (GridTablaMenu.IsVisible) return GridTablaMenu;
            if (GridTablaE8.IsVisible) return GridTablaE8;
            return null;
        }

        /// <summary>
        /// Reruns the handler of the visible table with null sender and arguments, which the
        /// handlers never read; GridTabla and the menu have no handler here and are left as they
        /// are.
        /// </summary>
        private void ActualizarActual()
        {
            if (GridTablaGeneral.IsVisible) BtnPorcentajes_Clicked(null, null);
            if (GridTablaRentabilidad.IsVisible) BtnRentabilidad_Clicked(null, null);
            if (GridTablaHorarios.IsVisible) BtnHorario_Clicked(null, null);
            if (GridTablaEstimacion.IsVisible) BtnEstimacion_Clicked(null, null);
            if (GridTablaPremios.IsVisible) BtnPremios_Clicked(null, null);
            if (GridTablaSemaforo.IsVisible) BtnSemaforo_Clicked(null, null);
            if (GridTablaE8.IsVisible) BtnE8_Clicked(null, null);
        }

        /// <summary>
        /// Replaces the first FontSize setter with one scaled to the page width, e.g. width 300
        /// with the defaults gives 15*300/600 = 7.5; a style without such a setter is left
        /// unchanged.
        /// </summary>
        private void AjustarFontSize(Style s, double fs = 15, double paraUnWidthDe = 600)
        {
            foreach (Setter se in s.Setters)
            {
                if (se.Property == Label.FontSizeProperty)
                {
                    // Returning straight after changing Setters keeps the foreach from going on
                    // over a collection it has just modified.
                    s.Setters.Remove(se);
                    s.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (fs * width / paraUnWidthDe) });
                    return;
                }
            }
        }

        private void MeterLabelsTGeneral()
        {
            Style s1 = (Style)Resources["TablaAciertosTransLabelWhite"];
            Style s2 = (Style)Resources["TablaAciertosTransLabelGray"];
            Style s3 = (Style)Resources["TablaAciertosTransLabelPink"];
            // Children 0 to 11 are the header row; rows 1 to 14 take children 12 to 179, and rows
            // 15 and 16 take 180 to 203, which is what the index arithmetic elsewhere relies on.
            for (int i = 0; i < 12; i++) GridTablaGeneral.Children.Add(new Label { Style = s3 }, i, 0);

            for (int i = 1; i < 15; i++)
                for (int j = 0; j < 12; j++)
                    GridTablaGeneral.Children.Add(new Label { Style = s1 }, j, i);

            for (int i = 0; i < 12; i++) GridTablaGeneral.Children.Add(new Label { Style = s3 }, i, 15);
            for (int j = 0; j < 12; j++) GridTablaGeneral.Children.Add(new Label { Style = s2 }, j, 16);

            ///       para quitar y poner la cruz predicha

            for (int i = 1; i < 15; i++)
                for (int j = 7; j < 10; j++)
                {
                    // Forty-two transparent buttons cover columns 7 to 9 of each match row,
                    // children 204 to 245; ClassId numbers them three per match, e.g. row 1 column
                    // 7 is 0 and row 14 column 9 is 41.
                    Button b = new Button { ClassId = ((i - 1) * 3 + j - 7) + "", BackgroundColor = Color.Transparent };
                    // Because b is declared inside the loop, each handler captures its own button
                    // and reads that button's ClassId.
                    b.Clicked += (object o, EventArgs e) =>
                    {
                        // Edits to the combination are accepted only while columnaEscrutada is
                        // negative; otherwise the tap does nothing.
                        if (columnaEscrutada < 0) { 
                        int a = int.Parse(b.ClassId);
                        datosGlobales.CambiarGanadora(a);
                        RellenarTablaGeneral();
                        ((Image)GridTablaGeneral.Children[246]).IsVisible = datosGlobales.CombinacionGanadora != datosGlobales.CombinacionGanadoraReal;
                        if (this.tablaEstimacionCreada) VaciarRegistroEstimaciones();
                            ActualizarBotonAlternar();
                        }
                    };
                    GridTablaGeneral.Children.Add(b, j, i);
                }
            // Added right after the 42 buttons, this image becomes child 246, the index the button
            // handlers use to reach it.
            Image imagen = new Image
            {
                ClassId = "imgRecargar",
                BackgroundColor = Color.Transparent,
                Source = "actualizar",
                Margin = new Thickness(3),
                IsVisible = datosGlobales.CombinacionGanadora != datosGlobales.CombinacionGanadoraReal
            };
            GridTablaGeneral.Children.Add(imagen, 8, 15);
            // Shares cell (8, 15) with the reload image and acts only while the combination has
            // been changed, restoring the real one and hiding the image.
            Button b2 = new Button
            {
                ClassId = "btnActualizar",
                BackgroundColor = Color.Transparent,
                IsVisible = true
            };
            b2.Clicked += (object o, EventArgs e) => {
                if (datosGlobales.CombinacionGanadora != datosGlobales.CombinacionGanadoraReal)
                {
                    datosGlobales.ReestablecerGanadoraReal();
                    RellenarTablaGeneral();
                    ((Image)GridTablaGeneral.Children[246]).IsVisible = false;
                    if (this.tablaEstimacionCreada) VaciarRegistroEstimaciones();
                    ActualizarBotonAlternar();
                }
            };
            GridTablaGeneral.Children.Add(b2, 8, 15);

            ///       para quitar y poner la cruz predicha

            for (int i = 1; i < 16; i++)
            {
                Button b = new Button
                {
                    ClassId = (100 + i).ToString(),
                    BackgroundColor = Color.Transparent
                };
                b.Clicked += (object o, EventArgs e) =>
                {
                    int a = int.Parse(b.ClassId);
                    datosGlobales.VaciarGanadora(a);
                    RellenarTablaGeneral();
                    ((Image)GridTablaGeneral.Children[246]).IsVisible = datosGlobales.CombinacionGanadora != datosGlobales.CombinacionGanadoraReal;
                    if (this.tablaEstimacionCreada) VaciarRegistroEstimaciones();
                    ActualizarBotonAlternar();

                };
                GridTablaGeneral.Children.Add(b, 0, i);
                Grid.SetColumnSpan(b, 3);
            }

            // Each arrow is a label, an image and a button stacked in the same two-by-two cell
            // block; the button is added last, so it lies on top and takes the taps.
            TG_labelIZQ = new Label
            {
                Style = s3,
                Margin = 2
            };
            // The left arrow fills columns 6 and 7 of rows 15 and 16.
            GridTablaGeneral.Children.Add(TG_labelIZQ, 6, 15);
            Grid.SetRowSpan(TG_labelIZQ, 2);
            Grid.SetColumnSpan(TG_labelIZQ, 2);

            TG_imgIzq = new Image
            {
                ClassId = "imgRecargar",
                BackgroundColor = Color.Transparent,
                Source = "flechaizquierda",
                Margin = new Thickness(6),
            };
            GridTablaGeneral.Children.Add(TG_imgIzq, 6, 15);
            Grid.SetRowSpan(TG_imgIzq, 2);
            Grid.SetColumnSpan(TG_imgIzq, 2);

            TG_botonIZQ = new Button
            {
                ClassId = "btnIzquierda",
                BackgroundColor = Color.Transparent,
                IsVisible = true
            };
            TG_botonIZQ.Clicked += (object o, EventArgs e) => 
            {
                // Same repaint as the browsing branch of BtnPorcentajes_Clicked, moving six
                // columns back and clamping at 0.
                columnaEscrutada -= 6;
                if (columnaEscrutada < 0) columnaEscrutada = 0;
                for (int k = 0; k < 14; k++)
                    for (int j = 0; j < 6; j++)
                    {
                        char ch = '-';
                        if (columnaEscrutada + j < datosGlobales.ColumnasMaxListado.Count)
                            ch = datosGlobales.ColumnasMaxListado[columnaEscrutada + j][k];
                        ((Label)GridTablaGeneral.Children[4 + j]).Text = (columnaEscrutada + j + 1).ToString();
                        ((Label)GridTablaGeneral.Children[12 * (k + 1) + 4 + j]).Text = ch.ToString();
                        ((Label)GridTablaGeneral.Children[12 * (k + 1) + 4 + j]).BackgroundColor
                            = Colores.Elige8Aci(ch, datosGlobales.CombinacionGanadora[k], 10);
                        ((Label)GridTablaGeneral.Children[12 * (k + 1) + 4 + j]).TextColor = Color.Black;
                    }
            };
            GridTablaGeneral.Children.Add(TG_botonIZQ, 6, 15);
            Grid.SetRowSpan(TG_botonIZQ, 2);
            Grid.SetColumnSpan(TG_botonIZQ, 2);

            TG_labelDER = new Label
            {
                Style = s3,
                Margin = 2
            };
            // The right arrow fills columns 8 and 9, over the reload image and restore button that
            // sit in cell (8, 15).
            GridTablaGeneral.Children.Add(TG_labelDER, 8, 15);
            Grid.SetRowSpan(TG_labelDER, 2);
            Grid.SetColumnSpan(TG_labelDER, 2);

            TG_imgDer = new Image
            {
                ClassId = "imgRecargar",
                BackgroundColor = Color.Transparent,
                Source = "flechaderecha",
                Margin = new Thickness(6),
            };
            GridTablaGeneral.Children.Add(TG_imgDer, 8, 15);
            Grid.SetRowSpan(TG_imgDer, 2);
            Grid.SetColumnSpan(TG_imgDer, 2);

            TG_botonDER = new Button
            {
                ClassId = "btnDerecha",
                BackgroundColor = Color.Transparent,
                IsVisible = true
            };
            TG_botonDER.Clicked += (object o, EventArgs e) => 
            {
                // A step that would start past the list end is undone, e.g. with 10 columns, 6
                // stays 6, while 0 moves to 6 and shows columns 7 to 12 with the last two drawn as
                // '-'.
                columnaEscrutada += 6;
                if (columnaEscrutada >= datosGlobales.ColumnasMaxListado.Count) columnaEscrutada -= 6;
                for (int k = 0; k < 14; k++)
                    for (int j = 0; j < 6; j++)
                    {
                        char ch = '-';
                        if (columnaEscrutada + j < datosGlobales.ColumnasMaxListado.Count)
                            ch = datosGlobales.ColumnasMaxListado[columnaEscrutada + j][k];
                        ((Label)GridTablaGeneral.Children[4 + j]).Text = (columnaEscrutada + j + 1).ToString();
                        ((Label)GridTablaGeneral.Children[12 * (k + 1) + 4 + j]).Text = ch.ToString();
                        ((Label)GridTablaGeneral.Children[12 * (k + 1) + 4 + j]).BackgroundColor
                            = Colores.Elige8Aci(ch, datosGlobales.CombinacionGanadora[k], 10);
                        ((Label)GridTablaGeneral.Children[12 * (k + 1) + 4 + j]).TextColor = Color.Black;
                    }
            };
            GridTablaGeneral.Children.Add(TG_botonDER, 8, 15);
            Grid.SetRowSpan(TG_botonDER, 2);
            Grid.SetColumnSpan(TG_botonDER, 2);
        }

        /// <summary>
        /// Shows or hides all six arrow views together, so the label, image and button of each side
        /// never get out of step.
        /// </summary>
        private void MostrarFlechasTG()
        {
            TG_labelIZQ.IsVisible = true;
            TG_imgIzq.IsVisible = true;
            TG_botonIZQ.IsVisible = true;
            TG_labelDER.IsVisible = true;
            TG_imgDer.IsVisible = true;
            TG_botonDER.IsVisible = true;            
        }

        private void OcultarFlechasTG()
        { 
            TG_labelIZQ.IsVisible = false;
            TG_imgIzq.IsVisible = false;
            TG_botonIZQ.IsVisible = false;
            TG_labelDER.IsVisible = false;
            TG_imgDer.IsVisible = false;
            TG_botonDER.IsVisible = false;
        }

        /// <summary>
        /// Draws six Elige 8 columns starting at columnaE8escrutada, in the order of
        /// ListaColsE8Orden, where each entry's Orden picks a column of quinielaCombisE8.
        /// </summary>
        private void DibujarColumnasE8()
        {
            for (int k = 0; k < 14; k++)
                for (int j = 0; j < 6; j++)
                {
                    char ch = '-';
                    int aci = 0;
                    // Entries past the end of the list are drawn as '-' with zero hits.
                    if (columnaE8escrutada + j < datosGlobales.ListaColsE8Orden.Count)
                    {
                        ch = datosGlobales.quinielaCombisE8.Columna[datosGlobales.ListaColsE8Orden[columnaE8escrutada + j].Orden][k];
                        aci = datosGlobales.ListaColsE8Orden[columnaE8escrutada + j].Aciertos;
                    }
                    ((Label)GridTablaE8.Children[4 + j]).Text = (columnaE8escrutada + j + 1).ToString();
                    ((Label)GridTablaE8.Children[14 * (k + 1) + 4 + j]).Text = ch.ToString();
                    ((Label)GridTablaE8.Children[14 * (k + 1) + 4 + j]).BackgroundColor
                        = Colores.Elige8Aci(ch, datosGlobales.CombinacionGanadora[k], aci);
                    ((Label)GridTablaE8.Children[14 * (k + 1) + 4 + j]).TextColor =
                        aci == 18 ? Color.GreenYellow : Color.Black;
                }

            // Only the values 0 and 6 change the left arrow; at any other start it keeps its
            // previous visibility.
            if(columnaE8escrutada == 0)
            {
                E8_labelIZQ.IsVisible = false;
                E8_imgIzq.IsVisible = false;
                E8_botonIZQ.IsVisible = false;
            }
            if (columnaE8escrutada == 6)
            {
                E8_labelIZQ.IsVisible = true;
                E8_imgIzq.IsVisible = true;
                E8_botonIZQ.IsVisible = true;
            }

            // The right arrow hides once the next window would start past the list end, e.g. with
            // 10 columns a start of 6 hides it (12 > 10), while with 12 columns it stays visible.
            if (columnaE8escrutada + 6 > datosGlobales.ListaColsE8Orden.Count)
            {
                E8_labelDER.IsVisible = false;
                E8_imgDer.IsVisible = false;
                E8_botonDER.IsVisible = false;
            }
            else
            {
                E8_labelDER.IsVisible = true;
                E8_imgDer.IsVisible = true;
                E8_botonDER.IsVisible = true;
            }
        }
    }
}
