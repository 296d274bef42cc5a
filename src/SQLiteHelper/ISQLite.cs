/*
 * Abstracts how a SQLiteConnection is obtained behind a single GetConnection method.
 */
using SQLite;

namespace Peldenix
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
