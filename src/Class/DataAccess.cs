/*
 * Reads and writes Settings rows through an SQLite connection supplied by the platform's ISQLite
 * service.
 */
using System.Collections.Generic;
using SQLite;
using Xamarin.Forms;

namespace Peldenix
{
    public class DataAccess_Settings
    {
        SQLiteConnection dbConn;

        public DataAccess_Settings()
        {
            dbConn = DependencyService.Get<ISQLite>().GetConnection();
            // Runs on every construction, so the Settings table exists before any query.
            dbConn.CreateTable<Settings>();
        }
        public List<Settings> GetAllSettings()
        {
            // Each call returns all stored Settings rows.
            return dbConn.Query<Settings>("Select * From [Settings]");
        }
        public int SaveSettings(Settings Settings)
        {
            return dbConn.Insert(Settings);
        }
        public int DeleteSettings(Settings Settings)
        {
            return dbConn.Delete(Settings);
        }
        public int EditSettings(Settings Settings)
        {
            return dbConn.Update(Settings);
        }
    }
}
