/*
 * Part of MainPage that keeps the display in step with screen size and data state. OnSizeAllocated
 * detects orientation changes and stores the page size in datosGlobales. On each change it
 * rescales the label styles and refills the tables. Other helpers write an estimate into a fixed
 * cell of the estimate grid and choose which of two toggle images is shown.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace Peldenix
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Children are addressed as rows of 12: orders 0–4 fill child 9 of rows 8–12, and orders
        /// 5–9 fill child 10 of the same rows. For example, order 7 gives (8+2)*12+10 = 130. Orders
        /// of 10 or more change nothing.
        /// </summary>
        void RegistrarEstimacion(string texto)
        {
            if (datosGlobales.ordenColumnaEstimada < 5)
            {
                ((Label)GridTablaEstimacion.Children[(8 + datosGlobales.ordenColumnaEstimada) * 12 + 9]).Text = texto;
            }
            else if (datosGlobales.ordenColumnaEstimada < 10)
            {
                ((Label)GridTablaEstimacion.Children[(8 + datosGlobales.ordenColumnaEstimada - 5) * 12 + 10]).Text = texto;
            }
        }

        /// <summary>
        /// Each style is read from the page resources and passed to AjustarFontSize with its own
        /// pair of numbers. Two of the styles are then assigned to the logo and debug labels.
        /// </summary>
        void AjustarFontSizes()
        {
            Style estiloTransparentLabelWhite = (Style)Resources["TablaAciertosTransLabelWhite"];
            AjustarFontSize(estiloTransparentLabelWhite, 15, 600);

            Style estiloTransparentLabelGray = (Style)Resources["TablaAciertosTransLabelGray"];
            AjustarFontSize(estiloTransparentLabelGray, 15, 600);

            Style estiloTransparentLabelPink = (Style)Resources["TablaAciertosTransLabelPink"];
            AjustarFontSize(estiloTransparentLabelPink, 15, 600);

            Style estiloTransparentLabelDarkRed = (Style)Resources["TablaAciertosTransLabelDarkRed"];
            AjustarFontSize(estiloTransparentLabelDarkRed, 12, 600);

            Style estiloTransparentLabelDarkPurple = (Style)Resources["TablaAciertosTransLabelDarkPurple"];
            AjustarFontSize(estiloTransparentLabelDarkPurple, 12, 600);

            Style estiloTransLabelRed = (Style)Resources["transparentLabbelRed"];
            AjustarFontSize(estiloTransLabelRed, 30, 600);

            Style estiloTransparentLabelDarkRed2 = (Style)Resources["transLabelDarkRed2"];
            AjustarFontSize(estiloTransparentLabelDarkRed2, 9, 600);
            lblLogo.Style = estiloTransparentLabelDarkRed2;

            Style estiloTransLabelRedTIME = (Style)Resources["transparentLabbelRedTIME"];
            AjustarFontSize(estiloTransLabelRedTIME, 20, 600);
            lblInfoDebug.Style = estiloTransLabelRedTIME;
            // On Android the debug label uses the embedded ArchivoBlack font. On other platforms
            // the family is cleared to null.
            lblInfoDebug.FontFamily = Device.RuntimePlatform == Device.Android ? "ArchivoBlack-Regular.ttf#ArchivoBlack-Regular" : null;
        }

        /// <summary>
        /// Every branch leaves at most one of the two images visible.
        /// </summary>
        void ActualizarBotonAlternar()
        {
            if (!datosGlobales.ParcialDisponible)
            {
                // With no partial result, the definitive image shows only while the displayed
                // combination differs from the real one.
                imgAltDefi.IsVisible = datosGlobales.CombinacionGanadora != datosGlobales.CombinacionGanadoraReal;
                imgAltProv.IsVisible = false;
            }
            else
            {
                if (datosGlobales.ParcialCargada)
                {
                    imgAltDefi.IsVisible = true;
                    imgAltProv.IsVisible = false;
                }
                else
                {
                    imgAltDefi.IsVisible = false;
                    imgAltProv.IsVisible = true;
                }
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height); //must be called
            this.width = width;
            this.height = height;
            // estaVertical is null before the first layout, so the first call always runs one
            // branch. After that, work is redone only when the orientation flips. ancho always
            // gets the shorter side, so 800x400 gives ancho 400 and alto 800.
            if (width > height && (estaVertical == null || estaVertical == true))
            {
                estaVertical = false;
                datosGlobales.ancho = height;
                datosGlobales.alto = width;
                AjustarFontSizes();
                MeterLabelsTGeneral();
                MeterLabelsTablaE8();
            }
            if (width <= height && (estaVertical == null || estaVertical == false))
            {
                estaVertical = true;
                datosGlobales.ancho = width;
                datosGlobales.alto = height;
                AjustarFontSizes();
                MeterLabelsTGeneral();
                MeterLabelsTablaE8();
            }
        }
    }
}
