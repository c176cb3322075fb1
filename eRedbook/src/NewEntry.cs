/*
 * Presents a one-field editing page with Cancel and Save buttons in a custom navigation bar. Save
 * parses and validates the typed number and checks it against the English or metric limits chosen
 * by unitScale. It then writes the rounded value into the caller's fieldValues at index, refreshes
 * the caller's unitLabel and pops the page. Cancel pops without changing anything.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace eRedbook
{
    public class NewEntry : ContentPage
    {
        Button navBarLeftButton;
        Button navBarRightButton;
        Label pageTitle;
        Entry newEntry;

        public NewEntry(string title, string unit, string unitScale, Label unitLabel, List<double> fieldValues, int index, boundaryLimitObjectTemplate boundaryLimits)
        {
			navBarLeftButton = new navigationBarLeftButton { Text = "Cancel" };
			navBarRightButton = new navigationBarRightButton { Text = "Save" };
			pageTitle = new Label();

			BackgroundColor = Color.White;
			pageTitle.Text = title;
			NavigationPage.SetHasNavigationBar(this, false);
			AbsoluteLayout navigationBar = CustomNavigationBar.CreateNavigationBar(navBarLeftButton, navBarRightButton, pageTitle);
			SizeChanged += (sender, e) => CustomNavigationBar.ChangeNavBarHeight(this, navigationBar, pageTitle);
			
			navBarLeftButton.Clicked += (sender, e) => Navigation.PopAsync();
			navBarRightButton.Clicked += (sender, e) => SaveNewValue(title, unitLabel, unit, unitScale, fieldValues, index, boundaryLimits);

            // On iOS, the Number_of_strings field gets a numeric keyboard and every other field a
            // decimal entry; other platforms use the telephone keyboard for every field.
            if (Device.OS == TargetPlatform.iOS)
            {
                if (title == AppResources.Number_of_strings)
                    newEntry = new CustomEntry() { Keyboard = Keyboard.Numeric, HorizontalOptions = LayoutOptions.FillAndExpand };
                else
                    newEntry = new CustomDecimalEntry { HorizontalOptions = LayoutOptions.FillAndExpand };
            }
            else
                newEntry = new CustomEntry() { Keyboard = Keyboard.Telephone, HorizontalOptions = LayoutOptions.FillAndExpand };
            var layout = new StackLayout
			{
                Padding = Constants.contentPagePadding,
				Children = {
					newEntry
				}
			};

            var pages = new StackLayout
            {
                Children = {
					navigationBar,
					layout
				}
            };
            Content = pages;
        }

        /// <summary>
        /// Focuses the entry each time the page appears, so the keyboard opens at once.
        /// </summary>
        protected override void OnAppearing()
        {
            newEntry.Focus();
        }

        private void SaveNewValue(string fieldName, Label unitLabel, string unit, string unitScale, List<double> fieldValues, int index, boundaryLimitObjectTemplate boundaryLimits)
		{
			// Empty or null text does nothing: no alert is shown and the page stays open.
			if (newEntry.Text != "" && newEntry.Text != null)
			{
				try
				{
					double.Parse(newEntry.Text);
				}
				catch
				{
					DisplayAlert("", AppResources.Please_provide_valid_number, "OK");
					return;
				}

				//to check if given float number contains more than 1 "."
				if (newEntry.Text.Split('.').Length > 2)
				{
					DisplayAlert("", AppResources.Please_provide_valid_number, "OK");
					return;
				}

				// Number of strings must be whole, so any '.' is rejected, including a trailing
				// one as in "2.".
				if (fieldName == AppResources.Number_of_strings)
				{
					//to check if given float number contains more than 0 "."
					if (newEntry.Text.Split('.').Length > 1)
					{
						DisplayAlert("", AppResources.Whole_Number, "OK");
						return;
					}
				}

				// TrimEnd drops a trailing dot, so "5." becomes 5. The stored value is rounded to
				// 3 places (1.23456 becomes 1.235), while the limit check uses the unrounded
				// number.
				double newValue = Math.Round(System.Convert.ToDouble(newEntry.Text.TrimEnd('.')), 3);
				string message = CheckBoundaryLimits(System.Convert.ToDouble(newEntry.Text.TrimEnd('.')), boundaryLimits, unitScale);

				if (message == "")
				{
					// Writes into the list the caller passed in, so the caller sees the new value
					// after the pop.
					fieldValues[index] = newValue;
					unitLabel.Text = Common.CreateUnitLabelForNewEntryFields(System.Convert.ToString(newValue), unit);
					Navigation.PopAsync();
				} 
				else
				{
					DisplayAlert("", message, "OK");
				}
			}
		}

		/// <summary>
		/// Returns "" when the value lies within the inclusive limits. A unitScale equal to
		/// Constants.englishUnit picks the English pair; any other value picks the metric pair.
		/// </summary>
		private string CheckBoundaryLimits(double value, boundaryLimitObjectTemplate boundaryLimits, string unitScale)
		{
			string message = "";
			
			if (unitScale == Constants.englishUnit)
			{
				if (value < boundaryLimits.minValueEnglish || value > boundaryLimits.maxValueEnglish)
				{
					// Builds the range text from the min and max, then replaces the %1$s
					// placeholder with the field name.
					message = AppResources.Range + " " + boundaryLimits.minValueEnglish + " " + AppResources.and + " " + boundaryLimits.maxValueEnglish + ".";
					message = message.Replace("%1$s", boundaryLimits.fieldName);
				}
			} 
			else
			{
				if (value < boundaryLimits.minValueMetric || value > boundaryLimits.maxValueMetric)
				{
					message = AppResources.Range + " " + boundaryLimits.minValueMetric + " " + AppResources.and + " " + boundaryLimits.maxValueMetric + ".";
					message = message.Replace("%1$s",boundaryLimits.fieldName);
				}
				
			}
			return message;
		}
    }
}
