/*
 * Loads the page's XAML, then fetches one grid, one image and two labels by name into fields.
 */
namespace Peldenix
{
    public partial class MultiplePage
    {
        private global::Xamarin.Forms.Grid GridMultiple;
        private global::Xamarin.Forms.Image imgBanProMult;
        private global::Xamarin.Forms.Label lblBannerP;
        private global::Xamarin.Forms.Label lblInfoDebug;

        private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Peldenix.MultiplePage));
            GridMultiple = this.FindByName<global::Xamarin.Forms.Grid>("GridMultiple");
            imgBanProMult = this.FindByName<global::Xamarin.Forms.Image>("imgBanProMult");
            lblBannerP = this.FindByName<global::Xamarin.Forms.Label>("lblBannerP");
            lblInfoDebug = this.FindByName<global::Xamarin.Forms.Label>("lblInfoDebug");
        }
    }
}
