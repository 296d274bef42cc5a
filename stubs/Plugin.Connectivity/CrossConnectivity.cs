// Stand-in for Xam.Plugin.Connectivity (not served here): only CrossConnectivity.Current.IsConnected,
// which the app asks before each download. It answers from this machine's network interfaces.
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new Conectividad();

        class Conectividad : IConnectivity
        {
            // Conectado si alguna interfaz está activa; el lazo local cuenta, pues los feeds de prueba están en 127.0.0.1.
            public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces()
                .Any(n => n.OperationalStatus == OperationalStatus.Up
                    || (n.NetworkInterfaceType == NetworkInterfaceType.Loopback && n.OperationalStatus != OperationalStatus.Down));
        }
    }
}
