/*
 * Builds a modal page where the user marks picks for fourteen matches (1, X, 2) and a fifteenth
 * match with two rows of 0, 1, 2 and M, changes the round number, and commits the result. The
 * constructor takes the Multiple object held by DatosGlobales and copies the global round and
 * season onto it. Inicializaciones then fills GridMultiple with labels and lays transparent
 * buttons over them. Each button tap calls Pulsar or Pulsar15 on Multiple and recolors the button
 * from the returned bool. "Tomar" checks the picks with Correcta, builds a QuinielaCombis,
 * refreshes MainPage, saves settings and closes the page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Peldenix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiplePage : ContentPage
    {
        DatosGlobales datosGlobales;
        Multiple multiple;
        MainPage mp;
        Label lblJornada = new Label { Text = "00" };
        public MultiplePage(DatosGlobales datosGlobales, MainPage mp)
        {
            this.mp = mp;
            this.datosGlobales = datosGlobales;
            multiple = datosGlobales.multiple;
            // Round and season are reloaded from DatosGlobales each time the page is built. The
            // arrow buttons change only multiple.Jornada until Tomar copies it back.
            multiple.Jornada = datosGlobales.Jornada;
            multiple.Temporada = datosGlobales.Temporada;
            // Resources are assigned before InitializeComponent so the style lookup in
            // Inicializaciones can find "TablaAciertosTransLabelWhite".
            Resources = new EstilosPage().Resources;
            AdBanner2 adbanner = new AdBanner2
            {
                Size = AdBanner2.Sizes.Standardbanner,
            };
            // GridMultiple is created by the XAML here, so Inicializaciones must run after this
            // call.
            InitializeComponent();
            Inicializaciones();
        }

        void Inicializaciones()
        {
            var estiloLabel = (Style)Resources["TablaAciertosTransLabelWhite"];
            lblJornada.Style = estiloLabel;
            // The label spans columns 4 and 5 of row 19, between the arrow images in columns 3 and
            // 6.
            GridMultiple.Children.Add(lblJornada, 4, 6, 19, 20);
            lblJornada.Text = "Jor.\n" + multiple.Jornada.ToString();
            var izq = new Image { Source = "flechaizquierda.png" };
            GridMultiple.Children.Add(izq, 3, 19);
            var der = new Image { Source = "flechaderecha.png" };
            GridMultiple.Children.Add(der, 6, 19);

            // These transparent buttons share cells with the arrow images and are added after
            // them, so they sit on top and receive the taps.
            Button derecha = new Button { BackgroundColor = Color.Transparent, };
            derecha.Clicked += (c, e) => { multiple.Jornada++; lblJornada.Text = "Jor.\n" + multiple.Jornada.ToString(); };
            GridMultiple.Children.Add(derecha, 6, 19);
            Button izquierda = new Button { BackgroundColor = Color.Transparent, };
            izquierda.Clicked += (c, e) => { multiple.Jornada--; lblJornada.Text = "Jor.\n" + multiple.Jornada.ToString(); };
            GridMultiple.Children.Add(izquierda, 3, 19);
            // Matches 1 to 14 fill rows 2 to 15. Column 0 holds the number, columns 1 and 2 the
            // teams, and columns 3 to 5 the options. A label's ClassId is i*3+j; for example, the
            // X of match 5 (i=4) gets 13.
            for (int i = 0; i < 14; i++)
            {
                GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = (i + 1).ToString() }, 0, i + 2);
                GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = datosGlobales.Equipos(i, 1) }, 1, i + 2);
                GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = datosGlobales.Equipos(i, 2) }, 2, i + 2);
                GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "1", ClassId = (i * 3).ToString() }, 3, i + 2);
                GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "X", ClassId = (i * 3 + 1).ToString() }, 4, i + 2);
                GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "2", ClassId = (i * 3 + 2).ToString() }, 5, i + 2);
            }
            // Match 15 takes two rows: row 16 for the first team and row 17 for the second, each
            // with 0, 1, 2 and M in columns 3 to 6.
            GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "15" }, 0, 16);
            GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = datosGlobales.Equipos(14, 1) }, 1, 16);
            GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "" }, 2, 16);
            GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "" }, 1, 17);
            GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = datosGlobales.Equipos(14, 2) }, 2, 17);

            GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "0" }, 3, 16);
            GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "1" }, 4, 16);
            GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "2" }, 5, 16);
            GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "M" }, 6, 16);
            GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "0" }, 3, 17);
            GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "1" }, 4, 17);
            GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "2" }, 5, 17);
            GridMultiple.Children.Add(new Label { Style = estiloLabel, Text = "M" }, 6, 17);
            for (int i = 0; i < 14; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    var color = Color.Transparent;
                    // EstaPulsado restores the stored marks, so reopening the page shows earlier
                    // picks highlighted.
                    if (multiple.EstaPulsado(i, j))
                        color = Color.FromRgba(255, 0, 0, 125);
                    // The ClassId i*3+j is the key handed to Pulsar; for example, i=2, j=2 gives
                    // "8". Each handler captures the boton declared inside its own iteration, so
                    // it recolors only its own button.
                    Button boton = new Button { ClassId = (i * 3 + j).ToString(), BackgroundColor = color };
                    boton.Clicked += (c, e) =>
                    {
                        // The color follows Pulsar's return value: red when it returns true,
                        // transparent otherwise.
                        if (multiple.Pulsar(boton.ClassId))
                            boton.BackgroundColor = Color.FromRgba(255, 0, 0, 125);
                        else
                            boton.BackgroundColor = Color.Transparent;
                    };
                    GridMultiple.Children.Add(boton, j + 3, i + 2);
                }
            }
            // Here i is 14 and 15, which places the buttons in rows 16 and 17. Their keys are
            // i*4+j, ranging from 56 to 63; for example, i=15, j=3 gives "63".
            for (int i = 14; i < 16; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    var color = Color.Transparent;
                    if (multiple.EstaPulsado15(i, j))
                        color = Color.FromRgba(255, 0, 0, 125);
                    Button boton = new Button { ClassId = (i * 4 + j).ToString(), BackgroundColor = color };
                    boton.Clicked += (c, e) =>
                    {
                        if (multiple.Pulsar15(boton.ClassId))
                            boton.BackgroundColor = Color.FromRgba(255, 0, 0, 125);
                        else
                            boton.BackgroundColor = Color.Transparent;
                    };
                    GridMultiple.Children.Add(boton, j + 3, i + 2);
                }
            }
            var salir = new Button { BackgroundColor = Color.WhiteSmoke, Text = "Salir" };
            // Closes the page without running the Tomar steps, so nothing is written to settings.
            salir.Clicked += (c, e) => Navigation.PopModalAsync();
            GridMultiple.Children.Add(salir, 2, 19);
            var botonAgregar = new Button { BackgroundColor = Color.White, Text = "Tomar", CornerRadius = 30 };
            botonAgregar.Clicked += (c, e) =>
            {
                // The button color reports the outcome: orange if Correcta fails, red if
                // QuinielaCombis yields a null Columna, and green before closing on success.
                if (multiple.Correcta())
                {
                    // The round and season are copied back to DatosGlobales only after Correcta
                    // passes.
                    datosGlobales.Jornada = multiple.Jornada;
                    datosGlobales.Temporada = multiple.Temporada;
                    datosGlobales.quinielaCombis = new QuinielaCombis(multiple, datosGlobales);
                    if (datosGlobales.quinielaCombis.Columna != null)
                    {
                        mp.ActualizarResultadosYPorcentajes();
                        datosGlobales.ProcesarDatos();
                        botonAgregar.BackgroundColor = Color.Green;
                        mp.RellenarAciertos();
                        // aciertosRellenada is set to false between the two RellenarAciertos
                        // calls.
                        mp.aciertosRellenada = false;
                        mp.RellenarAciertos();
                        // The selection is stored as the string from Multiple.ToString, and
                        // EditSettings then persists it.
                        datosGlobales.settings.Multiple = datosGlobales.multiple.ToString();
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
            GridMultiple.Children.Add(botonAgregar, 1, 19);
        }
    }
}
