/*
 * Stores favourite pipe selections and result-configuration rows in the SQLite database that
 * eRedbookDAL provides. Each method checks the table's column info first, and a count of zero
 * means the table is missing, so it is created on first use. Favourites are filtered by tube type.
 * Configure results are seeded from Common.configureResultsList when their table is first created,
 * and that shared list is then replaced by the table's contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace eRedbook
{
	public class ApplicationOptionsDAL : eRedbookDAL
    {
	    List<SQLiteConnection.ColumnInfo> favouritesTable = new List<SQLiteConnection.ColumnInfo>();
		/// <summary>
		/// Returned by GetFavorites; if the query throws, the list from the previous call (empty at
		/// first) is returned instead.
		/// </summary>
		List<FavouriteObject> favouritesList = new List<FavouriteObject>();

	    List<SQLiteConnection.ColumnInfo> configureResultsTable = new List<SQLiteConnection.ColumnInfo>();

		private static object locker = new object ();

		#region Favorites
		//Get saved favorites
		public List<FavouriteObject> GetFavorites(string tubeType)
		{
			try
			{
			    favouritesTable = database.GetTableInfo("FavouriteObject");
				if(favouritesTable.Count == 0)
				{
					database.CreateTable<FavouriteObject>();
					lock (locker) {
						
					}
				}
				
					// Only rows saved with the requested tube type, such as Casing, are returned.
					var queryResult = database.Table<FavouriteObject>().Where(favorites => favorites.tubeType == tubeType);
				favouritesList = queryResult.ToList();

			}
			catch
			{
				
			}
			return favouritesList;
		}
		//Save favorites
		public void SaveFavorites(FavouriteObject newFavourite)
		{
			try
			{
				favouritesTable = database.GetTableInfo ("FavouriteObject");
				if(favouritesTable.Count == 0)
				{
					database.CreateTable<FavouriteObject>();
				}
				database.Insert(newFavourite);
			}
			catch(Exception)
			{
				
			}
		}

		//Delete favorites
		public int DeleteFavorite(int primaryKey)
		{
			// Returns the number of rows removed, so 0 means no favourite had that primary key.
			return database.Delete<FavouriteObject>(primaryKey);
		}
		#endregion
		#region ConfigureResults
		//Save ConfigureResults

		public void SaveConfigureResults (ConfigureResultsObject configureResultsObject)
		{
			try {
				configureResultsTable = database.GetTableInfo ("ConfigureResultsObject");
				// Update matches the row by primary key and does not create the table, so
				// GetConfigureResults must have run first to create and seed it.
				database.Update (configureResultsObject);
			} catch (Exception) {

			}
		}

		//Get Configure Results
		public List<ConfigureResultsObject> GetConfigureResults ()
		{
			try {
				favouritesTable = database.GetTableInfo ("ConfigureResultsObject");
				if (favouritesTable.Count == 0) {
					database.CreateTable<ConfigureResultsObject> ();
					// The default rows already held in Common become the table's initial contents.
					database. InsertAll (Common.configureResultsList);
				}
					var queryResult = database.Table <ConfigureResultsObject> ().Select (configureResults => configureResults);
					Common.configureResultsList = queryResult.ToList ();
			} catch (Exception) {

			}
			return Common.configureResultsList;
		}

		#endregion
	}
}
