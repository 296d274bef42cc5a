/*
 * Gives the xUnit tests a common base that runs the app headless against local feeds. One
 * ServidorFeeds starts on a free loopback port when Feeds is initialized, and each test instance
 * gets a fresh temporary settings folder, which Dispose deletes. Arrancar stores optional
 * Settings, builds App and sizes its page; the other helpers press buttons and read grid cells.
 * Parallel runs are disabled for the assembly, since tests share the environment, the culture and
 * App's static settings.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Peldenix.Stubs;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Peldenix.Tests
{
    // Cada prueba empieza con una carpeta de datos de aplicación nueva: la base de datos no viene de otra ejecución.
    // Los feeds los sirve stubs/ServidorFeeds en 127.0.0.1, en un puerto libre.
    public abstract class PruebaApp : IDisposable
    {
        protected static readonly string Feeds = IniciarServidor();
        static ServidorFeeds servidor;

        readonly string carpeta = Path.Combine(Path.GetTempPath(), "peldenix-" + Guid.NewGuid().ToString("N"));

        protected PruebaApp()
        {
            // On Linux, .NET reads ApplicationData from XDG_CONFIG_HOME, so SQLiteConexion puts
            // Peldenix.db3 in this test's folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", carpeta);
            // The default culture is set as well, so pool threads running awaited continuations
            // also format numbers invariantly.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            Directory.Delete(carpeta, true);
        }

        static string IniciarServidor()
        {
            // Port 0 lets the system choose a free loopback port; the probe releases it before
            // ServidorFeeds binds the same number.
            var sonda = new TcpListener(IPAddress.Loopback, 0);
            sonda.Start();
            int puerto = ((IPEndPoint)sonda.LocalEndpoint).Port;
            sonda.Stop();
            servidor = new ServidorFeeds(puerto);
            return "http://127.0.0.1:" + puerto;
        }

        // Los Settings que un usuario en modo ajustes pondría para usar los feeds locales.
        protected static Settings SettingsLocales()
        {
            return new Settings
            {
                UrlColumnasJugadas = Feeds + "/columnas/ColumnasJugadas.xml",
                UrlColumnasJugadasE8 = Feeds + "/columnas/ColumnasJugadasE8.xml",
                UrlDatosJornada = Feeds + "/quinielista/jornada/{0}.xml",
                UrlPorcentajeLAE = Feeds + "/porcentajes/lae/{1}/{0}.xml",
                UrlPorcentajeBF = Feeds + "/porcentajes/bf/{1}/{0}.xml",
                UrlResultadosParciales = Feeds + "/parciales/quiniela15/{0}.html",
                UrlResultadosParciales2 = Feeds + "/parciales/combinacionganadora/{0}-{1}/jornada-{2}.html",
            };
        }

        // Un archivo más para el servidor de feeds, hecho a partir de uno de stubs/feeds; devuelve su dirección.
        protected static string Variante(string original, string ruta, Func<string, string> cambio)
        {
            // Written into the output folder's feeds, which ServidorFeeds serves by default, so
            // the file is reachable at once, overwrites one at the same ruta and stays for later
            // tests.
            string feeds = Path.Combine(AppContext.BaseDirectory, "feeds");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(feeds, ruta)));
            File.WriteAllText(Path.Combine(feeds, ruta), cambio(File.ReadAllText(Path.Combine(feeds, original))));
            return Feeds + "/" + ruta;
        }

        protected static MainPage Arrancar(Settings settings = null)
        {
            // Saved through its own DataAccess_Settings before App exists, so the App built next
            // finds them.
            if (settings != null) new DataAccess_Settings().SaveSettings(settings);
            var pagina = (MainPage)new App().MainPage;
            pagina.Layout(new Rectangle(0, 0, 360, 640));
            return pagina;
        }

        protected static MainPage ArrancarYDescargar(Settings settings = null)
        {
            MainPage pagina = Arrancar(settings ?? SettingsLocales());
            Descargar(pagina, "btnDescargar");
            return pagina;
        }

        // Como el anfitrión: sin contexto de sincronización, las continuaciones van al pool de hilos.
        protected static void Pulsar(Element pagina, string boton)
        {
            // Cleared on this thread only; the handler's awaits then resume on the pool, so
            // results must be polled with Esperar.
            SynchronizationContext.SetSynchronizationContext(null);
            pagina.FindByName<Button>(boton).SendClicked();
        }

        // Como el anfitrión, que atiende las continuaciones en su hilo: vuelve cuando la carga (async void) ha terminado.
        protected static void Descargar(MainPage pagina, string boton)
        {
            Action pulsar = () => pagina.FindByName<Button>(boton).SendClicked();
            // If MainPage has no private static EsperarAsyncVoid, GetMethod gives null and Invoke
            // throws; exceptions from the call arrive wrapped in TargetInvocationException.
            typeof(MainPage).GetMethod("EsperarAsyncVoid", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { pulsar });
        }

        protected static void Esperar(Func<bool> condicion)
        {
            var reloj = Stopwatch.StartNew();
            // The condition is tried first, so a true one returns at once; otherwise it is polled
            // every 20 ms until 20 s pass.
            while (!condicion())
            {
                if (reloj.Elapsed.TotalSeconds > 20) throw new TimeoutException();
                Thread.Sleep(20);
            }
        }

        protected static Grid Tabla(Element pagina, string nombre)
        {
            return pagina.FindByName<Grid>(nombre);
        }

        protected static string Texto(Grid grid, int indice)
        {
            // An index names one cell because children keep their add order; a non-Label there
            // throws InvalidCastException.
            return ((Label)grid.Children[indice]).Text;
        }

        protected static Label Celda(Grid grid, int fila, int columna)
        {
            // Where several labels share a cell, the last one added wins; if there are none, this
            // throws InvalidOperationException.
            return grid.Children.OfType<Label>().Last(l => Grid.GetRow(l) == fila && Grid.GetColumn(l) == columna);
        }

        // La fila de aciertos de la página principal
        protected static string[] Aciertos(MainPage pagina)
        {
            return Enumerable.Range(0, 16).Select(i => Celda(Tabla(pagina, "GridAciertos"), 1, i).Text).ToArray();
        }

        protected static string[] SoloAciertos(params (int aciertos, int columnas)[] cuantas)
        {
            string[] esperados = Enumerable.Repeat("0", 16).ToArray();
            // For (14, 2) and (15, 1) this gives fourteen "0" then "2" and "1"; a repeated
            // aciertos keeps its last count.
            foreach (var (aciertos, columnas) in cuantas) esperados[aciertos] = columnas.ToString();
            return esperados;
        }

        protected static void PulsarEn(Grid grid, string classId)
        {
            // Takes the first button with that ClassId and, unlike Pulsar, leaves the
            // synchronization context as it is.
            grid.Children.OfType<Button>().First(b => b.ClassId == classId).SendClicked();
        }
    }
}
