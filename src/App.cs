/*
 * Sets the static DataAccess_Settings first, then the main page; each new App replaces both.
 */
using Xamarin.Forms;

namespace Peldenix
{
    public class App : Application
    {
        public static DataAccess_Settings DAUtil_Settings;

        public App()
        {
            DAUtil_Settings = new DataAccess_Settings();
            MainPage = new MainPage();
        }
    }
}
