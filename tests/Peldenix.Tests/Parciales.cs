/*
 * Reads partial results scraped from the local result pages of jornada 9 and checks the
 * combination string, the hit counts it produces, the scores in the general table and the switch
 * between partial and final results. LeerParciales is the shared step: it clears the lWebScraping
 * label, presses a refresh button and waits for new text. Some tests point the settings at page
 * variants built with Variante, or call WebScraping directly.
 */
using Xamarin.Forms;
using Xunit;

namespace Peldenix.Tests
{
    // Resultados parciales de las dos páginas de resultados de stubs/feeds/parciales (jornada 9, con 10 partidos en el feed)
    public class Parciales : PruebaApp
    {
        /// <summary>
        /// Hit counts of the final downloaded combination, reused where partial results must leave
        /// them unchanged or switching back must restore them.
        /// </summary>
        static readonly string[] Definitivos = SoloAciertos((4, 3), (5, 2), (7, 5), (8, 3), (10, 7));

        static string LeerParciales(MainPage pagina, string boton)
        {
            Label leido = pagina.FindByName<Label>("lWebScraping");
            // Clearing first is what lets the wait see the new result; with the old text still
            // there Esperar would return at once.
            leido.Text = "";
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
            // With matches 11 and 12 now known, the counts reach 12 hits.
            Assert.Equal(SoloAciertos((4, 1), (5, 3), (6, 1), (7, 2), (8, 3), (9, 3), (10, 1), (11, 4), (12, 2)), Aciertos(pagina));
            Pulsar(pagina, "btnPorcentajes");
            Grid general = Tabla(pagina, "GridTablaGeneral");
            // Rows are 12 cells wide, so 11 * 12 + 3 = 135 is match 11's result cell: partial
            // matches show the raw score and match 13, not yet played, a dash.
            Assert.Equal(new[] { "21", "00", "-" }, new[] { Texto(general, 11 * 12 + 3), Texto(general, 12 * 12 + 3), Texto(general, 13 * 12 + 3) });

            // La misma página leída a una cadena: el pleno al 15 sin marcador ocupa sus dos casillas
            WebScraping.url = Feeds + "/parciales/quiniela15/9.html";
            Assert.Equal("1X211X211X1X----", WebScraping.ResultadosProvisionalesStr(null).Result);
        }

        [Fact]
        public void PrimeraPaginaConElPlenoAlQuinceEnJuego()
        {
            // Writes a copy of the page where the unstarted pleno is 1-0 at minute 80; the
            // settings URL gets {0} where the jornada number was.
            string url = Variante("parciales/quiniela15/9.html", "parciales/pleno/9.html", html => html.Replace("<span>21:00</span></td><td><span></span>", "<span>1 - 0</span></td><td><span>80'</span>"));
            Settings settings = SettingsLocales();
            settings.UrlResultadosParciales = url.Replace("9.html", "{0}.html");
            MainPage pagina = ArrancarYDescargar(settings);

            Assert.Equal("1X211X211X1X--10", LeerParciales(pagina, "btnActualizarParciales"));
            // Los definitivos dejan el pleno, aún sin terminar, en dos guiones
            Assert.Equal("1X211X211X-X----", WebScraping.ResultadosProvisionales(null, 9, settings.UrlResultadosParciales).Result.CombGanadoraDefinitivos);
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
            // After a partial read the image for switching to final results shows; btnAlternar
            // switches to the final hits and swaps the images, and btnVerParciales returns to the
            // partial hits.
            Assert.True(pagina.FindByName<Image>("imgAltDefi").IsVisible);

            Pulsar(pagina, "btnAlternar");
            Assert.Equal(Definitivos, Aciertos(pagina));
            Assert.True(pagina.FindByName<Image>("imgAltProv").IsVisible);
            Assert.False(pagina.FindByName<Image>("imgAltDefi").IsVisible);

            Pulsar(pagina, "btnVerParciales");
            Assert.Equal(parciales, Aciertos(pagina));
            Assert.True(pagina.FindByName<Image>("imgAltDefi").IsVisible);
        }

        [Theory]
        [InlineData("/parciales/ninguna/{0}.html")]
        [InlineData("/parciales/sinfilas/{0}.html")]
        public void PaginaSinTablaDeResultadosNoCambiaLaCombinacion(string pagina1)
        {
            // Both cases run Variante, which writes a copy whose results table carries another
            // class; only the sinfilas case reads that copy.
            Variante("parciales/quiniela15/9.html", "parciales/sinfilas/9.html", html => html.Replace("class=\"results\"", "class=\"otra\""));
            Settings settings = SettingsLocales();
            settings.UrlResultadosParciales = Feeds + pagina1;
            settings.UrlResultadosParciales2 = "http://127.0.0.1:1/{0}-{1}/jornada-{2}.html";   // nadie escucha
            MainPage pagina = ArrancarYDescargar(settings);

            // With no results table found, all 16 positions stay dashes, the hits keep their final
            // values and neither switch image is shown.
            Assert.Equal("----------------", LeerParciales(pagina, "btnActualizarParciales"));
            Assert.Equal(Definitivos, Aciertos(pagina));
            Assert.False(pagina.FindByName<Image>("imgAltProv").IsVisible);
            Assert.False(pagina.FindByName<Image>("imgAltDefi").IsVisible);

            // La segunda página, si no se alcanza, tampoco
            Assert.Equal("----------------", LeerParciales(pagina, "btnActualizarParciales2"));
            Assert.Equal(Definitivos, Aciertos(pagina));
        }
    }
}
