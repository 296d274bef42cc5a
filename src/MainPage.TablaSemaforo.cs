/*
 * Builds and fills a six-row summary grid of figures from datosGlobales, with status images beside
 * three of them, and shows the estimation table. RellenarTablaSemaforo_1 creates the rows,
 * columns, labels and images. RellenarTablaSemaforo_2 then finds those cells by their position in
 * GridTablaSemaforo.Children, so it must run after _1 has built the grid. RellenarTablaEstimacion
 * uses the tablaEstimacionCreada flag so that its build step runs only on the first call, while
 * its fill step runs on every call.
 */
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using HtmlAgilityPack;

namespace Peldenix
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Función que rellena la tabla del semáforo con los datos de "datosGlobales"
        /// </summary>
        private void RellenarTablaSemaforo_1()
        {
            // Font size scales linearly with width, so a width of 600 gives 25 and a width of 1200
            // gives 50; the same value is reused as the image margin.
            double textSize = 25.0 * width / 600.0;

            // There is one header row and five data rows, all with equal star height.
            for (int i = 0; i < 6; i++)
            {
                GridTablaSemaforo.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            }
            
            // Star weights of 30:20:10 split the width into one half for the field name, one third
            // for the value and one sixth for the image column.
            GridTablaSemaforo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            GridTablaSemaforo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            GridTablaSemaforo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            
            Style blanco = (Style)Resources["TablaAciertosTransLabelWhite"];
            Style gris = (Style)Resources["TablaAciertosTransLabelGray"];
            Style rosa = (Style)Resources["TablaAciertosTransLabelPink"];

            // Children are added row by row, three per row, so the value cell of row r ends up at
            // index 3r+1 (4, 7, 10, 13 and 16), which RellenarTablaSemaforo_2 relies on.
            GridTablaSemaforo.Children.Add(new Label { Style= rosa, Text = "Campo", FontSize = textSize }, 0, 0);
            GridTablaSemaforo.Children.Add(new Label { Style = rosa, Text = "Valor", FontSize = textSize }, 1, 0);
            GridTablaSemaforo.Children.Add(new Label { Style = rosa, Text = " ", FontSize = textSize }, 2, 0);

            GridTablaSemaforo.Children.Add(new Label { Style = blanco, Text = "PROB. LAE", FontSize = textSize }, 0, 1);
            GridTablaSemaforo.Children.Add(new Label { Style = blanco, FontSize = textSize }, 1, 1);
            GridTablaSemaforo.Children.Add(new Label { Style = blanco, FontSize = textSize }, 2, 1);

            GridTablaSemaforo.Children.Add(new Label { Style = blanco, Text = "PROB. BF ", FontSize = textSize }, 0, 2);
            GridTablaSemaforo.Children.Add(new Label { Style = blanco, FontSize = textSize }, 1, 2);
            GridTablaSemaforo.Children.Add(new Label { Style = blanco, FontSize = textSize }, 2, 2);

            GridTablaSemaforo.Children.Add(new Label { Style = blanco, Text = "RENTABILIDAD", FontSize = textSize }, 0, 3);
            GridTablaSemaforo.Children.Add(new Label { Style = blanco, FontSize = textSize }, 1, 3);
            GridTablaSemaforo.Children.Add(new Label { Style = blanco, FontSize = textSize }, 2, 3);

            GridTablaSemaforo.Children.Add(new Label { Style = gris, Text = "RENT. ESTIMADA", FontSize = textSize }, 0, 4);
            GridTablaSemaforo.Children.Add(new Label { Style = gris, FontSize = textSize }, 1, 4);
            GridTablaSemaforo.Children.Add(new Label { Style = gris, FontSize = textSize }, 2, 4);

            GridTablaSemaforo.Children.Add(new Label { Style = blanco, Text = "RENT. OBTENIDA ", FontSize = textSize }, 0, 5);
            GridTablaSemaforo.Children.Add(new Label { Style = blanco, FontSize = textSize }, 1, 5);
            GridTablaSemaforo.Children.Add(new Label { Style = blanco, FontSize = textSize }, 2, 5);

            // The images are added after all 18 labels, so they take indices 18, 19 and 20 and sit
            // over the empty column-2 labels of rows 2, 3 and 5; rows 1 and 4 get no image.
            GridTablaSemaforo.Children.Add(new Image() {ClassId="imgProbBF", BackgroundColor=Color.White, Source="", Margin=new Thickness(textSize)}, 2,2);
            GridTablaSemaforo.Children.Add(new Image() { ClassId = "imgRent", BackgroundColor = Color.White, Source = "", Margin = new Thickness(textSize) }, 2, 3);
            GridTablaSemaforo.Children.Add(new Image() { ClassId = "imgObtenida", BackgroundColor = Color.White, Source = "", Margin = new Thickness(textSize) }, 2, 5);
        }

        /// <summary>
        /// Writes the figures into the value labels and picks an image for rows 2, 3 and 5 by
        /// threshold, addressing each cell by its fixed child index from RellenarTablaSemaforo_1.
        /// </summary>
        private void RellenarTablaSemaforo_2()
        {
            // Multiplying by 100.0 makes the division floating point, so 1500 cents of prizes over
            // 1000 staked gives 150.00 rather than a truncated integer.
            double rentabilidad_estimada = 100.0 * datosGlobales.TotalPremiosEstimadosCent / datosGlobales.TotalApostadoCent;
            double rentabilidad_obtenida = 100.0 * datosGlobales.TotalPremiosRealesCent / datosGlobales.TotalApostadoCent;
            // The reference width of 600 gives a margin of 30; the image margins below use a
            // quarter, a half or all of it.
            double maxMargin = 30.0 * width / 600.0;

            ((Label)(GridTablaSemaforo.Children[4])).Text = datosGlobales.ProbabilidadLAE.ToString("N2");
            ((Label)(GridTablaSemaforo.Children[7])).Text = datosGlobales.ProbabilidadBF.ToString("N2");
            ((Label)(GridTablaSemaforo.Children[10])).Text = datosGlobales.RentabilidadSignos.ToString("N2") + "%";
            ((Label)(GridTablaSemaforo.Children[13])).Text = rentabilidad_estimada.ToString("N2") + "%";
            ((Label)(GridTablaSemaforo.Children[16])).Text = rentabilidad_obtenida.ToString("N2") + "%";

            // The lower bound is strict, so a value of exactly 0.7 or 1.0 falls through to
            // "semaforo_a".
            if (datosGlobales.ProbabilidadBF < 0.7)
            {
                ((Image)(GridTablaSemaforo.Children[18])).Source = "semaforo_r";
            }
            else if (datosGlobales.ProbabilidadBF > 1.0)
            {
                ((Image)(GridTablaSemaforo.Children[18])).Source = "semaforo_v";
            }
            else
            {
                ((Image)(GridTablaSemaforo.Children[18])).Source = "semaforo_a";
            }

            // The middle case covers 100 to 180 inclusive.
            if (datosGlobales.RentabilidadSignos < 100)
            {
                ((Image)(GridTablaSemaforo.Children[19])).Source = "semaforo_r";
            }
            else if (datosGlobales.RentabilidadSignos > 180)
            {
                ((Image)(GridTablaSemaforo.Children[19])).Source = "semaforo_v";
            }
            else
            {
                ((Image)(GridTablaSemaforo.Children[19])).Source = "semaforo_a";
            }

            // Higher returns get smaller margins so their coin image is drawn larger: with a width
            // of 600, above 300 gives a margin of 7.5, above 100 gives 15 and above 20 gives 30,
            // while 20 or less clears the image.
            if (rentabilidad_obtenida > 300)
            {
                ((Image)(GridTablaSemaforo.Children[20])).Source = "monedas5";
                ((Image)(GridTablaSemaforo.Children[20])).Margin = new Thickness(maxMargin/4.0);
            }
            else if ((rentabilidad_obtenida > 100))
            {
                ((Image)(GridTablaSemaforo.Children[20])).Source = "monedas3";
                ((Image)(GridTablaSemaforo.Children[20])).Margin = new Thickness(maxMargin/2.0);
            }
            else if (rentabilidad_obtenida > 20)
            {
                ((Image)(GridTablaSemaforo.Children[20])).Source = "monedas1";
                ((Image)(GridTablaSemaforo.Children[20])).Margin = new Thickness(maxMargin);
            }
            else
            {
                ((Image)(GridTablaSemaforo.Children[20])).Source = "";
            } 
        }


        /// <summary>
        /// Función que rellena la tabla de estimación con los datos de "datosGlobales"
        /// </summary>
        private void RellenarTablaEstimacion()
        {
            // OcultarTodas is called before the visibility is set, so this grid is made visible
            // after whatever that call does.
            OcultarTodas();

            GridTablaEstimacion.IsVisible = true;

            // The build step runs only while the flag is false, which prevents a second set of
            // cells being added on later calls.
            if (!tablaEstimacionCreada)
            {
                RellenarTablaEstimacion_1();
            }

            // The fill step runs on every call, so the table is refreshed with the current data.
            RellenarTablaEstimacion_2();

            // The flag is set only after both steps, so the first call both builds and fills the
            // table.
            tablaEstimacionCreada = true;
        }

    }
}
