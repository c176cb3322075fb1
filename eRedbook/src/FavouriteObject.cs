/*
 * A SQLite row for one saved favourite. It holds values with their unit strings plus tubeType. The
 * od and grade values are stored as strings, while the weight and id values are doubles.
 */
using System.Xml.Serialization;
using SQLite;
using Xamarin.Forms;


namespace eRedbook
{
    public class FavouriteObject
    {
        /// <summary>
        /// SQLite assigns this key on insert. ManageFavorites deletes a favourite by passing this
        /// id to Common.DeleteFavoriteItem.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string odValueEnglish { get; set; }
        public string odUnit { get; set; }
        public double weightValueEnglish { get; set; }
        public string weightUnit { get; set; }
        public double idValueEnglish { get; set; }
        public string idUnit { get; set; }
        public string gradeValueEnglish { get; set; }
        public string tubeType { get; set; }
    }
}
