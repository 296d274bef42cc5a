/*
 * Declares a single-method contract whose implementers display an interstitial advertisement.
 */
namespace Peldenix
{
   public interface IAdInterstitial
    {
        void ShowAd();
    }
}
