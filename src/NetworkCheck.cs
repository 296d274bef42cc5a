/*
 * Returns whether the Connectivity plugin currently reports any network connection.
 */
using Plugin.Connectivity;

namespace Peldenix
{
	public class NetworkCheck
	{
		public static bool IsInternet()
		{
			//check network connection
			if (CrossConnectivity.Current.IsConnected)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
