using HtmlAgilityPack;
using SQLite;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;


namespace Peldenix
{
    public partial class MainPage : ContentPage
    {
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Peldenix.MainPage));
            GridMarco = this.FindByName<global::Xamarin.Forms.Grid>("GridMarco");
            imgBannerPeldenix = this.FindByName<global::Xamarin.Forms.Image>("imgBannerPeldenix");
            lblBannerP = this.FindByName<global::Xamarin.Forms.Label>("lblBannerP");
            lblInfoDebug = this.FindByName<global::Xamarin.Forms.Label>("lblInfoDebug");
            GridAciertos = this.FindByName<global::Xamarin.Forms.Grid>("GridAciertos");
            imgAct = this.FindByName<global::Xamarin.Forms.Image>("imgAct");
            btnDescargar = this.FindByName<global::Xamarin.Forms.Button>("btnDescargar");
            lblLogo = this.FindByName<global::Xamarin.Forms.Label>("lblLogo");
            imgMenu = this.FindByName<global::Xamarin.Forms.Image>("imgMenu");
            btnMenu = this.FindByName<global::Xamarin.Forms.Button>("btnMenu");
            GridTablaGeneral = this.FindByName<global::Xamarin.Forms.Grid>("GridTablaGeneral");
            GridTablaE8 = this.FindByName<global::Xamarin.Forms.Grid>("GridTablaE8");
            GridTablaHorarios = this.FindByName<global::Xamarin.Forms.Grid>("GridTablaHorarios");
            GridTablaEstimacion = this.FindByName<global::Xamarin.Forms.Grid>("GridTablaEstimacion");
            GridTablaPremios = this.FindByName<global::Xamarin.Forms.Grid>("GridTablaPremios");
            GridTablaSemaforo = this.FindByName<global::Xamarin.Forms.Grid>("GridTablaSemaforo");
            GridTablaRentabilidad = this.FindByName<global::Xamarin.Forms.Grid>("GridTablaRentabilidad");
            GridTabla = this.FindByName<global::Xamarin.Forms.Grid>("GridTabla");
            GridTablaMenu = this.FindByName<global::Xamarin.Forms.Grid>("GridTablaMenu");
            lblJorSeleccionada = this.FindByName<global::Xamarin.Forms.Label>("lblJorSeleccionada");
            imgIntroJornada = this.FindByName<global::Xamarin.Forms.Image>("imgIntroJornada");
            btnIntroJornada = this.FindByName<global::Xamarin.Forms.Button>("btnIntroJornada");
            imgIntroMultiple = this.FindByName<global::Xamarin.Forms.Image>("imgIntroMultiple");
            btnIntroMultiple = this.FindByName<global::Xamarin.Forms.Button>("btnIntroMultiple");
            imgcolumnasAmarillo = this.FindByName<global::Xamarin.Forms.Image>("imgcolumnasAmarillo");
            btnIntroCols = this.FindByName<global::Xamarin.Forms.Button>("btnIntroCols");
            imgImportPeldenix = this.FindByName<global::Xamarin.Forms.Image>("imgImportPeldenix");
            btnImportPeldenix = this.FindByName<global::Xamarin.Forms.Button>("btnImportPeldenix");
            lblJorPeldenix = this.FindByName<global::Xamarin.Forms.Label>("lblJorPeldenix");
            imgSelectPeldenix = this.FindByName<global::Xamarin.Forms.Image>("imgSelectPeldenix");
            btnSelectPeldenix = this.FindByName<global::Xamarin.Forms.Button>("btnSelectPeldenix");
            lblJorMultiple = this.FindByName<global::Xamarin.Forms.Label>("lblJorMultiple");
            imgSelectMultiple = this.FindByName<global::Xamarin.Forms.Image>("imgSelectMultiple");
            btnSelectMultiple = this.FindByName<global::Xamarin.Forms.Button>("btnSelectMultiple");
            lblJorSimples = this.FindByName<global::Xamarin.Forms.Label>("lblJorSimples");
            imgSelectSimples = this.FindByName<global::Xamarin.Forms.Image>("imgSelectSimples");
            btnSelectSimples = this.FindByName<global::Xamarin.Forms.Button>("btnSelectSimples");
            imgActualizarDefinitivos = this.FindByName<global::Xamarin.Forms.Image>("imgActualizarDefinitivos");
            btnActualizarDefinitivos = this.FindByName<global::Xamarin.Forms.Button>("btnActualizarDefinitivos");
            imgActualizarParciales = this.FindByName<global::Xamarin.Forms.Image>("imgActualizarParciales");
            imgActualizarParciales2 = this.FindByName<global::Xamarin.Forms.Image>("imgActualizarParciales2");
            btnActualizarParciales = this.FindByName<global::Xamarin.Forms.Button>("btnActualizarParciales");
            btnActualizarParciales2 = this.FindByName<global::Xamarin.Forms.Button>("btnActualizarParciales2");
            imgVerParciales = this.FindByName<global::Xamarin.Forms.Image>("imgVerParciales");
            btnVerParciales = this.FindByName<global::Xamarin.Forms.Button>("btnVerParciales");
            imgAjustesMenu = this.FindByName<global::Xamarin.Forms.Image>("imgAjustesMenu");
            btnSettingsMenu = this.FindByName<global::Xamarin.Forms.Button>("btnSettingsMenu");
            lWebScraping = this.FindByName<global::Xamarin.Forms.Label>("lWebScraping");
            GridIconos = this.FindByName<global::Xamarin.Forms.Grid>("GridIconos");
            imgColumnas = this.FindByName<global::Xamarin.Forms.Image>("imgColumnas");
            imgColumnasAmarillo = this.FindByName<global::Xamarin.Forms.Image>("imgColumnasAmarillo");
            btnPorcentajes = this.FindByName<global::Xamarin.Forms.Button>("btnPorcentajes");
            imgPorcentajes = this.FindByName<global::Xamarin.Forms.Image>("imgPorcentajes");
            btnRentabilidad = this.FindByName<global::Xamarin.Forms.Button>("btnRentabilidad");
            imgSemaforo = this.FindByName<global::Xamarin.Forms.Image>("imgSemaforo");
            btnSemaforo = this.FindByName<global::Xamarin.Forms.Button>("btnSemaforo");
            imgHorario = this.FindByName<global::Xamarin.Forms.Image>("imgHorario");
            btnHorario = this.FindByName<global::Xamarin.Forms.Button>("btnHorario");
            imgEstimacion = this.FindByName<global::Xamarin.Forms.Image>("imgEstimacion");
            btnEstimacion = this.FindByName<global::Xamarin.Forms.Button>("btnEstimacion");
            imgPremios = this.FindByName<global::Xamarin.Forms.Image>("imgPremios");
            btnPremios = this.FindByName<global::Xamarin.Forms.Button>("btnPremios");
            imgAltDefi = this.FindByName<global::Xamarin.Forms.Image>("imgAltDefi");
            imgAltProv = this.FindByName<global::Xamarin.Forms.Image>("imgAltProv");
            btnAlternar = this.FindByName<global::Xamarin.Forms.Button>("btnAlternar");
            lblE8 = this.FindByName<global::Xamarin.Forms.Label>("lblE8");
            imgOchoE8 = this.FindByName<global::Xamarin.Forms.Image>("imgOchoE8");
            imgColumnasE8 = this.FindByName<global::Xamarin.Forms.Image>("imgColumnasE8");
            btnE8 = this.FindByName<global::Xamarin.Forms.Button>("btnE8");
        }
    }
}
