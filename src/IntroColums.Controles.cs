/*
 * Loads the page's XAML and copies four named controls, a grid, an image and two labels, into
 * fields.
 */
namespace Peldenix
{
    public partial class IntroColums
    {
        private global::Xamarin.Forms.Grid GridIntroColumns;
        private global::Xamarin.Forms.Image imgBanProMult;
        private global::Xamarin.Forms.Label lblBannerP;
        private global::Xamarin.Forms.Label lblInfoDebug;

        private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Peldenix.IntroColums));
            GridIntroColumns = this.FindByName<global::Xamarin.Forms.Grid>("GridIntroColumns");
            imgBanProMult = this.FindByName<global::Xamarin.Forms.Image>("imgBanProMult");
            lblBannerP = this.FindByName<global::Xamarin.Forms.Label>("lblBannerP");
            lblInfoDebug = this.FindByName<global::Xamarin.Forms.Label>("lblInfoDebug");
        }
    }
}
