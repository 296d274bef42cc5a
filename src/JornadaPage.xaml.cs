/*
 * A modal form for entering the current matchday (jornada) and season (temporada) into the shared
 * DatosGlobales. The constructor lays out the grid rows in code, prefills both entries from
 * DatosGlobales and wires the OK button. On click, valid values are stored, the main page
 * recomputes its results and percentages, and the modal is closed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Peldenix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JornadaPage : ContentPage
    {
        DatosGlobales datosGlobales;
        MainPage mp;
        Entry entryTemporada = new Entry {Placeholder = "Temporada", Keyboard = Keyboard.Numeric, WidthRequest = 45 };
        Entry entryJornada = new Entry { Placeholder = "Jornada", Keyboard = Keyboard.Numeric, WidthRequest = 45 };
        Button btnOk = new Button() { Text = "OK" };

        public JornadaPage(DatosGlobales datosGlobales, MainPage mp)
        {
            this.mp = mp;
            this.datosGlobales = datosGlobales;
            // Resources are taken from EstilosPage before InitializeComponent, so the style lookup
            // by key further down is made against that set.
            Resources = new EstilosPage().Resources;
            InitializeComponent();
            int row = 1;

            // The title spans columns 0 to 1 at row 1, and row is incremented after each line so
            // the later controls stack underneath it.
            GridJornada.Children.Add(new Label() { Text = "INTRODUCIR JORNADA", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.CenterAndExpand, Style = (Style)Resources["transLabelDarkRed2"] }, 0, 2, row, row + 1);
            row++;
            GridJornada.Children.Add(new Label() { Text = "Jornada:", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End }, 0, row);
            GridJornada.Children.Add(entryJornada, 1, row);
            row++;
            GridJornada.Children.Add(new Label() { Text = "Temporada:", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End }, 0, row);
            GridJornada.Children.Add(entryTemporada, 1, row);
            row++;
            GridJornada.Children.Add(btnOk, 0, 2, row, row + 1);
            row++;
            RecuperarDatos();
            btnOk.Clicked += BtnOk_Clicked;
        }

        
        void BtnOk_Clicked(object sender, EventArgs e)
        {
            // Saving first means the main page's update runs only after any new values are stored.
            GuardarDatos();
            mp.ActualizarResultadosYPorcentajes();
            Navigation.PopModalAsync();
        }
        
        void GuardarDatos()
        {
            try
            {
                if (!String.IsNullOrEmpty(entryTemporada.Text))
                {
                    // TryParse leaves value at 0 on failure, which the range check rejects. Text
                    // such as "abc" or "150" therefore keeps the previous value, and only 1 to 99
                    // is stored.
                    int.TryParse(entryTemporada.Text, out int value);
                    if(value>0 && value < 100) { datosGlobales.Temporada = value; }
                }
                if (!String.IsNullOrEmpty(entryJornada.Text))
                {
                    int.TryParse(entryJornada.Text, out int value);
                    if(value > 0 && value < 100) { datosGlobales.Jornada = value; }
                }
            }
            catch (Exception)
            {
            }
        }
        void RecuperarDatos()
        {
            // Both entries start with the stored values, so pressing OK without edits writes the
            // same numbers back.
            entryJornada.Text = datosGlobales.Jornada.ToString();
            entryTemporada.Text = datosGlobales.Temporada.ToString();
        }
    }
}
