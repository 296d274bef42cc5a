using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Peldenix.Tests
{
    // Cada prueba empieza con una carpeta de datos de aplicación nueva: la base de datos no viene de otra ejecución.
    public abstract class PruebaApp : IDisposable
    {
        readonly string carpeta = Path.Combine(Path.GetTempPath(), "peldenix-" + Guid.NewGuid().ToString("N"));

        protected PruebaApp()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", carpeta);
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            Directory.Delete(carpeta, true);
        }

        protected static MainPage Arrancar()
        {
            var pagina = (MainPage)new App().MainPage;
            pagina.Layout(new Rectangle(0, 0, 360, 640));
            return pagina;
        }

        protected static void Pulsar(Element pagina, string boton)
        {
            pagina.FindByName<Button>(boton).SendClicked();
        }

        protected static Label Celda(Grid grid, int fila, int columna)
        {
            return grid.Children.OfType<Label>().First(l => Grid.GetRow(l) == fila && Grid.GetColumn(l) == columna);
        }
    }
}
