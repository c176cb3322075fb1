using System.IO;
using SQLite;
using Xamarin.Forms;
using eRedbook.Droid;

[assembly: Dependency(typeof(SQLite_Android))]
namespace eRedbook.Droid
{
    public class SQLite_Android : ISQLite
    {
        /// <summary>
        /// The bundled pipe database is copied to the personal folder on first use and opened
        /// there, since favourites and the results configuration are written into it.
        /// </summary>
        public SQLiteConnection GetConnection()
        {
            var storePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            string path = Path.Combine(storePath, "eRedbook.db3");
            if (!File.Exists(path))
            {
                using (var asset = Xamarin.Forms.Forms.Context.Assets.Open("eRedbook.db3"))
                using (var file = File.Create(path))
                {
                    asset.CopyTo(file);
                }
            }
            return new SQLiteConnection(path);
        }
    }
}
