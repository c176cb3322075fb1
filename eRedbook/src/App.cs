using Xamarin.Forms;
using System;
namespace eRedbook
{
	/// <summary>
	/// Application root: sets the UI culture, loads preferences and ads, then picks the terms page
	/// or Home as the navigation root depending on whether the terms were accepted.
	/// </summary>
	public class App : Application
	{
		public NavigationPage navPage;
		Page homePage;
		public App()
		{
			AppResources.Culture = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();


			// Preferences are loaded before any page is built, because the Home and terms pages
			// read them.
			PreferencesDAL.InitializeUserPreferences();
			// Downloads the Json file for Ads for the first time
			DependencyService.Get<IWebRequest>().CreateLocalAdsJsonFile();

			Home.CheckforNewAdsJson();
			//if user has accepted the terms and conditions, show Home()
			if (Common.CheckTermsAndConditionsAccept())
			{
				homePage = new Home();
				navPage = new NavigationPage(homePage);
			}
			else
			{
				//if user hasnt accepted TnC, show it again and set the root page to Home, will be only accessed once user accepts the TNC. 
				navPage = new NavigationPage(new TermsAndConditionsAccept());
			}

			// App color scheme definition
			navPage.BarBackgroundColor = Color.FromHex(Constants.headerColor);
			navPage.BarTextColor = Color.White;

			MainPage = navPage;
		}

		protected override void OnStart()
		{
			// Handle when your app starts
		}

		protected override void OnSleep()
		{
			//Save the current time when the application goes to sleep

			Common.sleepTime = DateTime.Now;

		}

		/// <summary>
		/// Ads are fetched again only when the app was in the background for 24 hours or more; a
		/// shorter pause keeps the cached ads.
		/// </summary>
		protected override void OnResume()
		{
			// Download the Ad Json to get the recent Ads when the app comes from background. 

			if ((DateTime.Now - Common.sleepTime).TotalHours >= 24)
			{
				Home.CheckforNewAdsJson();

			}


			// Handle when your app resumes    
		}
	}
}
