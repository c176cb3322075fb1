/*
 * Loads user preferences at startup: it reads the unit preference, defaults show-only-API-parts to
 * true when unset, copies that into Constants.showOnlyAPIFlag, then loads the configure-results
 * list from the database.
 */
using System;
using SQLite;
using Xamarin.Forms;
namespace eRedbook
{
	public class PreferencesDAL : eRedbookDAL 
	{
		#region Preferences metnods
		public static void InitializeUserPreferences()
		{
			ApplicationOptionsDAL applicationOptionsDAL = new ApplicationOptionsDAL();

			Common.GetUnitOfPreferenceFromApplicationproperties();

			if(!Xamarin.Forms.Application.Current.Properties.ContainsKey(Constants.showOnlyAPIparts))
			{
				Common.SaveToApplicationProperties(Constants.showOnlyAPIparts, true);
			}

			Constants.showOnlyAPIFlag = Convert.ToBoolean(Common.GetFromApplicationProperties(Constants.showOnlyAPIparts));

			Common.configureResultsList = applicationOptionsDAL.GetConfigureResults();
		}
		#endregion
	}
}
