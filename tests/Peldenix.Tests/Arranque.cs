/*
 * Checks a first start with no downloaded data: the banner text, an Image at index 246 of the
 * general table, the status after the table icon, and one stored Settings record.
 */
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace Peldenix.Tests
{
    public class Arranque : PruebaApp
    {
        [Fact]
        public void ArrancaSinDatosYLeeLosSettingsGuardados()
        {
            MainPage pagina = Arrancar();

            Assert.Equal("PELDENIX", pagina.FindByName<Label>("lblBannerP").Text);
            Assert.IsType<Image>(pagina.FindByName<Grid>("GridTablaGeneral").Children[246]);
            Pulsar(pagina, "btnPorcentajes");
            Assert.Equal("DATOS NO DESCARGADOS", pagina.FindByName<Label>("lblLogo").Text);

            new App();
            Assert.Single(App.DAUtil_Settings.GetAllSettings());
        }
    }
}
