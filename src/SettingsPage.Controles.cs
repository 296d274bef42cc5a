/*
 * Loads the page's XAML and keeps its named grid in GridSettings.
 */
namespace Peldenix
{
    public partial class SettingsPage
    {
        private global::Xamarin.Forms.Grid GridSettings;

        private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Peldenix.SettingsPage));
            GridSettings = this.FindByName<global::Xamarin.Forms.Grid>("GridSettings");
        }
    }
}
