/*
 * Builds an options page as a stack of rows under a custom navigation bar: a unit-of-measure
 * picker, tappable rows that push other pages, a switch for showing only API parts, and a
 * read-only build version row. The picker and the switch save their choice to application
 * properties, update shared static state, and then call Home.SetOdPickerValues so the Home pickers
 * follow the new setting. Leaving through the back button pops the page and resets the four OD
 * picker lists in Common to fresh copies of the two page-launch lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace eRedbook
{
    public class ApplicationOptions : ContentPage
    {
        Button navBarLeftButton = new navigationBarLeftButton
        {
            Image = Constants.backButtonIcon
        };

        Label pageTitle = new Label
        {
            Text = AppResources.Options
        };
    
        //Unit of measure
        Label unitOfMeasureLabel = new Label();
        Picker unitPicker = CustomPickerRowTemplate.CreateCustomPicker();
        /// <summary>
        /// The order sets the picker indexes: 0 is the English unit and 1 the metric unit, which
        /// the constructor relies on when it picks the starting index.
        /// </summary>
        List<string> unitPickerItems = new List<string>{Constants.englishUnit, Constants.metricUnit};
        /// <summary>
        /// Arrow images for the rows: index 0 belongs to the picker row and indexes 1 to 4 to the
        /// segue rows, in page order.
        /// </summary>
        Image[] rightArrows = new Image[6];
        Label unitOfMeasurementRightLabel = new Label();



        //Configure Results
        Label configureResultsLabel = new Label(); 

        //Show only API
        bool showOnlyAPIparts;
        Label showOnlyAPILabel = new Label
        {
            Text = AppResources.Show_only_API_Parts
        };
        Switch showOnlyAPISwitch = new Switch();


        //Manage favourites
        Label manageFavouritesLabel = new Label();

        //TandC
        Label termsAndConditionsLabel = new Label();

        //About
        Label aboutLabel = new Label();

        //version
        Label versionLabel = new Label();
        Label versionRightLabel = new Label();

        /// <summary>
        /// The constructor builds each row in turn and then stacks them in a fixed order inside a
        /// scroll view.
        /// </summary>
        public ApplicationOptions ()
		{
	    
            //setup nav bar
            Title = AppResources.Options;
            BackgroundColor = Color.White;
            // The system bar is hidden because a custom bar is built on the next line and placed
            // at the top of the content.
            NavigationPage.SetHasNavigationBar(this, false);
            AbsoluteLayout navigationBar = CustomNavigationBar.CreateNavigationBar(navBarLeftButton, null, pageTitle);
            // Recomputes the custom bar height whenever the page size changes, for example after
            // the device rotates.
            this.SizeChanged += (object sender, EventArgs e) => {
                CustomNavigationBar.ChangeNavBarHeight(this, navigationBar, pageTitle);
            };

            navBarLeftButton.Clicked += (sender, e) =>
            {
                // PopAsync is not awaited, so the list resets below run while the pop is still
                // under way.
                Navigation.PopAsync();
                //reset the picker value
                Common.odPickerValuesEnglish = Common.odPickerValuesEnglishForPageLaunch.ToList();
                Common.odPickerValuesMetric = Common.odPickerValuesMetricForPageLaunch.ToList();
                Common.innerOdPickerValuesEnglish = Common.odPickerValuesEnglishForPageLaunch.ToList();
                Common.innerOdPickerValuesMetric = Common.odPickerValuesMetricForPageLaunch.ToList();
            };

            //setup unit of measure row

            unitOfMeasureLabel = CustomPickerRowTemplate.CreateCustomPickerLabel();
            unitOfMeasureLabel.Text = AppResources.Unit_of_Measure;
            unitPicker = CustomPickerRowTemplate.CreateCustomPicker();
            //remove back button title on ios
            unitPicker.Title = "";
            unitPicker.IsVisible = true;
            // Items are added in the order of unitPickerItems, so index 0 is English and index 1
            // is metric.
            foreach (string s in unitPickerItems)
            {
                unitPicker.Items.Add(s);
            }

            unitOfMeasurementRightLabel = CustomPickerRowTemplate.CreateCustomPickerUnitLabel();


            // Any stored value other than the English constant, including null or an unknown
            // string, selects index 1, the metric unit.
            string UnitProperty = Common.GetUnitOfPreferenceFromApplicationproperties();
            if (UnitProperty == Constants.englishUnit)
            {
                unitPicker.SelectedIndex = 0;
            }
            else
            {
                unitPicker.SelectedIndex = 1;
            }

            //Was necessary for the labels under the picker to reload upon default unit of measure changing
            DisplayNewValueInPicker();

            // The handler is attached only after the starting index is set, so building the page
            // does not save the unit again or refresh the Home pickers.
            unitPicker.SelectedIndexChanged += (object sender, EventArgs args) =>
            {
                // SelectedIndex is -1 when nothing is selected; this check stops that case from
                // reaching the save step.
                if (unitPicker.SelectedIndex != -1)
                {
                    UnitOfMeasureChanged();
                }
            };
           
            unitOfMeasurementRightLabel.IsVisible = true;
            rightArrows[0] = CustomPickerRowTemplate.CreateRightArrow();
            rightArrows[0].Source = Constants.rightArrow;
            rightArrows[0].Opacity = 1;
            // One row joins the left label, the arrow, the right label showing the current unit,
            // and the picker, through the shared row template.
            AbsoluteLayout unitOfMeasureRow = CustomPickerRowTemplate.CreateCustomPickerRowLayout(unitOfMeasureLabel, rightArrows[0], unitOfMeasurementRightLabel, unitPicker);
            unitOfMeasureRow.BackgroundColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor);



            //setup configure results segue row
            configureResultsLabel = LabelWithArrowTemplate.CreateLeftLabel();
            configureResultsLabel.Text = AppResources.Configure_Results;
            StackLayout leftConfigureResultsLabel = LabelWithArrowTemplate.CreateLeftLabelLayout(configureResultsLabel);
            rightArrows[1] = LabelWithArrowTemplate.CreateRightArrow();
            rightArrows[1].Source = Constants.rightArrow;
            AbsoluteLayout configureResultsRow = LabelWithArrowTemplate.CreateLeftLabelWithRightArrow(leftConfigureResultsLabel, rightArrows[1]);
            configureResultsRow.BackgroundColor = Color.White;


            //onClick for the row
            TapGestureRecognizer tgrConfigure = new TapGestureRecognizer();
            // Each tap shows the click effect on the row and then pushes a new ConfigureResults
            // page, so repeated taps push separate instances.
            tgrConfigure.Tapped += (object sender, EventArgs e) =>
            {
                Common.CreateClickEffect(configureResultsRow);
                Navigation.PushAsync(new ConfigureResults());
            };
            configureResultsRow.GestureRecognizers.Add(tgrConfigure);


            //setup the show only API section

            StackLayout showOnlyAPIRow = SwitchCellTemplate.CreateSwitchCellLayout(showOnlyAPILabel, showOnlyAPISwitch, Color.FromHex(Constants.pickerRowGreyBackgroundColor));
            // The starting state comes from the static flag and is set before the Toggled handler
            // is attached, so this first assignment is not saved back.
            showOnlyAPISwitch.IsToggled = Constants.showOnlyAPIFlag;
            showOnlyAPISwitch.Toggled += ShowOnlyAPISwitch_Toggled;
            StackLayout emptyRow0 = SwitchCellTemplate.CreateEmptyRow();



            //Setup manage favourites segue row
            manageFavouritesLabel = LabelWithArrowTemplate.CreateLeftLabel();
            manageFavouritesLabel.Text = AppResources.Manage_Favorites;
            StackLayout leftmanageFavouritesLabel = LabelWithArrowTemplate.CreateLeftLabelLayout(manageFavouritesLabel);
            rightArrows[2] = LabelWithArrowTemplate.CreateRightArrow();
            rightArrows[2].Source = Constants.rightArrow;
            AbsoluteLayout manageFavouritesRow = LabelWithArrowTemplate.CreateLeftLabelWithRightArrow(leftmanageFavouritesLabel, rightArrows[2]);
            manageFavouritesRow.BackgroundColor = Color.White;
            //onClick for the row
            TapGestureRecognizer tgrManageFavourites = new TapGestureRecognizer();
            tgrManageFavourites.Tapped += (object sender, EventArgs e) =>
            {
                Common.CreateClickEffect(manageFavouritesRow);
                // The arguments passed here are used as they stand; the row opens a new
                // ManageFavorites page on every tap.
                Navigation.PushAsync(new ManageFavorites(true, Constants.managerFavoritesTubeType, null));
            };
            manageFavouritesRow.GestureRecognizers.Add(tgrManageFavourites);


            //setup terms and conditions segue row
            StackLayout emptyRow1 = SwitchCellTemplate.CreateEmptyRow();
            termsAndConditionsLabel = LabelWithArrowTemplate.CreateLeftLabel();
            termsAndConditionsLabel.Text = AppResources.Terms_and_Conditions;
            StackLayout lefttermsAndConditionsLabel = LabelWithArrowTemplate.CreateLeftLabelLayout(termsAndConditionsLabel);
            rightArrows[3] = LabelWithArrowTemplate.CreateRightArrow();
            rightArrows[3].Source = Constants.rightArrow;
            AbsoluteLayout termsAndConditionsRow = LabelWithArrowTemplate.CreateLeftLabelWithRightArrow(lefttermsAndConditionsLabel, rightArrows[3]);
            termsAndConditionsRow.BackgroundColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor);

            //onClick for the row
            TapGestureRecognizer tgrTermsAndConditions = new TapGestureRecognizer();
            tgrTermsAndConditions.Tapped += (object sender, EventArgs e) =>
            {
                Common.CreateClickEffect(termsAndConditionsRow);
                Navigation.PushAsync(new TermsAndConditions());
            };
            termsAndConditionsRow.GestureRecognizers.Add(tgrTermsAndConditions);


            //setup about page segue row
            aboutLabel = LabelWithArrowTemplate.CreateLeftLabel();
            aboutLabel.Text = AppResources.About;
            StackLayout leftaboutPage = LabelWithArrowTemplate.CreateLeftLabelLayout(aboutLabel);
            rightArrows[4] = LabelWithArrowTemplate.CreateRightArrow();
            rightArrows[4].Source = Constants.rightArrow;
            AbsoluteLayout aboutRow = LabelWithArrowTemplate.CreateLeftLabelWithRightArrow(leftaboutPage, rightArrows[4]);
            aboutRow.BackgroundColor = Color.White;

            //onClick for the row
            TapGestureRecognizer tgrAbout = new TapGestureRecognizer();
            tgrAbout.Tapped += (object sender, EventArgs e) =>
            {
                Common.CreateClickEffect(aboutRow);
                Navigation.PushAsync(new About());
            };
            aboutRow.GestureRecognizers.Add(tgrAbout);



            //setup about version info 
            versionLabel = LabelWithRightTextTemplate.CreateLeftLabel();
            versionLabel.Text = AppResources.Version;
            StackLayout versionLeft = LabelWithRightTextTemplate.CreateLeftLabelLayout(versionLabel);
            versionRightLabel = LabelWithRightTextTemplate.CreateRightText();
            // The build version is read from the platform through DependencyService each time this
            // page is built.
            versionRightLabel.Text = DependencyService.Get<IAppInformation>().GetBuildVersion();

            AbsoluteLayout versionRow = LabelWithRightTextTemplate.CreateLeftLabelWithRightText(versionLeft, versionRightLabel);
            versionRow.BackgroundColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor);


            //ADD ALL THE ROWE TO PAGE BY STACKING THEM
            ScrollView content = new ScrollView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = Constants.contentBottomPadding,
				Content = new StackLayout
				{
					Spacing = Constants.zeroSpacing,
					Children =
					{
						unitOfMeasureRow,
						configureResultsRow,
						showOnlyAPIRow,
                        emptyRow0,
                        manageFavouritesRow,
						emptyRow1,
						termsAndConditionsRow,
						aboutRow,
						versionRow,
					}
				}
			};

			// The navigation bar sits outside the scroll view, so it stays fixed at the top while
			// the rows scroll beneath it.
			Content = new StackLayout
			{
				Spacing = Constants.zeroSpacing,
				Children =
				{
					navigationBar,
					content
				}
			};
		}

		/// <summary>
		/// Saves the new switch value, then updates the static flag, then refreshes the Home picker
		/// values, so SetOdPickerValues runs only after the flag holds the new value.
		/// </summary>
		void ShowOnlyAPISwitch_Toggled(object sender, ToggledEventArgs e)
		{
			Common.SaveToApplicationProperties(Constants.showOnlyAPIparts, e.Value);
			Constants.showOnlyAPIFlag = e.Value;
            Home.SetOdPickerValues();
		}

		/// <summary>
		/// Stores the selected item text, either the English or the metric constant, under the
		/// general unit key, updates the right label and refreshes the Home pickers. Any exception
		/// is swallowed, so a failure in the save skips the label update and the refresh with no
		/// message.
		/// </summary>
		void UnitOfMeasureChanged()
		{
            try {
                Common.SaveToApplicationProperties(Constants.UnitOfMeasureGeneral, unitPicker.Items[unitPicker.SelectedIndex]);
                DisplayNewValueInPicker();
                Home.SetOdPickerValues();
            } catch{}
		}

		/// <summary>
		/// Copies the selected item text into the right label. If SelectedIndex is -1, indexing
		/// throws and the empty catch leaves the label as it was.
		/// </summary>
		void DisplayNewValueInPicker()
		{
            try {
                unitOfMeasurementRightLabel.Text = unitPicker.Items[unitPicker.SelectedIndex];
            } catch { }
		}

	}
}
