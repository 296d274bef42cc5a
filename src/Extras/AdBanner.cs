using Xamarin.Forms;

namespace Peldenix
{
    /// <summary>
    /// Two views with identical Sizes enums, each holding only the chosen banner size.
    /// </summary>
    public class AdBanner : View
    {
        public enum Sizes
        {
            Standardbanner,
            LargeBanner,
            MediumRectangle,
            FullBanner,
            Leaderboard,
            SmartBannerPortrait
        }

        /// <summary>
        /// Plain property that holds the chosen size; nothing in this class reads it.
        /// </summary>
        public Sizes Size { get; set; }
    }

    public class AdBanner2 : View
    {
        public enum Sizes
        {
            Standardbanner,
            LargeBanner,
            MediumRectangle,
            FullBanner,
            Leaderboard,
            SmartBannerPortrait
        }

        public Sizes Size { get; set; }
    }
}
