// Stand-in for the servers that the app downloads from (columns, results, LAE and Betfair percentages, the two
// result pages), which no run here can reach: a small static file server bound to 127.0.0.1 over the data files
// in stubs/feeds (one made-up jornada, 9 of 2018/2019, and the finished jornada 10). 404 for what it does not hold.
//   dotnet run --project stubs/ServidorFeeds [puerto]     (8765 si no se da)
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Peldenix.Stubs
{
    public sealed class ServidorFeeds : IDisposable
    {
        readonly HttpListener escucha = new HttpListener();
        readonly string raiz;

        public ServidorFeeds(int puerto, string carpeta = null)
        {
            raiz = Path.GetFullPath(carpeta ?? Path.Combine(AppContext.BaseDirectory, "feeds")) + Path.DirectorySeparatorChar;
            escucha.Prefixes.Add("http://127.0.0.1:" + puerto + "/");
            escucha.Start();
            Task.Run(Atender);
        }

        static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8765;
            using (new ServidorFeeds(puerto))
            {
                Console.WriteLine("Sirviendo stubs/feeds en http://127.0.0.1:" + puerto + "/ (Ctrl+C para parar)");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        async Task Atender()
        {
            while (escucha.IsListening)
            {
                HttpListenerContext contexto;
                try
                {
                    contexto = await escucha.GetContextAsync();
                }
                catch (Exception) when (!escucha.IsListening)
                {
                    return;
                }

                string ruta = Path.GetFullPath(Path.Combine(raiz, Uri.UnescapeDataString(contexto.Request.Url.AbsolutePath).TrimStart('/')));
                byte[] cuerpo;
                if (ruta.StartsWith(raiz) && File.Exists(ruta))
                {
                    cuerpo = File.ReadAllBytes(ruta);
                    contexto.Response.ContentType = (ruta.EndsWith(".html") ? "text/html" : "text/xml") + "; charset=utf-8";
                }
                else
                {
                    cuerpo = System.Text.Encoding.UTF8.GetBytes("No encontrado");
                    contexto.Response.StatusCode = 404;
                }
                contexto.Response.OutputStream.Write(cuerpo, 0, cuerpo.Length);
                contexto.Response.Close();
            }
        }

        public void Dispose()
        {
            escucha.Close();
        }
    }
}
