using Xamarin.Forms;
using Xunit;

namespace Peldenix.Tests
{
    // Resultados parciales de las dos páginas de resultados de stubs/feeds/parciales (jornada 9, con 10 partidos en el feed)
    public class Parciales : PruebaApp
    {
        static readonly string[] Definitivos = SoloAciertos((4, 3), (5, 2), (7, 5), (8, 3), (10, 7));

        static string LeerParciales(MainPage pagina, string boton)
        {
            Label leido = pagina.FindByName<Label>("lWebScraping");
            Pulsar(pagina, boton);
            Esperar(() => leido.Text != "");
            return leido.Text;
        }

        [Fact]
        public void PrimeraPaginaConUnPartidoEnJuego()
        {
            MainPage pagina = ArrancarYDescargar();

            // El 11 va 2-1 y el 12 ha terminado 0-0
            Assert.Equal("1X211X211X1X----", LeerParciales(pagina, "btnActualizarParciales"));
            Assert.Equal(SoloAciertos((4, 1), (5, 3), (6, 1), (7, 2), (8, 3), (9, 3), (10, 1), (11, 4), (12, 2)), Aciertos(pagina));
            Pulsar(pagina, "btnPorcentajes");
            Grid general = Tabla(pagina, "GridTablaGeneral");
            Assert.Equal(new[] { "21", "00", "-" }, new[] { Texto(general, 11 * 12 + 3), Texto(general, 12 * 12 + 3), Texto(general, 13 * 12 + 3) });
        }

        [Fact]
        public void SegundaPaginaConUnPartidoEnJuego()
        {
            MainPage pagina = ArrancarYDescargar();

            // El 11 ha terminado 3-1 y el 12 va 0-1
            Assert.Equal("1X211X211X12----", LeerParciales(pagina, "btnActualizarParciales2"));
            Assert.Equal(SoloAciertos((4, 2), (5, 2), (6, 1), (7, 2), (8, 3), (9, 2), (10, 4), (11, 3), (12, 1)), Aciertos(pagina));
            Pulsar(pagina, "btnPorcentajes");
            Grid general = Tabla(pagina, "GridTablaGeneral");
            Assert.Equal(new[] { "31", "01" }, new[] { Texto(general, 11 * 12 + 3), Texto(general, 12 * 12 + 3) });
        }

        [Fact]
        public void AlternarEntreParcialYDefinitiva()
        {
            MainPage pagina = ArrancarYDescargar();
            string[] parciales = SoloAciertos((4, 1), (5, 3), (6, 1), (7, 2), (8, 3), (9, 3), (10, 1), (11, 4), (12, 2));
            LeerParciales(pagina, "btnActualizarParciales");
            Assert.True(pagina.FindByName<Image>("imgAltDefi").IsVisible);

            Pulsar(pagina, "btnAlternar");
            Assert.Equal(Definitivos, Aciertos(pagina));
            Assert.True(pagina.FindByName<Image>("imgAltProv").IsVisible);
            Assert.False(pagina.FindByName<Image>("imgAltDefi").IsVisible);

            Pulsar(pagina, "btnVerParciales");
            Assert.Equal(parciales, Aciertos(pagina));
            Assert.True(pagina.FindByName<Image>("imgAltDefi").IsVisible);
        }

        [Fact]
        public void PaginaSinTablaDeResultadosNoCambiaLaCombinacion()
        {
            Settings settings = SettingsLocales();
            settings.UrlResultadosParciales = Feeds + "/parciales/ninguna/{0}.html";
            MainPage pagina = ArrancarYDescargar(settings);

            Assert.Equal("----------------", LeerParciales(pagina, "btnActualizarParciales"));
            Assert.Equal(Definitivos, Aciertos(pagina));
            Assert.False(pagina.FindByName<Image>("imgAltProv").IsVisible);
            Assert.False(pagina.FindByName<Image>("imgAltDefi").IsVisible);
        }
    }
}
