/*
 * Starts the app against the local feeds, downloads jornada 9 and checks what the main page then
 * shows: the logo text, the table of hit counts and the menu grid. It also covers the fallback
 * used when no columns were played and no jornada was chosen, and the error shown when the results
 * URL is empty. Each test starts its own page.
 */
using System.Linq;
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
            // Row 0 of GridAciertos holds the hit numbers 0 to 15 and row 1 how many columns
            // reached each; the expected counts add up to 20, one per played column.
            for (int i = 0; i < 16; i++)
            {
                Assert.Equal(i.ToString(), Celda(aciertos, 0, i).Text);
                Assert.Equal(esperados[i].ToString(), Celda(aciertos, 1, i).Text);
            }
            Assert.True(pagina.FindByName<Grid>("GridTablaMenu").IsVisible);

            // Una segunda descarga deja los mismos aciertos en la fila
            string[] primera = Aciertos(pagina);
            // A second download must rebuild the row rather than add to it, so the 3 at four hits
            // stays 3.
            Descargar(pagina, "btnDescargar");
            Assert.Equal(primera, Aciertos(pagina));
        }

        // Sin columnas jugadas ni jornada elegida: la jornada del feed de resultados, o la última de la temporada
        [Theory]
        [InlineData("quinielista/jornada/9.xml")]
        [InlineData("quinielista/temporada.xml")]
        public void SinColumnasJugadasCargaLaJornada(string resultados)
        {
            Variante("quinielista/jornada/9.xml", "quinielista/temporada.xml", xml =>
            {
                int inicio = xml.IndexOf("<quiniela "), fin = xml.IndexOf("</quinielista>");
                string quiniela = xml.Substring(inicio, fin - inicio);
                // Builds a season file from jornada 9: its quiniela element is copied eight times
                // with jornada 1 to 8 and inserted before the original, so the season ends at
                // jornada 9 and both sources should lead to J9.
                return xml.Substring(0, inicio) + string.Concat(Enumerable.Range(1, 8).Select(j => quiniela.Replace("jornada=\"9\"", "jornada=\"" + j + "\""))) + xml.Substring(inicio);
            });
            Settings settings = SettingsLocales();
            settings.UrlColumnasJugadas = Feeds + "/columnas/ninguna.xml";
            settings.UrlDatosJornada = Feeds + "/" + resultados;

            MainPage pagina = ArrancarYDescargar(settings);

            Assert.StartsWith("J9 Cargada Sin Cols. Jugadas ", pagina.FindByName<Label>("lblLogo").Text);
        }

        [Fact]
        public void SinDireccionDeResultadosMuestraElError()
        {
            Settings settings = SettingsLocales();
            // An empty results URL makes the download fail, and pressing rentabilidad afterwards
            // only shows the no-data message in the logo.
            settings.UrlDatosJornada = "";

            MainPage pagina = ArrancarYDescargar(settings);

            Assert.Equal("Error al descargar datos Jornada", pagina.FindByName<Label>("lblLogo").Text);
            Pulsar(pagina, "btnRentabilidad");
            Assert.Equal("DATOS NO DESCARGADOS", pagina.FindByName<Label>("lblLogo").Text);
        }
    }
}
