/*
 * Declares a contract whose implementation supplies a SQLiteConnection from the SQLite library.
 */
using SQLite;

namespace eRedbook
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
