/*
 * Builds and refreshes a 16-row, 12-column estimation table in GridTablaEstimacion.
 * RellenarTablaEstimacion_1 creates every cell once: 192 labels in row-major order, then
 * transparent buttons, a reload image and arrow images. It also wires their taps to datosGlobales.
 * RellenarTablaEstimacion_2 rewrites the label texts and colours from datosGlobales, and
 * VaciarRegistroEstimaciones blanks the summary slots in rows 8–12. Every later access finds a
 * cell by its position in Children, so the order in which RellenarTablaEstimacion_1 adds children
 * fixes the indexes the other two methods use.
 */
using System;
using System.Net.Http;
using HtmlAgilityPack;
using Xamarin.Forms;


namespace Peldenix
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Only appends row and column definitions and children and never removes them, so it is
        /// meant to run once per grid, before RellenarTablaEstimacion_2 or any handler reads
        /// Children by index.
        /// </summary>
        private void RellenarTablaEstimacion_1()
        {
            datosGlobales.quinielaCombis.Horario.franjasHorarias();

            // Row 0 is the header, rows 1–14 hold matches 1–14 and row 15 holds match 15. The
            // right-hand columns reuse the same rows for prizes (1–6), the total (7), the slots
            // (8–12) and the estimated-column text and arrows (13–15).
            for (int i = 0; i < 16; i++)
            {
                GridTablaEstimacion.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }

            // Twelve star columns whose widths are proportions: 0 number, 1 local, 2 visitor, 3–5
            // the three signs, 6 a thin separator, 7 category, 8 hits, 9 prize, 10 amount, 11 a
            // thin right margin.
            GridTablaEstimacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            GridTablaEstimacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) }); //local
            GridTablaEstimacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            GridTablaEstimacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });  //apuesta1
            GridTablaEstimacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            GridTablaEstimacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });

            GridTablaEstimacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            GridTablaEstimacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) });
            GridTablaEstimacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) });
            GridTablaEstimacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(111, GridUnitType.Star) });
            GridTablaEstimacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(111, GridUnitType.Star) });

            GridTablaEstimacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Style styleTablaAciertosTransLabelGray = (Style)Resources["TablaAciertosTransLabelGray"];
            Style styleTablaAciertosTransLabelPink = (Style)Resources["TablaAciertosTransLabelPink"];

            // Header labels become children 0–11. Because every row then gets exactly 12 labels in
            // order, the label at row r and column c is always child r*12+c, which is the formula
            // used throughout.
            for (int i = 0; i < 12; i++)
            {
                GridTablaEstimacion.Children.Add(new Label() { Style = styleTablaAciertosTransLabelPink }, i, 0);
            }

            for (int i = 1; i < 15; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    // Columns 6–11 of row 7 form the pink TOT row. Column 10 is right-aligned for
                    // the total amount, while column 9 stays centred because it shows "--".
                    if (i == 7 && j > 5)
                    {
                        GridTablaEstimacion.Children.Add(
                            new Label()
                            {
                                Style = styleTablaAciertosTransLabelPink,
                                HorizontalTextAlignment = j == 10 ? TextAlignment.End : TextAlignment.Center
                            }, j, i);
                    }
                    else
                    {
                        // Columns 9 and 10 are right-aligned because they hold money amounts in
                        // the prize rows.
                        GridTablaEstimacion.Children.Add(
                            new Label()
                            {
                                Style = styleTablaAciertosTransLabelGray,
                                HorizontalTextAlignment = (j == 9 || j == 10 ? TextAlignment.End : TextAlignment.Center)
                            }, j, i);
                    }
                }
            }
            // Row 15 labels are children 180–191 and hold match 15, which is also pink.
            for (int i = 0; i < 12; i++)
            {
                GridTablaEstimacion.Children.Add(new Label() { Style = styleTablaAciertosTransLabelPink }, i, 15);
            }
            // 42 transparent buttons, children 192–233, are added after the labels in the sign
            // cells, so they lie on top and catch taps. ClassId packs match and sign as
            // (row-1)*3+(column-3): for example row 2, column 4 gives 1*3+1 = 4, and the range is
            // 0–41.
            for (int i = 1; i < 15; i++)
            {
                for (int j = 3; j < 6; j++)
                {
                    Button boton = new Button()
                    {
                        ClassId = ((i - 1) * 3 + j - 3).ToString(),
                        BackgroundColor = Color.Transparent
                    };
                    // boton is declared inside the loop body, so each lambda reads its own
                    // button's ClassId. The steps run in this order: change the result, empty the
                    // slots, redraw, then refresh the reload image and the toggle button.
                    boton.Clicked += (object send, EventArgs arg) =>
                    {
                        // Child 16*12+14*3 = 234 is the reload image, the first child added after
                        // the 192 labels and 42 buttons. It is shown only while the edited
                        // combination differs from the real one.
                        int id = int.Parse(boton.ClassId);
                        datosGlobales.CambiarGanadora(id);
                        VaciarRegistroEstimaciones();
                        RellenarTablaEstimacion_2();
                        ((Image)GridTablaEstimacion.Children[16 * 12 + 14 * 3]).IsVisible = datosGlobales.CombinacionGanadora != datosGlobales.CombinacionGanadoraReal;
                        ActualizarBotonAlternar();
                    };
                    GridTablaEstimacion.Children.Add(boton, j, i);
                }
            }

            // PARA RECUPERAR QUINIELA GANADORA REAL, TRAS USAR EL MODO ALTERNATIVO
            GridTablaEstimacion.Children.Add(
                new Image()
                {
                    ClassId = "imgRecargar",
                    BackgroundColor = Color.Transparent,
                    Source = "actualizar",
                    Margin = 3,
                    IsVisible = datosGlobales.CombinacionGanadora != datosGlobales.CombinacionGanadoraReal
                }, 4, 15);
            // Child 235 sits in the same cell as the reload image and is transparent, so the image
            // shows through. The button stays visible even when the image is hidden, which is why
            // its handler checks the combinations before doing anything.
            Button botonActualizar = new Button()
            {
                ClassId = "btnActualizar",
                BackgroundColor = Color.Transparent,
                IsVisible = true
            };
            botonActualizar.Clicked += (object send, EventArgs arg) =>
            {
                if (datosGlobales.CombinacionGanadora != datosGlobales.CombinacionGanadoraReal) // PARA NO VOLVER A ACTUALIZAR SIEMPRE SE PULSE
                {
                    // Restoring the real combination makes both combinations equal, so the reload
                    // image can be hidden directly after the redraw.
                    datosGlobales.ReestablecerGanadoraReal();
                    VaciarRegistroEstimaciones();
                    RellenarTablaEstimacion_2();
                    ((Image)GridTablaEstimacion.Children[16 * 12 + 14 * 3]).IsVisible = false;
                    ActualizarBotonAlternar();
                }
            };
            GridTablaEstimacion.Children.Add(botonActualizar, 4, 15);



            // PARA IR A COL ESTIMADA IZQUIERDA-DERECHA
            Image imagenIzquierda = new Image()
            {
                ClassId = "imgRecargar",
                BackgroundColor = Color.Transparent,
                Source = "flechaizquierda",
                Margin = 6
            };
            // The left arrow image (child 236) and its button (237) span rows 14–15 of column 9,
            // over the dark red labels set up below.
            GridTablaEstimacion.Children.Add(imagenIzquierda, 9, 14);
            Grid.SetRowSpan(imagenIzquierda, 2);
            Button botonIzquierda = new Button()
            {
                ClassId = "btnIzquierda",
                BackgroundColor = Color.Transparent,
                IsVisible = true
            };
            // Unlike the result-changing handlers, this one does not call
            // VaciarRegistroEstimaciones before the redraw, so the slots in rows 8–12 are not
            // emptied while moving between estimated columns.
            botonIzquierda.Clicked += (object send, EventArgs arg) =>
            {
                datosGlobales.EstimadaIzquierda();
                RellenarTablaEstimacion_2();
                ((Label)GridTablaEstimacion.Children[13 * 12 + 9]).Text = datosGlobales.textoColumnaEstimada();
            };

            GridTablaEstimacion.Children.Add(botonIzquierda, 9, 14);
            Grid.SetRowSpan(botonIzquierda, 2);

            Image imagenDerecha = new Image()
            {
                ClassId = "imgRecargar",
                BackgroundColor = Color.Transparent,
                Source = "flechaderecha",
                Margin = 6
            };
            // The right arrow image (child 238) and its button (239) mirror the left pair in
            // column 10.
            GridTablaEstimacion.Children.Add(imagenDerecha, 10, 14);
            Grid.SetRowSpan(imagenDerecha, 2);
            Button botonDerecha = new Button()
            {
                ClassId = "btnDerecha",
                BackgroundColor = Color.Transparent,
                IsVisible = true
            };
            botonDerecha.Clicked += (object send, EventArgs arg) =>
            {
                datosGlobales.EstimadaDerecha();
                RellenarTablaEstimacion_2();
                ((Label)GridTablaEstimacion.Children[13 * 12 + 9]).Text = datosGlobales.textoColumnaEstimada();
            };
            GridTablaEstimacion.Children.Add(botonDerecha, 10, 14);
            Grid.SetRowSpan(botonDerecha, 2);

            ((Label)GridTablaEstimacion.Children[13 * 12 + 9]).HorizontalTextAlignment = TextAlignment.Center;
            ((Label)GridTablaEstimacion.Children[13 * 12 + 10]).IsVisible = false;
            // The row 13 label in column 9 spans into column 10 to show textoColumnaEstimada
            // centred, and its column 10 neighbour is hidden so it does not draw over it.
            Grid.SetColumnSpan(GridTablaEstimacion.Children[13 * 12 + 9], 2);
            // The row 14 labels in columns 9 and 10 are stretched over rows 14–15 as a dark red
            // backdrop for the arrows, and the row 15 labels beneath them are hidden.
            Grid.SetRowSpan(GridTablaEstimacion.Children[14 * 12 + 9], 2);
            Grid.SetRowSpan(GridTablaEstimacion.Children[14 * 12 + 10], 2);
            ((Label)GridTablaEstimacion.Children[14 * 12 + 9]).BackgroundColor = Color.DarkRed;
            ((Label)GridTablaEstimacion.Children[14 * 12 + 10]).BackgroundColor = Color.DarkRed;
            ((Label)GridTablaEstimacion.Children[15 * 12 + 9]).IsVisible = false; // y esta etiqueta no
            ((Label)GridTablaEstimacion.Children[15 * 12 + 10]).IsVisible = false; // y esta etiqueta no

            // Fifteen buttons, children 240–254, cover columns 0–2 of rows 1–15, that is the
            // number and team cells of every match. ClassId is 100 plus the match number
            // (101–115), and that value is what VaciarGanadora receives.
            for (int i = 1; i < 16; i++)
            {
                Button boton = new Button()
                {
                    ClassId = (100 + i).ToString(),
                    BackgroundColor = Color.Transparent
                };
                boton.Clicked += (object send, EventArgs arg) =>
                {
                    int id = int.Parse(boton.ClassId);
                    datosGlobales.VaciarGanadora(id);
                    VaciarRegistroEstimaciones();
                    RellenarTablaEstimacion_2();
                    ((Image)GridTablaEstimacion.Children[16 * 12 + 14 * 3]).IsVisible = datosGlobales.CombinacionGanadora != datosGlobales.CombinacionGanadoraReal;
                    ActualizarBotonAlternar();
                };
                GridTablaEstimacion.Children.Add(boton, 0, i);
                Grid.SetColumnSpan(boton, 3);
            }


            // Does nothing unless tablaEstimacionCreada is already true when construction
            // finishes.
            VaciarRegistroEstimaciones();
        }

        /// <summary>
        /// Requires RellenarTablaEstimacion_1 to have run, since every cast assumes the child at
        /// that index is a Label. The method runs again after every tap, so each text and style is
        /// overwritten rather than added.
        /// </summary>
        private void RellenarTablaEstimacion_2()
        {
            ((Label)GridTablaEstimacion.Children[0]).Text = "#";
            ((Label)GridTablaEstimacion.Children[1]).Text = "LOCAL";
            ((Label)GridTablaEstimacion.Children[2]).Text = "VISITANTE";
            ((Label)GridTablaEstimacion.Children[3]).Text = "1";
            ((Label)GridTablaEstimacion.Children[4]).Text = "X";
            ((Label)GridTablaEstimacion.Children[5]).Text = "2";
            ((Label)GridTablaEstimacion.Children[6]).Text = " ";
            ((Label)GridTablaEstimacion.Children[7]).Text = "CAT";
            ((Label)GridTablaEstimacion.Children[8]).Text = "AC.";
            ((Label)GridTablaEstimacion.Children[9]).Text = "P. ESTIMADO";
            ((Label)GridTablaEstimacion.Children[10]).Text = "T. ESTIMADO";
            ((Label)GridTablaEstimacion.Children[11]).Text = " ";
            ((Label)GridTablaEstimacion.Children[12]).Text = " ";
            ((Label)GridTablaEstimacion.Children[13]).Text = " ";

            
            // Match i goes in row i+1, so its cells are children (i+1)*12 plus the column.
            for (int i = 0; i < 14; i++)
            {
                // Appending 12 spaces before Substring(0, 7) keeps short, empty or null names from
                // throwing. A null name concatenates as empty and ends up "". For example,
                // "ABCDEFGHIJ" becomes "ABCDEFG" and "ABC" becomes "ABC" after Trim.
                string local = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[i].Equipo1 + "            ").Substring(0, 7).Trim();
                string visitante = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[i].Equipo2 + "            ").Substring(0, 7).Trim();

                // The edited and real results for the match are passed, with the column index and
                // the shown count, to Colores.ColumnasMaxAc to pick each sign cell's background.
                // Each styling branch sets both text colour and weight, so a cell that stops being
                // the played sign loses its violet bold from an earlier redraw.
                int r1_int = ResToInt(datosGlobales.CombinacionGanadora[i]);
                int r1Real_int = ResToInt(datosGlobales.CombinacionGanadoraReal[i]);

                /// pARTIDO /// 
                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 0]).Text = (i + 1).ToString();
                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 1]).Text = local;
                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 2]).Text = visitante;
                
                /// PRIMERA COLUMNA /// que el usuario puede cambiar
                int valor = datosGlobales.SignosApostadosColsMaxAciertos[i, 0];
                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 3]).Text = valor.ToString();

                ////COLORVALOR
                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 3]).BackgroundColor = Colores.ColumnasMaxAc(r1_int, r1Real_int, 0, valor);

                // violeta si juega esa columna
                if (datosGlobales.resultadoColumnaMax(i) == 0)
                {
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 3]).TextColor = Color.DarkViolet;
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 3]).FontAttributes = FontAttributes.Bold;
                }
                else
                {
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 3]).TextColor = Color.Black;
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 3]).FontAttributes = FontAttributes.None;
                }
                

                /// SEGUNDA COLUMNA /// que el usuario puede cambiar
                valor = datosGlobales.SignosApostadosColsMaxAciertos[i, 1];
                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 4]).Text = valor.ToString();

                ////COLORVALOR
                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 4]).BackgroundColor = Colores.ColumnasMaxAc(r1_int, r1Real_int, 1, valor);

                // violeta si juega esa columna
                if (datosGlobales.resultadoColumnaMax(i) == 1)
                {
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 4]).TextColor = Color.DarkViolet;
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 4]).FontAttributes = FontAttributes.Bold;
                }
                else
                {
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 4]).TextColor = Color.Black;
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 4]).FontAttributes = FontAttributes.None;
                }

                /// TERCERA COLUMNA /// que el usuario puede cambiar
                valor = datosGlobales.SignosApostadosColsMaxAciertos[i, 2];
                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 5]).Text = valor.ToString();

                ////COLORVALOR
                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 5]).BackgroundColor = Colores.ColumnasMaxAc(r1_int, r1Real_int, 2, valor);

                // violeta si juega esa columna
                if (datosGlobales.resultadoColumnaMax(i) == 2)
                {
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 5]).TextColor = Color.DarkViolet;
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 5]).FontAttributes = FontAttributes.Bold;
                }
                else
                {
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 5]).TextColor = Color.Black;
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 5]).FontAttributes = FontAttributes.None;
                }
            }

            {
                // Match 15 is drawn separately in row 15 because it shows positions 14 and 15 of
                // the combination instead of counts.
                int i = 14;
                string local = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[i].Equipo1 + "            ").Substring(0, 7).Trim();
                string visitante = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[i].Equipo2 + "            ").Substring(0, 7).Trim();

                /// pARTIDO /// 
                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 0]).Text = (i + 1).ToString();
                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 1]).Text = local;
                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 2]).Text = visitante;
                
                // doble de color si 15 cambiado
                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 3]).Text = datosGlobales.CombinacionGanadora[14] + "" + datosGlobales.CombinacionGanadora[15];
                // The cell turns silver when either of the two positions differs from the real
                // combination, and stays pink when both match.
                if (
                    datosGlobales.CombinacionGanadora[14].ToString() != datosGlobales.CombinacionGanadoraReal[14].ToString() ||
                    datosGlobales.CombinacionGanadora[15].ToString() != datosGlobales.CombinacionGanadoraReal[15].ToString()
                    ) //si se ha cambiado
                {
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 3]).BackgroundColor = Color.Silver;
                }
                else
                {
                    ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 3]).BackgroundColor = Color.Pink;
                }
                

                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 4]).Text = "";

                ((Label)GridTablaEstimacion.Children[(i + 1) * 12 + 5]).Text = datosGlobales.P15Jugado;

                // Rows 1–6 list categories 10–15. AciertosColEstimada is indexed by hit count
                // (j+10), while PremiosEstimadosCent is indexed by offset j. For example, 3 hits
                // of 10 with a prize of 250 shows 10, 3 and 750 before aEuros formats the amounts.
                int totalEstimado = 0;
                /// PREMIOS Y TOTAL /// los calcula siempre
                for (int j = 0; j < 6; j++)
                {
                    ((Label)GridTablaEstimacion.Children[(j + 1) * 12 + 7]).Text = (j + 10).ToString();
                    ((Label)GridTablaEstimacion.Children[(j + 1) * 12 + 8]).Text = datosGlobales.AciertosColEstimada[j + 10].ToString();
                    ((Label)GridTablaEstimacion.Children[(j + 1) * 12 + 9]).Text = aEuros(datosGlobales.PremiosEstimadosCent[j]);
                    ((Label)GridTablaEstimacion.Children[(j + 1) * 12 + 10]).Text = aEuros(datosGlobales.AciertosColEstimada[j + 10] * datosGlobales.PremiosEstimadosCent[j]);
                    // The total is accumulated in the same units as PremiosEstimadosCent and
                    // formatted only when written to row 7 and registered.
                    totalEstimado += datosGlobales.AciertosColEstimada[j + 10] * datosGlobales.PremiosEstimadosCent[j];
                }
                ((Label)GridTablaEstimacion.Children[7 * 12 + 7]).Text = "TOT";
                ((Label)GridTablaEstimacion.Children[7 * 12 + 8]).Text = "--";
                ((Label)GridTablaEstimacion.Children[7 * 12 + 9]).Text = "--";
                ((Label)GridTablaEstimacion.Children[7 * 12 + 10]).Text = aEuros(totalEstimado);

                // Runs on every redraw with the formatted total. The slots in rows 8–12 are
                // emptied only by VaciarRegistroEstimaciones, which the result-changing handlers
                // call first.
                RegistrarEstimacion(aEuros(totalEstimado));
                
                ((Image)GridTablaEstimacion.Children[16 * 12 + 14 * 3]).IsVisible = datosGlobales.CombinacionGanadora != datosGlobales.CombinacionGanadoraReal;
                ((Label)GridTablaEstimacion.Children[13 * 12 + 9]).Text = datosGlobales.textoColumnaEstimada();
            }
        }

        /// <summary>
        /// Resets the five slot rows 8–12: columns 9 and 10 are blanked, and columns 7 and 8 number
        /// up to ten slots, 1–5 then 6–10.
        /// </summary>
        private void VaciarRegistroEstimaciones()
        {
            // Guards the whole reset on tablaEstimacionCreada, so until that flag is true the
            // labels keep whatever they had.
            if (!tablaEstimacionCreada)
            {
                return;
            }

            // With NumColumnasMax = 7, column 7 shows 1–5 in rows 8–12 and column 8 shows 6 and 7
            // in rows 8–9, leaving rows 10–12 blank. With NumColumnasMax = 0, all numbering cells
            // are empty.
            for (int i = 0; i < 5; i++)
            {
                ((Label)GridTablaEstimacion.Children[(8 + i) * 12 + 9]).Text = "";
                ((Label)GridTablaEstimacion.Children[(8 + i) * 12 + 10]).Text = "";
                ((Label)GridTablaEstimacion.Children[(8 + i) * 12 + 7]).Text = (datosGlobales.NumColumnasMax) > i ? (i + 1).ToString() : "";
                ((Label)GridTablaEstimacion.Children[(8 + i) * 12 + 8]).Text = (datosGlobales.NumColumnasMax) > i + 5 ? (i + 6).ToString() : "";
            }
        }
    }
}
