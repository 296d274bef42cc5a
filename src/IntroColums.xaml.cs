/*
 * Builds a modal page for entering simple football-pool columns on one grid. The fifteen matches
 * get number and team labels from datosGlobales.Equipos, and rows 0-13 get tappable 1/X/2 cells.
 * The fifteenth match gets two rows of 0/1/2/M cells, and three preview columns are driven by
 * PanelColumnas. Taps update the shared Simple object; the confirm button appends its combination
 * to the simples list, which is shared by datosGlobales and the panel. "Tomar" hands that list to
 * quinielaCombis, processes it, refreshes MainPage, saves settings and closes the page.
 * InitializeComponent must run before Inicializaciones, which fills GridIntroColumns, and
 * MostrarCols runs only after the preview labels exist.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Peldenix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroColums : ContentPage
    {
        private DatosGlobales datosGlobales;

        /// <summary>
        /// Same List instance as datosGlobales.simples, so every column added here is also added to
        /// the global data, even if the page is closed with "Salir".
        /// </summary>
        private List<string> simples;

        // Combinación pulsada de cada una de las columnas simples.
        private Simple simple = new Simple();

        /// <summary>
        /// Rows 0-13 use only the first three cells (1, X, 2). Rows 14 and 15 use all four cells
        /// (0, 1, 2, M) for the two teams of the fifteenth match.
        /// </summary>
        private Button[,] botones = new Button[16, 4];
        /// <summary>
        /// Preview labels for grid columns 7-9. Inicializaciones fills rows 0-14, one per match,
        /// and PanelColumnas writes into them.
        /// </summary>
        private Label[,] cols = new Label[16, 3];

        /// <summary>
        /// Copied from datosGlobales once, at construction.
        /// </summary>
        private string simpleActual;

        /// <summary>
        /// Used only by "Tomar", to make MainPage refill its hits view after new columns are
        /// processed.
        /// </summary>
        private MainPage mp;

        /// <summary>
        /// Gets the same simples list, preview labels, buttons and Simple object as this page. What
        /// it shows therefore follows both the stored columns and the current selection.
        /// </summary>
        private PanelColumnas panelColumnas;

        /// <summary>
        /// Shows how many columns the shared simples list holds. It is refreshed on load and after
        /// each confirmed column.
        /// </summary>
        private Label numColumnas;

        public IntroColums(DatosGlobales datosGlobales, MainPage mp)
        {
            this.mp = mp;
            this.datosGlobales = datosGlobales;
            this.simpleActual = datosGlobales.simpleActual;
            this.simples = datosGlobales.simples;

            // At this point cols and botones are still empty arrays. The panel keeps the array
            // references, which Inicializaciones fills later, so MostrarCols must not be called
            // before that.
            panelColumnas = new PanelColumnas(simples, cols, botones, simple);

            //  para el resto de recursos.
            Resources = new EstilosPage().Resources;

            var banner = new AdBanner2();
            banner.Size = AdBanner2.Sizes.Standardbanner;
  
            InitializeComponent();

            Inicializaciones();
            panelColumnas.MostrarCols();
        }

        /// <summary>
        /// Lays out the grid. Match i goes in grid row i + 2. Column 0 holds the number, 1-2 the
        /// teams, 3-6 the result cells, and 7-9 the preview columns.
        /// </summary>
        private void Inicializaciones()
        {
            var whiteLabelStyle = (Style)Resources["TablaAciertosTransLabelWhite"];
            var pinkLabelStyle = (Style)Resources["TablaAciertosTransLabelPink"];


            // First fourteen matches. For example, j = 0 puts the label "1" and both teams in grid
            // row 2.
            for (int j = 0; j < 14; j++)
            {
                GridIntroColumns.Children.Add(new Label
                                 { Style = whiteLabelStyle, Text = (j + 1).ToString() }, 0, j + 2);

                GridIntroColumns.Children.Add(new Label
                                 { Style = whiteLabelStyle, Text = datosGlobales.Equipos(j, 1) }, 1, j + 2);

                GridIntroColumns.Children.Add(new Label
                                 { Style = whiteLabelStyle, Text = datosGlobales.Equipos(j, 2) }, 2, j + 2);


                // ClassId numbers the option cells j*3 + k, matching the button ids. For j = 2
                // they are 6, 7 and 8.
                GridIntroColumns.Children.Add(new Label
                                 { Style = whiteLabelStyle, Text = "1", ClassId = (j * 3).ToString() }, 3, j + 2);

                GridIntroColumns.Children.Add(new Label
                                 { Style = whiteLabelStyle, Text = "X", ClassId = (j * 3 + 1).ToString() }, 4, j + 2);

                GridIntroColumns.Children.Add(new Label
                                 { Style = whiteLabelStyle, Text = "2", ClassId = (j * 3 + 2).ToString() }, 5, j + 2);


                // Preview labels take ids j*3 + 7 to j*3 + 9. Row 0 gets 7-9 and row 13 gets
                // 46-48, which the explicit 49-51 of the fifteenth row continue.
                cols[j, 0] = new Label()
                { Style = whiteLabelStyle, BackgroundColor = Color.Transparent, Text = "", ClassId = (j * 3 + 7).ToString() };
                cols[j, 1] = new Label()
                { Style = whiteLabelStyle, Text = "", ClassId = (j * 3 + 8).ToString() };
                cols[j, 2] = new Label()
                { Style = whiteLabelStyle, BackgroundColor = Color.Transparent, ClassId = (j * 3 + 9).ToString() };


                GridIntroColumns.Children.Add(cols[j, 0], 7, j + 2);
                GridIntroColumns.Children.Add(cols[j, 1], 8, j + 2);
                GridIntroColumns.Children.Add(cols[j, 2], 9, j + 2);
            }


            // The fifteenth match spans two grid rows: the home team in row 16 and the away team
            // in row 17, each with its own 0/1/2/M headings.
            GridIntroColumns.Children.Add(new Label
                                {
                                    Style = whiteLabelStyle,
                                    Text = "15"
                                },
                                0, 16);

            GridIntroColumns.Children.Add(new Label
                                {
                                    Style = whiteLabelStyle,
                                    Text = datosGlobales.Equipos(14, 1),
                                },
                                1, 16);

            GridIntroColumns.Children.Add(new Label
                                {
                                    Style = whiteLabelStyle,
                                    Text = ""
                                },
                                2, 16);


            GridIntroColumns.Children.Add(new Label
                                {
                                    Style = whiteLabelStyle,
                                    Text = ""
                                },
                                1, 17);

            GridIntroColumns.Children.Add(new Label
                                {
                                    Style = whiteLabelStyle,
                                    Text = datosGlobales.Equipos(14, 2)
                                },
                                2, 17);

            // Headings for the home team's options in row 16, columns 3-6.
            GridIntroColumns.Children.Add(new Label
                                {
                                    Style = whiteLabelStyle,
                                    Text = "0"
                                },
                                3, 16);

            GridIntroColumns.Children.Add(new Label
                                {
                                    Style = whiteLabelStyle,
                                    Text = "1",
                                },
                                4, 16);

            GridIntroColumns.Children.Add(new Label
                                {
                                    Style = whiteLabelStyle,
                                    Text = "2"
                                },
                                5, 16);

            GridIntroColumns.Children.Add(new Label
                                {
                                    Style = whiteLabelStyle,
                                    Text = "M"
                                },
                                6, 16);


            // The same headings repeated in row 17 for the away team.
            GridIntroColumns.Children.Add(new Label
                                {
                                    Style = whiteLabelStyle,
                                    Text = "0"
                                },
                                3, 17);

            GridIntroColumns.Children.Add(new Label
                                {
                                    Style = whiteLabelStyle,
                                    Text = "1"
                                },
                                4, 17);

            GridIntroColumns.Children.Add(new Label
                                {
                                    Style = whiteLabelStyle,
                                    Text = "2"
                                },
                                5, 17);

            GridIntroColumns.Children.Add(new Label
                                {
                                    Style = whiteLabelStyle,
                                    Text = "M"
                                },
                                6, 17);

            // The preview for the fifteenth match uses only grid row 16, so it has one label
            // triple like the other matches.
            cols[14, 0] = new Label()
            { Style = whiteLabelStyle, BackgroundColor = Color.Transparent, Text = "", ClassId = "49" };
            cols[14, 1] = new Label()
            { Style = whiteLabelStyle, Text = "", ClassId = "50" };
            cols[14, 2] = new Label()
            { Style = whiteLabelStyle, BackgroundColor = Color.Transparent, ClassId = "51" };

            GridIntroColumns.Children.Add(cols[14, 0], 7, 16);
            GridIntroColumns.Children.Add(cols[14, 1], 8, 16);
            GridIntroColumns.Children.Add(cols[14, 2], 9, 16);


            // Spans columns 1-2 of row 18, under the team names.
            numColumnas = new Label
            { Style = pinkLabelStyle, Text = "", ClassId = "49" };

            GridIntroColumns.Children.Add(numColumnas, 1, 18);
            Grid.SetColumnSpan(numColumnas, 2);

            // Counts columns already in the shared list on load, which may be more than zero.
            numColumnas.Text = String.Format("numColumnas: {0}", simples.Count.ToString());


            // One button per 1/X/2 cell for matches 0-13, placed over the label in the same cell.
            // Buttons start semi-transparent red where Simple already marks the option as pressed.
            for (int i = 0; i < 14; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    Color color = Color.Transparent;

                     if (simple.EstaPulsado(i, j))
                    {
                        color = Color.FromRgba(255, 0, 0, 125);
                    }

                    // Id i*3 + j, so match 1's "2" cell gets 5. Simple.Pulsar parses this position
                    // back from the id.
                    Button boton = new Button { ClassId = (i * 3 + j).ToString(), BackgroundColor = color };

                    botones[i, j] = boton;

                    // boton is declared inside the loop, so each handler captures its own button
                    // and ClassId rather than the last one created.
                    boton.Clicked += (c, e) =>
                    {
                        simple.Pulsar(boton.ClassId, botones);
                    };

                    GridIntroColumns.Children.Add(boton, j + 3, i + 2);
                }
            }


            // botones rows 14 and 15 map to grid rows 16 and 17. Ids i*4 + j give 56-59 and 60-63,
            // which stay apart from the 0-41 range of the other matches.
            for (int i = 14; i < 16; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    Color color = Color.Transparent;

                    if (simple.EstaPulsado15(i, j))
                    {
                        color = Color.FromRgba(255, 0, 0, 125);
                    }

                    Button boton = new Button { ClassId = (i * 4 + j).ToString(), BackgroundColor = color };
                
                    botones[i, j] = boton;

                    boton.Clicked += (c, e) =>
                    {
                        simple.Pulsar15(boton.ClassId, botones);
                    };

                    GridIntroColumns.Children.Add(boton, j + 3, i + 2);
                }
            }


            // Closes the page without saving settings or processing. Columns already confirmed
            // stay in the shared list.
            var botonSalir = new Button
            {
                BackgroundColor = Color.WhiteSmoke,
                Text = "Salir",
                CornerRadius = 20
            };
            botonSalir.Clicked += (c, e) =>
            {
                Navigation.PopModalAsync();
            };

            GridIntroColumns.Children.Add(botonSalir, 2, 19);


            var botonAgregar = new Button
            {
                BackgroundColor = Color.White,
                Text = "Tomar",
                CornerRadius = 20
            };

            // The button colour signals one of three outcomes: orange when no column was added,
            // red when Columna reads back null, and green followed by closing when the columns
            // were processed.
            botonAgregar.Clicked += (c, e) =>
            {
                if (simples.Count > 0)
                {
                    // Hands over the list reference itself, not a copy made here.
                    datosGlobales.quinielaCombis.Columna = datosGlobales.simples;

                    if (datosGlobales.quinielaCombis.Columna != null)
                    {
                        // Processing runs before MainPage is refreshed, so the refresh works on
                        // the new columns.
                        datosGlobales.ProcesarDatos();
                        botonAgregar.BackgroundColor = Color.Green;

                        mp.aciertosRellenada = false;
                        mp.RellenarAciertos();
                        datosGlobales.JornadaColumnasSimples = datosGlobales.Jornada;

                        // The concatenated StringOfInts of every confirmed column is saved with
                        // season and round, then written through DAUtil_Settings.
                        datosGlobales.settings.Simples = datosGlobales.simplesStringOfInts;
                        datosGlobales.settings.TemporadaColumnasSimples = datosGlobales.TemporadaColumnasSimples;
                        datosGlobales.settings.JornadaColumnasSimples = datosGlobales.JornadaColumnasSimples;
                        App.DAUtil_Settings.EditSettings(datosGlobales.settings);

                        Navigation.PopModalAsync();
                    }
                    else
                    {
                        botonAgregar.BackgroundColor = Color.Red;
                    }
                }
                else
                {
                    botonAgregar.BackgroundColor = Color.Orange;
                }


            };

            GridIntroColumns.Children.Add(botonAgregar, 1, 19);


            // The icon and a transparent button share cell (4, 18). The button is added later, so
            // it sits on top and takes the taps while the icon shows through.
            var imagenAmas = new Image
            {
                Source = "masCuadrado.png"
            };
            GridIntroColumns.Children.Add(imagenAmas, 4, 18);

            var botonOkCol = new Button
            {
                BackgroundColor = Color.Transparent,
                CornerRadius = 10,
            };

            // Adds the current selection only if Simple.Correcta accepts it. On success it updates
            // the list, the preview panel, the counter and simplesStringOfInts, and clears any
            // earlier warning colour. On failure it tints the button orange.
            botonOkCol.Clicked += (c, e) =>
            {
                if (simple.Correcta())
                {
                    simples.Add(simple.ACombinacion());
                    panelColumnas.Add();
                    botonOkCol.BackgroundColor = Color.Transparent;
                    numColumnas.Text = String.Format("numColumnas: {0}", simples.Count.ToString());
                    datosGlobales.simplesStringOfInts += simple.StringOfInts();
                    datosGlobales.JornadaColumnasSimples = datosGlobales.Jornada;
                }
                else
                {
                    botonOkCol.BackgroundColor = Color.FromRgba(255, 165, 0, 125);
                }
            };

            GridIntroColumns.Children.Add(botonOkCol, 4, 18);

            // The arrows use the same pattern: a transparent button over an image, with the left
            // arrow in column 7 and the right arrow in column 9 of row 18, each handing the move
            // to PanelColumnas.
            var imagenFlechDerecha = new Image
            {
                Source = "flechaderecha.png"
            };
            GridIntroColumns.Children.Add(imagenFlechDerecha, 9, 18);

            var botonDerecha = new Button
            {
                BackgroundColor = Color.Transparent,
                CornerRadius = 10,
            };

            botonDerecha.Clicked += (c, e) =>
            {
                panelColumnas.IrDerecha();
            };

            GridIntroColumns.Children.Add(botonDerecha, 9, 18);

            var imagenFlechaIzquierda = new Image
            {
                Source = "flechaizquierda.png"
            };
            GridIntroColumns.Children.Add(imagenFlechaIzquierda, 7, 18);

            var botonIzquierda = new Button
            {
                BackgroundColor = Color.Transparent,
                CornerRadius = 10,
            };

            botonIzquierda.Clicked += (c, e) =>
            {
                panelColumnas.IrIzquierda();
            };

            GridIntroColumns.Children.Add(botonIzquierda, 7, 18);


            // Each of the three preview columns gets an edit icon in row 17 with a transparent
            // button laid over it.
            var imagenEditar1 = new Image
            {
                Source = "editar.png"
            };
            GridIntroColumns.Children.Add(imagenEditar1, 7, 17);

            var botonEditar1 = new Button
            {
                BackgroundColor = Color.Transparent,
            };

            botonEditar1.Clicked += (c, e) =>
            {
            };

            GridIntroColumns.Children.Add(botonEditar1, 7, 17);


            var imagenEditar2 = new Image
            {
                Source = "editar.png"
            };
            GridIntroColumns.Children.Add(imagenEditar2, 8, 17);

            var botonEditar2 = new Button
            {
                BackgroundColor = Color.Transparent
            };

            botonEditar2.Clicked += (c, e) =>
            {
            };

            GridIntroColumns.Children.Add(botonEditar2, 8, 17);


            var imagenEditar3 = new Image
            {
                Source = "editar.png"
            };
            GridIntroColumns.Children.Add(imagenEditar3, 9, 17);

            var botonEditar3 = new Button
            {
                BackgroundColor = Color.Transparent
            };

            botonEditar3.Clicked += (c, e) =>
            {
            };

            GridIntroColumns.Children.Add(botonEditar3, 9, 17);

        }

    }
}
