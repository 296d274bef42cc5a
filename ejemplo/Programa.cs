// Ejemplo de arranque: hace la parte del anfitrión (la cabecera Android, iOS o GTK, que aquí no se construye).
// Crea App, da a su página principal el tamaño de un teléfono (el primer OnSizeAllocated monta las tablas
// general y E8) y escribe lo que muestra la página. Con "descargar" pulsa además btnDescargar, espera a que
// termine la carga y pulsa el icono de la tabla general, como haría el usuario.
using System;
using System.Diagnostics;
using System.Linq;
using Xamarin.Forms;

namespace Peldenix.Ejemplo
{
    static class Programa
    {
        static void Main(string[] args)
        {
            var app = new App();
            var pagina = (MainPage)app.MainPage;
            pagina.Layout(new Rectangle(0, 0, 360, 640));

            if (args.Contains("descargar"))
            {
                Label logo = pagina.FindByName<Label>("lblLogo");
                string antes = logo.Text;
                pagina.FindByName<Button>("btnDescargar").SendClicked();
                var reloj = Stopwatch.StartNew();
                while (logo.Text == antes && reloj.Elapsed.TotalSeconds < 30) System.Threading.Thread.Sleep(50);
                pagina.FindByName<Button>("btnPorcentajes").SendClicked();
            }

            Console.WriteLine(pagina.FindByName<Label>("lblBannerP").Text);
            Console.WriteLine("Estado: " + pagina.FindByName<Label>("lblLogo").Text);
            Console.WriteLine("Reloj: " + pagina.FindByName<Label>("lblInfoDebug").Text);
            Console.WriteLine("Aciertos:");
            Escribir(pagina.FindByName<Grid>("GridAciertos"));
            foreach (string nombre in new[] { "GridTablaGeneral", "GridTablaE8", "GridTablaHorarios", "GridTablaEstimacion",
                "GridTablaPremios", "GridTablaSemaforo", "GridTablaRentabilidad", "GridTablaMenu" })
            {
                Grid tabla = pagina.FindByName<Grid>(nombre);
                Console.WriteLine(nombre + (tabla.IsVisible ? ":" : ": oculta"));
                if (tabla.IsVisible) Escribir(tabla);
            }
        }

        // Una línea por fila con los textos de las etiquetas visibles, por columnas.
        static void Escribir(Grid grid)
        {
            foreach (var fila in grid.Children.OfType<Label>().Where(l => l.IsVisible).GroupBy(Grid.GetRow).OrderBy(g => g.Key))
            {
                Console.WriteLine("  " + string.Join(" | ", fila.OrderBy(Grid.GetColumn).Select(l => (l.Text ?? "").Replace("\n", ""))));
            }
        }
    }
}
