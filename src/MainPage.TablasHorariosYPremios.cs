/*
 * Builds and refreshes the hit-count strip and the schedule, prize and semaphore tables of the
 * main page from the shared datosGlobales state. Each table's entry method hides the other views
 * with OcultarTodas, shows its own grid, lays the grid out through its _1 method unless it is
 * already built, and then writes texts and colours through its _2 method. The _2 methods find each
 * label by its position in the grid's Children list rather than by row and column, so they depend
 * on the exact order in which _1 added the labels. The created flags and partidosJugadosHorarios
 * record what is already on screen, and VaciarTablaHorarios resets them so the schedule is built
 * again.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using System.Linq;

namespace Peldenix
{
    public partial class MainPage : ContentPage
    {
         // -------------------------------------------------------------------------
         //
         //    DEFINICIÓN DE TABLAS DE PREMIOS
         //
         // -------------------------------------------------------------------------

        public void RellenarAciertosTrasCarga() // llamada tras la carga de los aciertos
        {
            // Clearing first lets this run after every load without stacking a second set of
            // labels onto the grid.
            VaciarGrid(GridAciertos);
            // One column per possible hit count, 0 to 15. Row 0 holds the count itself and row 1
            // holds how many columns reached it.
            for(int i = 0; i < 16; i++)
            {
                // Counts above the number of matches played can't be reached yet, so they are
                // greyed. For example, with PartidosJugados 10, columns 0 to 10 are purple and
                // columns 11 to 15 are grey.
                if(i > datosGlobales.PartidosJugados) // aún no se han jugado esos partidos
                {
                    GridAciertos.Children.Add(new Label
                    {
                        Text = i.ToString(),
                        Style = (Style)Resources["TablaAciertosTransLabelDarkRed"],
                        TextColor = Xamarin.Forms.Color.LightGray,
                        BackgroundColor = Xamarin.Forms.Color.Gray
                    }, i, 0);
                }
                else
                {
                    GridAciertos.Children.Add(new Label
                    {
                        Text = i.ToString(),
                        Style = (Style)Resources["TablaAciertosTransLabelDarkPurple"],
                        TextColor = Xamarin.Forms.Color.Black,
                        BackgroundColor = Xamarin.Forms.Color.LightGray
                    }, i, 0);
                }
                // Without loaded data, row 1 shows "-" in every column instead of reading
                // Aciertos.
                if(datosGlobales.Cargados)
                {
                    if(i > datosGlobales.PartidosJugados) // aún no se han jugado esos partidos
                    {
                        GridAciertos.Children.Add(new Label
                        {
                            Text = datosGlobales.Aciertos[i].ToString(),
                            Style = (Style)Resources["TablaAciertosTransLabelDarkRed"],
                            TextColor = Xamarin.Forms.Color.LightGray,
                            BackgroundColor = Xamarin.Forms.Color.Gray
                        }, i, 1);
                    }
                    else
                    {
                        GridAciertos.Children.Add(new Label
                        {
                            Text = datosGlobales.Aciertos[i].ToString(),
                            Style = (Style)Resources["TablaAciertosTransLabelDarkPurple"],
                            TextColor = Xamarin.Forms.Color.Black,
                            BackgroundColor = Xamarin.Forms.Color.LightGray
                        }, i, 1);
                    }
                }
                else
                {
                    GridAciertos.Children.Add(new Label
                    {
                        Text = "-",
                        Style = (Style)Resources["TablaAciertosTransLabelDarkRed"],
                        TextColor = Xamarin.Forms.Color.Black,
                        BackgroundColor = Xamarin.Forms.Color.Gray
                    }, i, 1);
                }
            }
            // The last argument is the number of matches still to play. With PartidosJugados 10 it
            // is 14 - 10 = 4.
            datosGlobales.RellenarPremiosConseguidos(GridAciertos,datosGlobales.MaxAciertos, 14 - datosGlobales.PartidosJugados);

            // Index 8 of AciertosE8 is the only position checked here. When it is above zero, the
            // E8 label gets its highlight colour.
            if(datosGlobales.AciertosE8[8] > 0) // hay aciertos en el elemento 8 del semaforo
            {
                lblE8.BackgroundColor = Xamarin.Forms.Color.FromHex("#255192");
            }

        }

        // -------------------------------------------------------------------------
        //
        //  Grid GridTablaHorarios
        //
        // -------------------------------------------------------------------------
        private void RellenarTablaHorarios()
        {
            // Hides the other tables first so that only the schedule grid stays visible.
            OcultarTodas();
            GridTablaHorarios.IsVisible = true;
            // Layout must come before the fill, because RellenarTablaHorarios_2 casts Children
            // entries by index and needs every label to exist already.
            RellenarTablaHorarios_1();
            RellenarTablaHorarios_2();
            tablaHorariosCreada = true;
        }

       // Eliminamos la tabla actual, si hubiera
       private void VaciarTablaHorarios()
        {
            // The sentinel differs from any real played count below 99, which stops
            // RellenarTablaHorarios_2 from skipping the next fill.
            partidosJugadosHorarios = 99;
            // Clearing children, columns and rows together, and dropping the flag, makes the next
            // RellenarTablaHorarios_1 build the layout from nothing.
            GridTablaHorarios.Children.Clear();
            GridTablaHorarios.ColumnDefinitions.Clear();
            GridTablaHorarios.RowDefinitions.Clear();
            tablaHorariosCreada = false;

        }

        private void RellenarTablaHorarios_1()
        {

           // The number of kick-off time slots decides how many columns follow the four fixed
           // ones.
           int franjas = datosGlobales.quinielaCombis.Horario.franjasHorarias();

           // An existing table is reused only when its column count still equals 4 fixed columns
           // plus one per slot. Otherwise rows, columns and labels are added again.
           if (tablaHorariosCreada && ((franjas + 4) == GridTablaHorarios.ColumnDefinitions.Count())) return;
            GridTablaHorarios.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Row 0 is the header, rows 1 to 14 hold matches 1 to 14, and row 15 holds match 15.
            for(int i = 0; i < 16; i++)
            {
                GridTablaHorarios.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star)
                });
            }
            // The fixed columns are number, home team, away team and result sign, weighted 3, 8, 8
            // and 3 stars.
            GridTablaHorarios.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(3, GridUnitType.Star)
                });
            GridTablaHorarios.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(8, GridUnitType.Star)
                });
            GridTablaHorarios.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(8, GridUnitType.Star)
                });
            GridTablaHorarios.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(3, GridUnitType.Star)
                });

            // The slot columns always share 40 stars between them. For example, 5 slots get 8
            // stars each, and 8 slots get 5 each.
            for(int i = 0; i < franjas; i++)
            {
                GridTablaHorarios.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(40.0 / franjas, GridUnitType.Star)
                });
            }

            Style normal = (Style)Resources["TablaAciertosTransLabelWhite"];
            Style estiloCabecera = (Style)Resources["TablaAciertosTransLabelPink"];
            // Labels are added row by row, left to right. Because of this, the label for row r and
            // column c sits at Children[r * (4 + franjas) + c], and RellenarTablaHorarios_2 relies
            // on that layout.
            for(int i = 0; i < (4 + franjas); i++)
            {
                GridTablaHorarios.Children.Add(new Label
                {
                    Style = estiloCabecera
                },i, 0);
            }

            for(int j = 1; j < 15; j++)
            {
                for(int i = 0; i < (4 + franjas); i++)
                {
                    GridTablaHorarios.Children.Add(new Label
                    {
                        Style = normal
                    },i, j);
                }
            }
            for(int i = 0; i < (4 + franjas); i++)
            {
                GridTablaHorarios.Children.Add(new Label
                {
                    Style = estiloCabecera
                },i, 15);
            }
        }
        private void RellenarTablaHorarios_2()
        {
            // Skips the refresh when nothing has been played since the last fill.
            // VaciarTablaHorarios breaks this by setting the sentinel to 99.
            if(partidosJugadosHorarios == datosGlobales.PartidosJugados) return; // ya estaba relleno con la información actualizada
            partidosJugadosHorarios = datosGlobales.PartidosJugados;
            int franjas = datosGlobales.quinielaCombis.Horario.franjasHorarias();
            int columnasXFila = 4;
            // With 99 as the starting value, any real Orden replaces it. The value stays 99 only
            // when no match is pending.
            int ordenMax = 99;
            int ordenSegMax = 99;
            columnasXFila = 4 + franjas;
            ((Label)GridTablaHorarios.Children[0]).Text =  "#";
            ((Label)GridTablaHorarios.Children[1]).Text =  "LOCAL";
            ((Label)GridTablaHorarios.Children[2]).Text =  "VISITANTE";
            ((Label)GridTablaHorarios.Children[3]).Text =  "S";
            string diaReducido;
            Color backcolor;
            // Orden is the 1-based slot and Num is the 1-based match row. For example, Num 2 and
            // Orden 3 with 5 slots (9 columns per row) give child 2*9+3+3 = 24, which is row 2,
            // column 6. The header cell for that slot is child 3+3 = 6.
            foreach(var partido in datosGlobales.quinielaCombis.Horario.Partido)
            {
                diaReducido = partido.Dia; // evitamos errores si franjas es mayor que 10
                // With more than 10 slots the columns are narrow, so only the first two characters
                // of the day are kept.
                if(franjas > 10) diaReducido = diaReducido.Substring(0,2);
                ((Label)GridTablaHorarios.Children[3 + int.Parse(partido.Orden)]).Text =  diaReducido;
                ((Label)GridTablaHorarios.Children[int.Parse(partido.Num) * columnasXFila + 3 + int.Parse(partido.Orden)]).Text = Horario.formatoHora(partido.Hora, franjas);
                // Control de ordenamiento por hora
                if((int.Parse(partido.Orden) < ordenMax) && (datosGlobales.CombinacionGanadora[int.Parse(partido.Num) - 1] == '-'))
                {
                    ordenSegMax =   ordenMax;
                    ordenMax = int.Parse(partido.Orden);
                }
                else if((int.Parse(partido.Orden) < ordenSegMax) && (int.Parse(partido.Orden) > ordenMax) && (datosGlobales.CombinacionGanadora[int.Parse(partido.Num) - 1] == '-'))
                {
                    ordenSegMax =  int.Parse(partido.Orden);
                }
            }

            string equipo1, equipo2;
            bool jugado;
            int rescol, realrescol;
            for (int i = 0; i < 14; i++)  // del 1 al 15 corresponden a los partidos de la quiniela, partiendo de la base de que la columna 0,0 es un 0, el partido 15
            { 
                // Padding with 12 spaces before Substring(0, 7) keeps short names from throwing.
                // Names longer than 7 characters are cut, and the padding is trimmed off again.
                equipo1 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[i].Equipo1 + "            ").Substring(0, 7).Trim();
                equipo2 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[i].Equipo2 + "            ").Substring(0, 7).Trim();
                // A '-' marks a match without a result. Any other character counts as played.
                jugado = !(datosGlobales.CombinacionGanadora[i] == '-');
                // The current combination and the real one are both converted so that
                // Colores.Resultado can colour the sign by comparing them.
                rescol = ResToInt(datosGlobales.CombinacionGanadora[i]);
                realrescol = ResToInt(datosGlobales.CombinacionGanadoraReal[i]);
                ((Label)GridTablaHorarios.Children[(i + 1) * columnasXFila]).Text =  (i+1).ToString();
                    ((Label)GridTablaHorarios.Children[(i + 1) * columnasXFila + 1]).Text =  equipo1;
                    ((Label)GridTablaHorarios.Children[(i + 1) * columnasXFila + 2]).Text =  equipo2;
                ((Label)GridTablaHorarios.Children[(i + 1) * columnasXFila + 3]).Text =  datosGlobales.CombinacionGanadora[i].ToString();
                // Later assignments take precedence: aqua for the earliest pending slot, light
                // green for the next one, and grey for any played match.
                backcolor = Xamarin.Forms.Color.White;
                // Partido[i] is read as the entry for match i+1, so this depends on the schedule
                // list being in match order.
                if(datosGlobales.quinielaCombis.Horario.Partido[i].Orden == ordenMax.ToString()) backcolor = Xamarin.Forms.Color.Aqua; // pinta los que faltan antes
                if(datosGlobales.quinielaCombis.Horario.Partido[i].Orden == ordenSegMax.ToString()) backcolor = Xamarin.Forms.Color.LightGreen; // pinta los que faltan antes
                if(jugado) backcolor = Xamarin.Forms.Color.Gray;
                ((Label)GridTablaHorarios.Children[(i + 1) * columnasXFila + 3]).BackgroundColor = Colores.Resultado(rescol, realrescol);
                // Every slot cell of the row gets the row colour, not only the cell that holds the
                // kick-off time.
                for(int j = 0; j < franjas; j++)
                {
                    ((Label)GridTablaHorarios.Children[(i + 1) * columnasXFila + 4 + j]).BackgroundColor = backcolor;
                }
            }

            // Ajustes para el partido 15
            {
            // Match 15 sits in row 15 and reads two result characters, positions 14 and 15, so
            // CombinacionGanadora must hold at least 16 characters.
            int i = 14;
            equipo1 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[i].Equipo1 + "            ").Substring(0, 7).Trim();
            equipo2 = (datosGlobales.quinielista.Quiniela[datosGlobales.PosJornada].Partit[i].Equipo2 + "            ").Substring(0, 7).Trim();
            jugado = !(datosGlobales.CombinacionGanadora[i] == '-');
            ((Label)GridTablaHorarios.Children[(i + 1) * columnasXFila]).Text =  (i+1).ToString();
                ((Label)GridTablaHorarios.Children[(i + 1) * columnasXFila + 1]).Text =  equipo1;
                ((Label)GridTablaHorarios.Children[(i + 1) * columnasXFila + 2]).Text =  equipo2;
            ((Label)GridTablaHorarios.Children[(i + 1) * columnasXFila + 3]).Text =  datosGlobales.CombinacionGanadora[i] + "" + datosGlobales.CombinacionGanadora[i + 1];
            // Match 15 starts from its own tinted colour instead of white. The pending and played
            // overrides below apply in the same order as for the other rows.
            backcolor = Xamarin.Forms.Color.FromHex("#ccff8888");
            if(datosGlobales.quinielaCombis.Horario.Partido[i].Orden == ordenMax.ToString()) backcolor = Xamarin.Forms.Color.Aqua; // pinta los que faltan antes
            if(datosGlobales.quinielaCombis.Horario.Partido[i].Orden == ordenSegMax.ToString()) backcolor = Xamarin.Forms.Color.LightGreen; // pinta los que faltan antes
            if(jugado) backcolor = Xamarin.Forms.Color.Gray;
            ((Label)GridTablaHorarios.Children[(i + 1) * columnasXFila + 3]).BackgroundColor = jugado ? Xamarin.Forms.Color.FromHex("#ccff8888") : Xamarin.Forms.Color.Gray;
            for(int j = 0; j < franjas; j++)
            {
                ((Label)GridTablaHorarios.Children[(i + 1) * columnasXFila + 4 + j]).BackgroundColor = backcolor;
            }
            }


       }

        // -------------------------------------------------------------------------
        //
        //  Grid GridTablaPremios
        //
        // -------------------------------------------------------------------------
        private void RellenarTablaPremios()
        {
            OcultarTodas();
            GridTablaPremios.IsVisible = true;
            // The layout is built once. Every call then refreshes the figures.
            if(!tablaPremiosCreada)RellenarTablaPremios_1();
            RellenarTablaPremios_2();
            tablaPremiosCreada = true;

        }
        private void RellenarTablaPremios_1()
        {
            // The font scales with the page width from a base of 25 at 600 units. For example, a
            // width of 360 gives 15.
            double fontsize = 25 * width / 600;
            // There are 8 rows: header, one per category from 10 to 15 hits, and the total.
            for(int i = 0; i < 8; i++)
            {
                GridTablaPremios.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star)
                });
            }
            GridTablaPremios.HorizontalOptions = LayoutOptions.FillAndExpand;
            GridTablaPremios.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(8, GridUnitType.Star)
            });
            GridTablaPremios.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(9, GridUnitType.Star)
            });
            GridTablaPremios.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(21, GridUnitType.Star)
            });
            GridTablaPremios.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(21, GridUnitType.Star)
            });

            Style normal = (Style)Resources["TablaAciertosTransLabelWhite"];
            Style pink = (Style)Resources["TablaAciertosTransLabelPink"];
            
            // Labels are added row by row, four per row, so the label for row r and column c is
            // Children[r * 4 + c]. The grand-total cell at row 7, column 3 is therefore child 31.
            GridTablaPremios.Children.Add(new Label
            {
                Text = "CAT",
                Style = pink,
                FontSize = fontsize
            },0, 0);
            GridTablaPremios.Children.Add(new Label
            {
                Text = "ACI",
                Style = pink,
                FontSize = fontsize
            },1, 0);
            GridTablaPremios.Children.Add(new Label
            {
                Text = "PREMIO",
                Style = pink,
                FontSize = fontsize
            },2, 0);
            GridTablaPremios.Children.Add(new Label
            {                
                Text = "TOTAL",
                Style = pink,
                FontSize = fontsize
            },3, 0);

            for(int i = 0; i < 6; i++)
            {
                GridTablaPremios.Children.Add(new Label
                {
                    Style = normal,
                    FontSize = fontsize
                },0, i + 1);
                GridTablaPremios.Children.Add(new Label
                {
                    Style = normal,
                    FontSize = fontsize
                },1, i + 1);
                GridTablaPremios.Children.Add(new Label
                {
                    Style = normal,
                    FontSize = fontsize,
                    HorizontalTextAlignment = TextAlignment.Center
                },2, i + 1);
                GridTablaPremios.Children.Add(new Label
                {
                    Style = normal,
                    FontSize = fontsize,
                    HorizontalTextAlignment = TextAlignment.Center
               },3, i + 1);
            }

            GridTablaPremios.Children.Add(new Label
            {
                Text = "TOT",
                Style = pink,
                FontSize = fontsize
            },0, 7);
            GridTablaPremios.Children.Add(new Label
            {                
                Text = " ",
                Style = pink,
                FontSize = fontsize
            },1, 7);
            GridTablaPremios.Children.Add(new Label
            {                
                Text = " ",
                Style = pink,
                FontSize = fontsize
            },2, 7);
            GridTablaPremios.Children.Add(new Label
            {
                Style = pink,
                FontSize = fontsize,
                HorizontalTextAlignment = TextAlignment.Center
            },3, 7);
        }
        private void RellenarTablaPremios_2()
        {
            int total = 0;
            // Prizes count as published only if one of the first four amounts is above zero.
            // Otherwise the money cells show dashes and only the categories and hit counts are
            // filled.
            if ((datosGlobales.PremiosCent[0] > 0) || (datosGlobales.PremiosCent[1] > 0) || (datosGlobales.PremiosCent[2] > 0) || (datosGlobales.PremiosCent[3] > 0)) 
            {
                // Row i+1 is the category of i+10 hits, and PremiosCent[i] is its prize in cents.
                // For example, 3 columns with 10 hits at 150 cents give 450, which aEuros formats.
                for(int i = 0; i < 6; i++)
                {
                    ((Label)GridTablaPremios.Children[(i + 1) * 4]).Text = (i + 10).ToString();
                    ((Label)GridTablaPremios.Children[(i + 1) * 4 + 1]).Text = datosGlobales.Aciertos[i + 10].ToString();
                    ((Label)GridTablaPremios.Children[(i + 1) * 4 + 2]).Text = aEuros(datosGlobales.PremiosCent[i]);
                    ((Label)GridTablaPremios.Children[(i + 1) * 4 + 3]).Text = aEuros(datosGlobales.Aciertos[i + 10] * datosGlobales.PremiosCent[i]);
                    // The grand total adds up the same products shown in each row's total cell.
                    total += datosGlobales.Aciertos[i + 10] * datosGlobales.PremiosCent[i];
                }
                ((Label)GridTablaPremios.Children[31]).Text = aEuros(total);
            }
            else
            {
                // The hit counts are still shown, so the table stays useful before the prizes are
                // known.
                for(int i = 0; i < 6; i++)
                {
                    ((Label)GridTablaPremios.Children[(i + 1) * 4]).Text = (i + 10).ToString();
                    ((Label)GridTablaPremios.Children[(i + 1) * 4 + 1]).Text = datosGlobales.Aciertos[i + 10].ToString();
                    ((Label)GridTablaPremios.Children[(i + 1) * 4 + 2]).Text = "-- -- --  ";
                    ((Label)GridTablaPremios.Children[(i + 1) * 4 + 3]).Text = "-- -- --  ";
                }
                ((Label)GridTablaPremios.Children[31]).Text = "-- -- --  ";
            }           

        }

        private void RellenarTablaSemaforo()
        {
            OcultarTodas();
            GridTablaSemaforo.IsVisible = true;
            // As with the prize table, the layout is built once and the figures are refreshed on
            // every call.
            if(!tablaSemaforoCreada)RellenarTablaSemaforo_1();
            RellenarTablaSemaforo_2();
            tablaSemaforoCreada = true;
        }
    }
}
