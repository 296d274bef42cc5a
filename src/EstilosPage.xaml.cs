using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Peldenix
{
    // Página que sólo guarda, en sus Resources, los estilos de las etiquetas que usan las demás páginas.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EstilosPage : ContentPage
    {
        public EstilosPage()
        {
            // Without this call, Resources stays empty and none of the label styles exist.
            InitializeComponent();
        }

        private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Peldenix.EstilosPage));
        }
    }
}
