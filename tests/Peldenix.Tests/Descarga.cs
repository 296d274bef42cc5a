using Xamarin.Forms;
using Xunit;

namespace Peldenix.Tests
{
    public class Descarga : PruebaApp
    {
        [Fact]
        public void DescargaLaJornadaYCuentaLosAciertos()
        {
            MainPage pagina = ArrancarYDescargar();

            Assert.StartsWith("J9 Cargada ", pagina.FindByName<Label>("lblLogo").Text);
            Grid aciertos = Tabla(pagina, "GridAciertos");
            // 20 columnas contra 1X211X211X (10 partidos jugados): 3 de 4 aciertos, 2 de 5, 5 de 7, 3 de 8 y 7 de 10
            int[] esperados = { 0, 0, 0, 0, 3, 2, 0, 5, 3, 0, 7, 0, 0, 0, 0, 0 };
            for (int i = 0; i < 16; i++)
            {
                Assert.Equal(i.ToString(), Celda(aciertos, 0, i).Text);
                Assert.Equal(esperados[i].ToString(), Celda(aciertos, 1, i).Text);
            }
            Assert.True(pagina.FindByName<Grid>("GridTablaMenu").IsVisible);

            // Una segunda descarga deja los mismos aciertos en la fila
            string[] primera = Aciertos(pagina);
            Descargar(pagina, "btnDescargar");
            Assert.Equal(primera, Aciertos(pagina));
        }

        [Fact]
        public void SinDireccionDeResultadosMuestraElError()
        {
            Settings settings = SettingsLocales();
            settings.UrlDatosJornada = "";

            MainPage pagina = ArrancarYDescargar(settings);

            Assert.Equal("Error al descargar datos Jornada", pagina.FindByName<Label>("lblLogo").Text);
            Pulsar(pagina, "btnRentabilidad");
            Assert.Equal("DATOS NO DESCARGADOS", pagina.FindByName<Label>("lblLogo").Text);
        }
    }
}
