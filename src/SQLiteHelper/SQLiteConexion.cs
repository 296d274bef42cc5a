using System;
using System.IO;
using SQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(Peldenix.SQLiteConexion))]
namespace Peldenix
{
    // La base de datos de los Settings, en la carpeta de datos de aplicación del usuario.
    public class SQLiteConexion : ISQLite
    {
        public SQLiteConnection GetConnection()
        {
            string carpeta = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
            Directory.CreateDirectory(carpeta);
            return new SQLiteConnection(Path.Combine(carpeta, "Peldenix.db3"));
        }
    }
}
