/*
 * Base page for the module pages. It builds a custom navigation bar, a four-tab tube-type selector
 * and, for three modules, a row of reset and favourites buttons. Tab clicks set the global
 * Constants.tubeType and reload odPickerValues in the unit scale chosen for OD, and derived pages
 * override the virtual handlers to refresh their own views. Derived pages fill the public picker
 * and value fields, and AddToFav_Clicked reads them to build a favourite. Going back restores
 * Common's OD lists from their page-launch copies.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;

namespace eRedbook
{
	public class CustomContentPage : ContentPage
	{
		#region Global Declaration
		// Navigation Bar Layout
		public Button navBarLeftButton = new navigationBarLeftButton{ Image = Constants.backButtonIcon};
		public  Button navBarRightButton =new navigationBarRightButton{ Text = "UoM"};
		public Label pageTitle = new Label{ Text = "" };
		public AbsoluteLayout navigationBar;

		//Inner-PipesList
		public List<string> odPickerValues = new List<string>();
		public List<string> wtPickerValues = new List<string>();
		public List<string> idPickerValues = new List<string>();
		public List<string> gradePickerValues = new List<string>();

		//Inner-New Entry
		public string od = "";
		public string wt = "";
		public string id = "";
		public string grade = "";
		public string odInEnglish = "";
		public string wtInEnglish = "";
		public string idInEnglish = "";

		//Outer-PipesList
		public List<string> outerCasingODPickerValues = new List<string>();
		public List<string> outerCasingWTPickerValues = new List<string>();
		public List<string> outerCasingIDPickerValues = new List<string>();
		public List<string> outerCasingGradePickerValues = new List<string>();
		/// <summary>
		/// One shared recognizer, so CheckForItemsAvailability can detach it again by reference.
		/// </summary>
		TapGestureRecognizer odRowTouch = new TapGestureRecognizer();

		//Custom Tab
		public FavouriteObject selectedFavorite;
		public bool tookFromFavourites = false;
		public Button btnCasing ;
		public Button btnTubing ;
		public Button btnDp ;
		public Button btnCt ;
		public AbsoluteLayout customTab;

		//Selection Buttons
		public Button getResultsButton;
		public Button resetSelections;
		public Button getFavourites;
		public Button addToFav;
		public AbsoluteLayout selectionButtons;

		//This will be used for tub-in-Casing outer pipe-list page navigation
		public string outerCasingTubeType_tubeInCasing = Constants.Casing_TubeType;

		/// <summary>
		/// Indexes 0 to 3 hold the Casing, Tubing, DP and CT handlers, in that order.
		/// </summary>
		public TabButtonDelegates[] tabButtonDelegates = new TabButtonDelegates[4];
		public GetFavouritesDelegate getFavouritesDelegate;
		/// <summary>
		/// Must contain an entry named AppResources.OD before any tab is clicked, because the tab
		/// handlers read its unitScale from the result of Find.
		/// </summary>
		public List<UnitOfMeasureObject> unitOfMeasureObjects = new List<UnitOfMeasureObject>();//UoM 
		eRedbookDAL eredBookDAL = new eRedbookDAL ();


		#endregion


		public CustomContentPage()
		{
			this.BackgroundColor = Color.White;

			// Passed to the unit-of-measure page so it can call uOMChanged with an index when a
			// unit changes.
			uOMCallBackDelegate uomCallBackDelegate = new uOMCallBackDelegate(uOMChanged);
			getFavouritesDelegate = new GetFavouritesDelegate(GetFavourites);
			tabButtonDelegates[0] = new TabButtonDelegates(BtnCasing_Clicked);
			tabButtonDelegates[1] = new TabButtonDelegates(BtnTubing_Clicked);
			tabButtonDelegates[2] = new TabButtonDelegates(BtnDp_Clicked);
			tabButtonDelegates[3] = new TabButtonDelegates(BtnCt_Clicked);

			//Navigation Bar with left button and Right Button
			NavigationPage.SetHasNavigationBar(this, false);
			navigationBar = CustomNavigationBar.CreateNavigationBar(navBarLeftButton, navBarRightButton, pageTitle);
			// The bar height is recomputed on every resize, including rotation.
			this.SizeChanged += (sender, e) =>
			{
				//Adjust navigation bar height
				CustomNavigationBar.ChangeNavBarHeight(this, navigationBar, pageTitle);
			};
			navBarLeftButton.Clicked += OnBackPressed;
			navBarRightButton.Clicked +=  (sender, e) => Navigation.PushAsync(new UnitOfMeasure(unitOfMeasureObjects,uomCallBackDelegate));
			odRowTouch.Tapped += (sender, e) => DisplayAlert(AppResources.No_Items, AppResources.No_Parts, AppResources.OK);
			//Custom tab
			btnCasing = TabsTemplate.CreateTabButton();
			btnCasing.Text = AppResources.Casing;
			btnCasing.Clicked += BtnCasing_Clicked;
			btnTubing = TabsTemplate.CreateTabButton();
			btnTubing.Text = AppResources.Tubing;
			btnTubing.Clicked += BtnTubing_Clicked;
			btnDp = TabsTemplate.CreateTabButton();
			btnDp.Text = AppResources.DP;
			btnDp.Clicked += BtnDp_Clicked;
			btnCt = TabsTemplate.CreateTabButton();
			btnCt.Text = AppResources.CT;
			btnCt.Clicked += BtnCt_Clicked;
			customTab = TabsTemplate.CreateCustomTab(btnCasing, btnTubing, btnDp, btnCt);
			// Casing is the tab highlighted when the page opens.
			Common.HighlightButton(btnCasing, btnCasing, btnTubing, btnDp, btnCt);
			// For other modules the selection buttons are never created and those fields stay
			// null.
			if (Constants.selectedModule == Enums.targetPageIds.DimensionsStrengths || Constants.selectedModule == Enums.targetPageIds.TubInCasing || Constants.selectedModule == Enums.targetPageIds.Capacity)
			{
				//selection Buttons
				resetSelections = ButtonsTemplate.CreateButton();
				resetSelections.Text = AppResources.Reset_Selections;
				resetSelections.Clicked += ResetSelections_Clicked;
				getFavourites = ButtonsTemplate.CreateButton();
				getFavourites.Text = AppResources.Get_from_Favorites;
				getFavourites.Clicked += GetFavourites_Clicked;
				addToFav = ButtonsTemplate.CreateButton();
				addToFav.Text = AppResources.Add_to_Favorites;
				addToFav.Clicked += AddToFav_Clicked;
				ButtonsTemplate.DisableButton(addToFav);
				selectionButtons = ButtonsTemplate.ButtonsLayout(resetSelections, getFavourites, addToFav);
			}

		}
		protected virtual void OnBackPressed(object sender, EventArgs e)
		{
			Navigation.PopAsync();

			// ToList makes copies, so later edits to the working lists leave the page-launch lists
			// unchanged.
			Common.odPickerValuesEnglish = Common.odPickerValuesEnglishForPageLaunch.ToList();
			Common.odPickerValuesMetric = Common.odPickerValuesMetricForPageLaunch.ToList();
			Common.innerOdPickerValuesEnglish = Common.odPickerValuesEnglishForPageLaunch.ToList();
			Common.innerOdPickerValuesMetric = Common.odPickerValuesMetricForPageLaunch.ToList();
		}

		public void HighlightButton(string tubeType)
		 {
			// A tube type matching no case leaves the current highlight as it is.
			switch (tubeType)
			{
				case Constants.Casing_TubeType:
					Common.HighlightButton(btnCasing, btnCasing, btnTubing, btnDp, btnCt);
					break;
				case Constants.Tubing_TubeType:
					Common.HighlightButton(btnTubing, btnCasing, btnTubing, btnDp, btnCt);
					break;
				case Constants.DP_TubeType:
					Common.HighlightButton(btnDp, btnCasing, btnTubing, btnDp, btnCt);
					break;
				case Constants.CT_TubeType:
					Common.HighlightButton(btnCt, btnCasing, btnTubing, btnDp, btnCt);
					break;
			}
		}
		public virtual void BtnCasing_Clicked(object sender, EventArgs e)
		{
			Common.HighlightButton (btnCasing, btnCasing, btnTubing, btnDp, btnCt);
			Constants.tubeType = Constants.Casing_TubeType;
			// Casing reuses the lists cached at launch instead of querying the database, choosing
			// English or metric from the OD unit scale.
			if (unitOfMeasureObjects.Find(x => x.name == AppResources.OD).unitScale == Constants.englishUnit) 
			{
				odPickerValues = Common.odPickerValuesEnglishForPageLaunch;
			}

			else 
			{
				odPickerValues = Common.odPickerValuesMetricForPageLaunch;
			}
				
				
			// These assignments make the working lists the same objects as the launch lists, not
			// copies.
			Common.odPickerValuesEnglish = Common.odPickerValuesEnglishForPageLaunch;
			Common.odPickerValuesMetric = Common.odPickerValuesMetricForPageLaunch;

		}

		public virtual void BtnTubing_Clicked(object sender, EventArgs e)
		{
			Common.HighlightButton (btnTubing, btnCasing, btnTubing, btnDp, btnCt);
			Constants.tubeType = Constants.Tubing_TubeType;
			// The DP and CT handlers below follow the same pattern: the OD options are queried for
			// the new tube type in the current OD unit scale.
			odPickerValues = eredBookDAL.GetODpickerOptions(Constants.tubeType, unitOfMeasureObjects.Find(x => x.name == AppResources.OD).unitScale);
		}

		public virtual void BtnDp_Clicked(object sender, EventArgs e)
		{
			Common.HighlightButton(btnDp, btnCasing, btnTubing, btnDp, btnCt);
			Constants.tubeType = Constants.DP_TubeType;
			odPickerValues = eredBookDAL.GetODpickerOptions(Constants.tubeType, unitOfMeasureObjects.Find(x => x.name == AppResources.OD).unitScale);
		}

		public virtual void BtnCt_Clicked(object sender, EventArgs e)
		{
			Common.HighlightButton(btnCt, btnCasing, btnTubing, btnDp, btnCt);
			Constants.tubeType = Constants.CT_TubeType;
			odPickerValues = eredBookDAL.GetODpickerOptions(Constants.tubeType, unitOfMeasureObjects.Find(x => x.name == AppResources.OD).unitScale);
		}

		public virtual void ResetSelections_Clicked(object sender, EventArgs e)
		{

		}

		public virtual void GetFavourites_Clicked(object sender, EventArgs e)
		{

		}

		public virtual void AddToFav_Clicked(object sender, EventArgs e)
		{

			try
			{
				string favNotificationString = "";
				string favTubeType = "";
				// In the tube-in-casing module the outer casing is saved, so the favourite is
				// filed as Casing whatever tab is active.
				if (Constants.selectedModule == Enums.targetPageIds.TubInCasing)
				{
					favTubeType = Constants.Casing_TubeType;
					// With no grade chosen, the first grade option is used, so a favourite still
					// gets a grade when the user never touches the picker.
					if (grade == "" && outerCasingGradePickerValues.Count > 0)
					{
						grade = outerCasingGradePickerValues[0];
					}

				}
				else
				{
					favTubeType = Constants.tubeType;
					if (grade == "" && gradePickerValues.Count > 0)
					{
						grade = gradePickerValues[0];
					}
				}

				double wtValue;
				// Empty or non-numeric text falls back to 0; for example, a wtInEnglish of "abc"
				// throws FormatException and is stored as 0.
				try
				{
					wtValue = Convert.ToDouble (wtInEnglish);
				} 
				catch
				{
					wtValue = 0;
				}
				double idValue;
				try
				{
					idValue = Convert.ToDouble (idInEnglish);
				} 
				catch
				{
					idValue = 0;
				}

				// Values are saved in English units, so the unit labels are fixed as in and
				// lbs/ft.
				var favObject = new FavouriteObject
				{
					odValueEnglish = odInEnglish,
					odUnit = "in",
					weightValueEnglish = wtValue,
					weightUnit = "lbs/ft",
					idValueEnglish = idValue,
					idUnit = "in",
					gradeValueEnglish = grade,
					tubeType = favTubeType
				};

				// A false result means an equal favourite already exists for this tube type, and
				// the user sees an already-added alert instead.
				if (Common.AddFavoriteItem(favObject, favTubeType))
				{
					favNotificationString = Common.CreateFavoriteDisplayString(favObject) + " " + Common.GetLocalizedTubeTypeName(favTubeType) + " " + AppResources.Add_to_Fav;

					DisplayAlert (AppResources.Fav_Added, favNotificationString, AppResources.OK);
				}
				else
				{
					favNotificationString = AppResources.Item_already_added;

					DisplayAlert (AppResources.Fav_Already_Added, favNotificationString, AppResources.OK);
				}
			}
			catch(Exception)
			{

			}
		}

		public void openNewEntryPage(AbsoluteLayout row, string leftLabel, string unit, string unitScale, Label unitLabel, List<double> fieldValues, int index, boundaryLimitObjectTemplate boudaryLimits)
		{
			Common.CreateClickEffect(row);
			// For example, leftLabel "OD" with unit "in" gives "OD (in)", while a null or empty
			// unit gives just "OD".
			string fieldName = "";
			if (unit == "" || unit == null)
			{
				fieldName = leftLabel;
			}
			else
			{
				fieldName = leftLabel + " (" + unit + ")";
			}
			
			Navigation.PushAsync(new NewEntry (fieldName, unit, unitScale, unitLabel, fieldValues, index, boudaryLimits));

		}

		public virtual void uOMChanged(int index) {

		}

		public void CheckForItemsAvailability(List<string> odpickerValues, Picker picker, ListView listView = null, View odRow = null)
		{
			// Only when show-only-API is on and no OD values exist are the picker hidden and the
			// no-items alerts attached.
			if(odpickerValues.Count == 0 && Constants.showOnlyAPIFlag == true)
			{
				picker.IsVisible = false;
				picker.IsEnabled = false;

				//If the user tries to access the page, show the message, No items are available.
				if(listView != null)
				{
					// Unsubscribing before subscribing keeps exactly one handler, however often
					// this is called.
					listView.ItemSelected -= ShowNoItemsAlert;
					listView.ItemSelected += ShowNoItemsAlert;
				}

				if(odRow != null)
				{
					// Removing before adding likewise keeps the row from collecting duplicate
					// recognizers.
					odRow.GestureRecognizers.Remove(odRowTouch);
					odRow.GestureRecognizers.Add(odRowTouch);	
				}
					
			}
			else
			{
				if(listView != null)
				{
					listView.ItemSelected -= ShowNoItemsAlert;
				}

				if(odRow != null)
				{
					odRow.GestureRecognizers.Remove(odRowTouch);	
				}	
			}
		}
		private void ShowNoItemsAlert(object sender, SelectedItemChangedEventArgs e) {
			// The sender must be a NonScrollableListView whose ItemsSource is a
			// List<CustomPickerRowObject>, or this cast throws.
			List<CustomPickerRowObject> items = (List<CustomPickerRowObject>)(((NonScrollableListView)sender).ItemsSource);
			// The alert appears only when the first row is selected.
			if(e.SelectedItem == items[0])
			{
				DisplayAlert (AppResources.No_Items, AppResources.No_Parts, AppResources.OK);
			}
		}
		public virtual void GetFavourites(FavouriteObject selectedFavorite) {
		}
		public void CheckNonAPIPart()
		{
			//Only Show a message when there is a non API part selected
			if(wtPickerValues.Count == 0 || idPickerValues.Count == 0 || gradePickerValues.Count == 0)
			{
				// Common.isAlertVisible suppresses a second alert while one is already showing.
				if(Common.isAlertVisible == false)
				{
					DependencyService.Get<IAlert>(DependencyFetchTarget.GlobalInstance).ShowAlert(AppResources.Selcted_non_API_Part, AppResources.OK);
				}
			}
		}
		protected void OpenSpecificTab(string selectedTab)
		{
			// Null sender and arguments are passed, so any override of the tab handlers runs
			// exactly as on a click; an unknown tab does nothing.
			switch (selectedTab)
			{
				case Constants.Casing_TubeType:
					BtnCasing_Clicked(null, null);
					break;
				case Constants.Tubing_TubeType:
					BtnTubing_Clicked(null, null);
					break;
				case Constants.DP_TubeType:
					BtnDp_Clicked(null, null);
					break;
				case Constants.CT_TubeType:
					BtnCt_Clicked(null, null);
					break;
			}
		}
	}
}
