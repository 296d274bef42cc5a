using System.Collections.Generic;
using Xamarin.Forms;

namespace Peldenix
{
    public partial class MainPage : ContentPage
    {
        const int LONG_NOMBRES = 10;    // largo de los nombres de equipo, y también índice de columna en las tablas

        DatosGlobales datosGlobales = new DatosGlobales();

        double width;
        double height;
        bool? estaVertical;

        int cont;
        int columnaEscrutada;
        int columnaE8escrutada;
        int partidosJugadosHorarios = 99;

        bool tablaHorariosCreada;
        bool tablaPremiosCreada;
        bool tablaSemaforoCreada;
        bool tablaEstimacionCreada;
        bool tablaRentabilidadCreada;
        public bool aciertosRellenada;

        // Flechas de la tabla general (TG) y de la de Elige 8 (E8)
        Label TG_labelIZQ, TG_labelDER, E8_labelIZQ, E8_labelDER;
        Image TG_imgIzq, TG_imgDer, E8_imgIzq, E8_imgDer;
        Button TG_botonIZQ, TG_botonDER, E8_botonIZQ, E8_botonDER;

        public MainPage()
        {
            Resources = new EstilosPage().Resources;
            __InitComponentRuntime();

            List<Settings> listaSettings = App.DAUtil_Settings.GetAllSettings();
            if (listaSettings.Count == 0)
            {
                App.DAUtil_Settings.SaveSettings(datosGlobales.settings);
            }
            else
            {
                datosGlobales.settings = listaSettings[0];
            }
            datosGlobales.ActualizarDeSettings();
        }

        public void ActualizarResultadosYPorcentajes()
        {
        }

        public void ActualizarJornadasBotones(bool b)
        {
        }
    }
}
