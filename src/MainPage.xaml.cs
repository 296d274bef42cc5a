using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Forms;

namespace Peldenix
{
    public partial class MainPage : ContentPage
    {
        const int LONG_NOMBRES = 10;    // largo de los nombres de equipo en las tablas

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
            // Styles are set before the XAML loads, so the page's style references can find them.
            Resources = new EstilosPage().Resources;
            __InitComponentRuntime();

            List<Settings> listaSettings = App.DAUtil_Settings.GetAllSettings();
            // On first run nothing is stored, so the defaults are saved. Otherwise only the first
            // stored row is used.
            if (listaSettings.Count == 0)
            {
                App.DAUtil_Settings.SaveSettings(datosGlobales.settings);
            }
            else
            {
                datosGlobales.settings = listaSettings[0];
            }
            // Runs on both paths so the derived values match the settings in use.
            datosGlobales.ActualizarDeSettings();
        }

        // Recarga resultados y porcentajes de datosGlobales.Jornada conservando las columnas. Espera a que termine:
        // quien la llama (JornadaPage, MultiplePage) sigue con los datos ya cargados.
        public void ActualizarResultadosYPorcentajes()
        {
            // Set before loading, so BtnSelectPeldenix ignores clicks during the load.
            datosGlobales.CargandoDatos = true;
            EsperarAsyncVoid(() => datosGlobales.GetAllData(lblLogo, imgAct, GridAciertos, lblInfoDebug, true, this, 0));
            VaciarTablaHorarios();
        }

        // GetAllData la llama con false al terminar; el código no dice para qué es el parámetro.
        // Tras cada carga con columnas, la fila de aciertos muestra lo que se acaba de cargar.
        public void ActualizarJornadasBotones(bool b)
        {
            aciertosRellenada = false;
            if (datosGlobales.Cargados) RellenarAciertos();
            lblJorSeleccionada.Text = "Jornada " + datosGlobales.Jornada;
            lblJorPeldenix.Text = "J" + datosGlobales.JornadaPeldenix;
            lblJorMultiple.Text = "J" + datosGlobales.multiple.Jornada;
            lblJorSimples.Text = "J" + datosGlobales.JornadaColumnasSimples;
        }

        // Como los iconos de las tablas: sin datos descargados, lo dice en lblLogo
        private bool DatosDescargados()
        {
            if (!datosGlobales.Cargados) lblLogo.Text = "DATOS NO DESCARGADOS";
            return datosGlobales.Cargados;
        }

        private void BtnMenu_Clicked(object sender, EventArgs e)
        {
            OcultarTodas();
            GridTablaMenu.IsVisible = true;
        }

        private void BtnIntroJornada_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new JornadaPage(datosGlobales, this));
        }

        private void BtnIntroMultiple_Clicked(object sender, EventArgs e)
        {
            if (DatosDescargados()) Navigation.PushModalAsync(new MultiplePage(datosGlobales, this));
        }

        private void BtnIntroCols_Clicked(object sender, EventArgs e)
        {
            if (DatosDescargados()) Navigation.PushModalAsync(new IntroColums(datosGlobales, this));
        }

        private void BtnSettingsMenu_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new SettingsPage(datosGlobales.settings));
        }

        // Vuelve a descargar las columnas Peldenix
        private void BtnSelectPeldenix_Clicked(object sender, EventArgs e)
        {
            // A second click while data is loading is ignored.
            if (datosGlobales.CargandoDatos) return;
            datosGlobales.CargandoDatos = true;
            VaciarTablaHorarios();
            // Not waited for, unlike ActualizarResultadosYPorcentajes.
            datosGlobales.GetAllData(lblLogo, imgAct, GridAciertos, lblInfoDebug, false, this, 0);
        }

        // La múltiple guardada pasa a ser las columnas, como en el "Tomar" de MultiplePage
        private void BtnSelectMultiple_Clicked(object sender, EventArgs e)
        {
            if (!DatosDescargados()) return;
            // Replaces the whole QuinielaCombis. Simples below replace only its Columna.
            datosGlobales.quinielaCombis = new QuinielaCombis(datosGlobales.multiple, datosGlobales);
            VaciarTablaHorarios();
            Recalcular();
        }

        // Las columnas simples guardadas pasan a ser las columnas, como en el "Tomar" de IntroColums
        private void BtnSelectSimples_Clicked(object sender, EventArgs e)
        {
            if (!DatosDescargados()) return;
            // With no simple columns stored, the current columns stay.
            if (datosGlobales.simples.Count == 0) return;
            datosGlobales.quinielaCombis.Columna = datosGlobales.simples;
            VaciarTablaHorarios();
            Recalcular();
        }

        // Resultados parciales de cada una de las dos páginas de resultados
        private async void BtnActualizarParciales_Clicked(object sender, EventArgs e)
        {
            if (!DatosDescargados()) return;
            TomarParciales(await WebScraping.ResultadosProvisionales(datosGlobales, imgActualizarParciales));
        }

        private async void BtnActualizarParciales2_Clicked(object sender, EventArgs e)
        {
            if (!DatosDescargados()) return;
            TomarParciales(await WebScraping.ResultadosProvisionales2(datosGlobales, imgActualizarParciales2));
        }

        private void TomarParciales(ResultadosParciales parciales)
        {
            // Only a valid partial combination replaces the data. The label shows the received
            // text either way.
            if (WebScraping.Correcto(parciales.CombGanadoraParcial))
            {
                datosGlobales.ResultadosParciales = parciales;
                datosGlobales.CombinacionGanadoraWS = WebScraping.CombinarConReal(parciales.CombGanadoraParcial, datosGlobales.CombinacionGanadoraReal);
                CargarCombinacion(datosGlobales.CombinacionGanadoraWS);
            }
            lWebScraping.Text = parciales.CombGanadoraParcial;
        }

        // Pasa de la combinación parcial a la definitiva y al revés, según la imagen que muestra ActualizarBotonAlternar
        private void BtnAlternar_Clicked(object sender, EventArgs e)
        {
            // The visible image acts as the state. If neither is visible, nothing happens.
            if (imgAltProv.IsVisible) CargarCombinacion(datosGlobales.CombinacionGanadoraWS);
            else if (imgAltDefi.IsVisible) CargarCombinacion(datosGlobales.CombinacionGanadoraReal);
        }

        private void CargarCombinacion(string combinacion)
        {
            datosGlobales.CombinacionGanadora = combinacion;
            datosGlobales.CGaiCG();
            Recalcular();
        }

        // Vuelve a contar los aciertos con las columnas y la combinación actuales, y refresca lo que se ve
        private void Recalcular()
        {
            // Reset before ProcesarDatos recomputes from the new combination.
            datosGlobales.ordenColumnaEstimada = 0;
            datosGlobales.ProcesarDatos();
            datosGlobales.ProcesarDatosE8();
            // Cleared so RellenarAciertos fills the row again.
            aciertosRellenada = false;
            RellenarAciertos();
            ActualizarBotonAlternar();
            ActualizarActual();
        }

        // Ejecuta un método async void y espera a que termine, atendiendo sus continuaciones en este mismo hilo.
        private static void EsperarAsyncVoid(Action accion)
        {
            // An async void method reports its start and end to the current context, so this
            // context can tell when it and its awaits have finished.
            SynchronizationContext anterior = SynchronizationContext.Current;
            var contexto = new ContextoEspera();
            SynchronizationContext.SetSynchronizationContext(contexto);
            try
            {
                // This extra count keeps the loop from ending while accion is still running. It
                // also makes it end when accion starts no async work: the count reaches zero
                // below.
                contexto.OperationStarted();
                accion();
                contexto.OperationCompleted();
                // Blocks the calling thread until the count reaches zero, running each posted
                // continuation here in order. An exception from the async void method surfaces
                // from this loop.
                foreach (var (continuacion, estado) in contexto.Cola.GetConsumingEnumerable())
                {
                    continuacion(estado);
                }
            }
            finally
            {
                // Restored even on an exception. A completed Cola rejects further Post calls, so
                // no later await may capture this context.
                SynchronizationContext.SetSynchronizationContext(anterior);
            }
        }

        private class ContextoEspera : SynchronizationContext
        {
            int operaciones;

            /// <summary>
            /// Post only queues; nothing runs until EsperarAsyncVoid drains the queue.
            /// </summary>
            public readonly BlockingCollection<(SendOrPostCallback, object)> Cola = new BlockingCollection<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) { Cola.Add((d, state)); }
            public override void OperationStarted() { Interlocked.Increment(ref operaciones); }
            /// <summary>
            /// Zero means no async void operation is pending; completing the queue ends the
            /// draining loop.
            /// </summary>
            public override void OperationCompleted() { if (Interlocked.Decrement(ref operaciones) == 0) Cola.CompleteAdding(); }
        }
    }
}
