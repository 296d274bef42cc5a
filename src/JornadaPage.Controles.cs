/*
 * Loads the page's XAML and keeps its named grid in GridJornada.
 */
namespace Peldenix
{
    public partial class JornadaPage
    {
        private global::Xamarin.Forms.Grid GridJornada;

        private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Peldenix.JornadaPage));
            GridJornada = this.FindByName<global::Xamarin.Forms.Grid>("GridJornada");
        }
    }
}
