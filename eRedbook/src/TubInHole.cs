/*
 * Builds an input page and passes its values to Calculations.CalculateAnnulusVolume, with a hole
 * diameter and a pipe OD as inputs. The hole diameter row and three list rows (depth, number of
 * strings, excess) open an entry page on tap, passing the shared fieldValues list and a slot index
 * in it; the OD comes from odPicker. The pipe-type tab handlers clear and reload odPicker and
 * disable the results button, and choosing an OD enables it again. Unit changes convert the stored
 * values in place and rewrite their labels. Get Results reads fieldValues and the picked OD, then
 * shows a validation alert or opens the Results page.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;

namespace eRedbook
{
	public class TubInHole : CustomContentPage
    {
        //new entry
        AbsoluteLayout holeDiaRow;
        Label holeDiaLabel;
        public Label holeDiaUnitLabel;
        Image holeDiarightArrow;
        /// <summary>
        /// Unit that fieldValues[0] is currently held in; uOMChanged converts from this unit before
        /// replacing it with the new one.
        /// </summary>
        public string holediaUnit = "";
        double holeDiaValue;

        //first tab
        //casing, tubing, drill pipe, coil tubing 1st item
        Label odLabel;
        Picker odPicker;
        Label odUnitLabel;
        /// <summary>
        /// Unit appended to the OD shown in odUnitLabel, refreshed from unitOfMeasureObjects[1]
        /// when the OD unit changes.
        /// </summary>
        string odUnit = "";
        AbsoluteLayout odRow;
        /// <summary>
        /// One entry per list row in the order depth, number of strings, excess, filled in by the
        /// list's item template as each cell is created.
        /// </summary>
        Label[] unitLabels; 
        Image[] rightArrows; 

        TubInHoleDAL tubInHoleDAL;
        List<CustomPickerRowObject> rowObjectsList;
        double depthValue = 1;
		double noOfStringsValue = 1;
        double excessValue = 0;
        /// <summary>
        /// Position of the last OD the user picked, or -1 when nothing is picked or the picker has
        /// just been reset.
        /// </summary>
        int odPreviousSelectedIndex = -1;

        /// <summary>
        /// Entered values by slot: 0 hole diameter, 1 depth, 2 number of strings, 3 excess; the
        /// starting values match the initial row labels (0.000, 1, 1, 0%).
        /// </summary>
        List<double> fieldValues = new List<double> { 0, 1, 1, 0 };
        /// <summary>
        /// Result of the most recent calculation, keyed by the names Calculations returns.
        /// </summary>
        Dictionary<string, double> results = new Dictionary<string, double>();

		public TubInHole(List<string> _odPicker)
		{
            /*new entry*/
            holeDiaLabel = new Label();
            holeDiaUnitLabel = new Label();
            holeDiarightArrow = new Image();
            /*1st tab*/
            odLabel = new Label();
            odPicker = CustomPickerRowTemplate.CreateCustomPicker();
            odUnitLabel = new Label();
            unitLabels = new Label[3];
            rightArrows = new Image[3];

			pageTitle.Text = AppResources.Tub_Cas_Pipe_in_Hole;

			// The order of these entries is the index that uOMChanged receives: 0 hole diameter, 1
			// OD, 2 depth.
			unitOfMeasureObjects.Add(new UnitOfMeasureObject { name = AppResources.Hole_Diameter, unit = Common.GetGloballyPreferedUnit("in") });
            unitOfMeasureObjects.Add(new UnitOfMeasureObject { name = AppResources.OD, unit = Common.GetGloballyPreferedUnit("in") });
            unitOfMeasureObjects.Add(new UnitOfMeasureObject { name = AppResources.Depth, unit = Common.GetGloballyPreferedUnit("ft") });

            odPickerValues = _odPicker;
            tubInHoleDAL = new TubInHoleDAL();

            /*first item in the list*/
            holeDiaLabel = CustomPickerRowTemplate.CreateCustomPickerLabel();
			holeDiaLabel.Text = AppResources.Hole_Diameter;
            holeDiaUnitLabel = CustomPickerRowTemplate.CreateCustomPickerUnitLabel();
			holediaUnit = unitOfMeasureObjects[0].unit;
			// Shows three decimals of zero to match the starting value in fieldValues[0].
			holeDiaUnitLabel.Text = "0.000 " + holediaUnit;
            holeDiarightArrow = CustomPickerRowTemplate.CreateRightArrow();
            holeDiaRow = CustomPickerRowTemplate.CreateCustomPickerRowLayout(holeDiaLabel, holeDiarightArrow, holeDiaUnitLabel, null);
            holeDiaRow.BackgroundColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor);
            var holeDiaTap = new TapGestureRecognizer();
            holeDiaTap.Tapped += (sender, e) =>
            {
                // Slot 0 of fieldValues receives the entered hole diameter, within the Hole_Dia
                // bounds.
                openNewEntryPage(holeDiaRow, holeDiaLabel.Text, holediaUnit, unitOfMeasureObjects[0].unitScale, holeDiaUnitLabel, fieldValues, 0, BoundaryLimits.boundaryLimitsDictionary["Hole_Dia"]);
            };
            holeDiaRow.GestureRecognizers.Add(holeDiaTap);

			/*second item in the list - OD of the selected pipe type at orientation tabs*/
			odLabel = CustomPickerRowTemplate.CreateCustomPickerLabel();
            odLabel.Text = AppResources.OD;
			odUnitLabel = CustomPickerRowTemplate.CreateCustomPickerUnitLabel();
			odUnitLabel.Text = AppResources.Select;
			odUnitLabel.IsVisible = true;
			odUnit = unitOfMeasureObjects[1].unit;
            odPicker = CustomPickerRowTemplate.CreateCustomPicker();
            odPicker.IsVisible = true;
            // Detaching and reattaching OdPickerChanged when the selection is restored keeps the
            // page from reacting twice to one choice.
            odPicker.SelectedIndex = 1;
            odPicker.SelectedIndexChanged += OdPickerChanged;
            odPicker.Focused += OdFocusedPickerChanged;

            foreach (string pickerValue in odPickerValues)
                odPicker.Items.Add(pickerValue);
            
            rightArrows[0] = CustomPickerRowTemplate.CreateRightArrow();
            rightArrows[0].Opacity = 1;
            odRow = CustomPickerRowTemplate.CreateCustomPickerRowLayout(odLabel, rightArrows[0], odUnitLabel, odPicker);
            odRow.BackgroundColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor);
            // Starts with no remembered OD, so the focus handler has nothing to restore yet.
            InitOdPreviousSelectedIndex();
            
            rowObjectsList = new List<CustomPickerRowObject>
            {
                new CustomPickerRowObject { leftLabel = AppResources.Depth, rightLabel = "1 " +  unitOfMeasureObjects[2].unit, rightArrowOpacity = 1, rowColor = Color.White, uoM = unitOfMeasureObjects[2].unit, isUnitVisible = true, value = 1},
                new CustomPickerRowObject { leftLabel = AppResources.Number_of_strings, rightLabel = "1", rightArrowOpacity = 1, rowColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor), uoM = "", isUnitVisible = true, value = 1},
                new CustomPickerRowObject { leftLabel = AppResources.Excess, rightLabel = "0%", rightArrowOpacity = 1, rowColor = Color.White, uoM = "%", isUnitVisible = true, value = 0},
            };

            // Counter shared by every template call; with three rows it runs 0, 1, 2 and gives
            // each cell its slot in unitLabels and rightArrows, so it relies on one template call
            // per row, in row order.
            int indexList = -1;
            ListView listView = new NonScrollableListView
            {
                ItemsSource = rowObjectsList,
                VerticalOptions = LayoutOptions.Start,
                ItemTemplate = new DataTemplate(() =>
                {
					indexList++;
                    Label leftLabel = CustomPickerRowTemplate.CreateCustomPickerLabel();
                    leftLabel.SetBinding(Label.TextProperty, "leftLabel");
					unitLabels[indexList] = CustomPickerRowTemplate.CreateCustomPickerUnitLabel();
					unitLabels[indexList].SetBinding(Label.TextProperty, "rightLabel");
					unitLabels[indexList].SetBinding(Label.IsVisibleProperty, "isUnitVisible");
					// At index 0 this replaces the image stored for odRow above; odRow keeps the
					// image it was built with.
					rightArrows[indexList] = CustomPickerRowTemplate.CreateRightArrow();
					rightArrows[indexList].SetBinding(Image.OpacityProperty, "rightArrowOpacity");
                    AbsoluteLayout customRow = CustomPickerRowTemplate.CreateCustomPickerRowLayout(leftLabel, rightArrows[indexList], unitLabels[indexList], null);
                    customRow.SetBinding(AbsoluteLayout.BackgroundColorProperty, "rowColor");
					var tapGestureRecognizer = new TapGestureRecognizer();
                    // Each row's tap opens the entry page for its fieldValues slot: row 0 to slot
                    // 1 (depth), row 1 to slot 2 (strings), row 2 to slot 3 (excess).
                    switch (indexList)
                    {
                        case 0:
    						tapGestureRecognizer = new TapGestureRecognizer();
                            tapGestureRecognizer.Tapped += (sender, e) =>
                            {
                                openNewEntryPage(customRow, leftLabel.Text, rowObjectsList[0].uoM, unitOfMeasureObjects[2].unitScale, unitLabels[0], fieldValues, 1, BoundaryLimits.boundaryLimitsDictionary["Depth"]);
                            };
                            break;
						case 1:
							tapGestureRecognizer = new TapGestureRecognizer();
							tapGestureRecognizer.Tapped += (sender, e) =>
							{
                                // Number of strings has no unit scale, so an empty one is passed;
                                // excess below does the same.
                                openNewEntryPage(customRow, leftLabel.Text, rowObjectsList[1].uoM, "", unitLabels[1], fieldValues, 2, BoundaryLimits.boundaryLimitsDictionary["No_Strings"]);
							};
							break;
						case 2:
							tapGestureRecognizer = new TapGestureRecognizer();
							tapGestureRecognizer.Tapped += (sender, e) =>
							{
                                openNewEntryPage(customRow, leftLabel.Text, rowObjectsList[2].uoM, "", unitLabels[2], fieldValues, 3, BoundaryLimits.boundaryLimitsDictionary["Excess"]);
							};
							break;
					}
					customRow.GestureRecognizers.Add(tapGestureRecognizer); 

					var viewCell = new ViewCell { View = customRow };
					return viewCell;
                })
            };
            listView.SeparatorColor = Color.White;
            listView.RowHeight = Constants.pickerRowHeight;
            // For example, with three rows the list is exactly three row heights plus two units
            // tall, so the non-scrolling list shows every row.
            listView.HeightRequest = (listView.RowHeight * rowObjectsList.Count) + 2;
            //To remove the item highlighting after tap
            listView.ItemSelected += (sender, e) => {
                // Clearing the selection raises ItemSelected again with a null item; this check
                // stops that second event from doing anything.
                if (e.SelectedItem != null)
                    ((ListView)sender).SelectedItem = null;
            };

			getResultsButton = ButtonsTemplate.FullWidthbutton();
			getResultsButton.Text = AppResources.Get_Results;
			// Stays disabled until an OD is picked, because GetResultsButton_Clicked needs
			// odPicker.SelectedIndex to be a valid position.
			ButtonsTemplate.DisableButton(getResultsButton);
            getResultsButton.Clicked += GetResultsButton_Clicked;
            var bottomLayout = ButtonsTemplate.FullWidthbuttonLayout(getResultsButton);

            ScrollView scrollView = new ScrollView();
            scrollView.VerticalOptions = LayoutOptions.FillAndExpand;
			scrollView.Padding = Constants.contentBottomPadding;

            StackLayout firstTabLayout = new StackLayout
            {
                Spacing = Constants.zeroSpacing,
                Children = {
                    holeDiaRow,
                    customTab,
                    odRow,
                    listView,
                    bottomLayout
                }
            };
            scrollView.Content = firstTabLayout;

            StackLayout parentLayout = new StackLayout
            {
                Spacing = Constants.zeroSpacing,
                Children = {
                    navigationBar,
                    scrollView
                }
            };

            Content = parentLayout;

            // Runs last, once odPicker, odRow and getResultsButton exist, and selects the tab
            // named by the shared Constants.holeTubeType that the tab handlers below set.
            OpenSpecificTab(Constants.holeTubeType);

		}

		void OdPickerChanged(object sender, EventArgs e)
		{
            // A reset sets SelectedIndex to -1 and raises this event; that case is skipped so the
            // label keeps showing the Select prompt.
            if (odPicker.SelectedIndex != -1)
            {
                DisplayNewValueInPicker();
            }
		}

		void OdFocusedPickerChanged(object sender, FocusEventArgs eventArgs)
		{
			bool isFocused = eventArgs.IsFocused;
			if (isFocused)
			{
				Picker pickerObj = (Picker)sender;
				// The remembered index must still fall inside the current item list, which can
				// shrink after a reload.
				if (odPreviousSelectedIndex != -1 && odPreviousSelectedIndex < odPicker.Items.Count)
				{
					// To avoid "selectedindexchanged" event fire 
					pickerObj.SelectedIndexChanged -= OdPickerChanged;
					// Going through -1 first makes the last step a real change, so the picker
					// opens on the remembered OD.
					pickerObj.SelectedIndex = -1;
					pickerObj.SelectedIndex = odPreviousSelectedIndex;
					pickerObj.SelectedIndexChanged += OdPickerChanged;
				}
			}
		}

        void DisplayNewValueInPicker()
        {
			try
			{
				// Remembered first, so a later focus can restore this choice.
				odPreviousSelectedIndex = odPicker.SelectedIndex;
				string odPickerText = odPicker.Items[odPicker.SelectedIndex];

				// Spaces are stripped from the unit; for example, item "7" with unit "in" gives "7
				// in", and an empty unit leaves just "7".
				string removedBlankOdUnit = odUnit.Replace(" ", "");
                string odLabelText = "";
				if (removedBlankOdUnit == "")
				{
					odLabelText = odPickerText;
				}
				else
				{
					odLabelText = odPickerText + " " + removedBlankOdUnit;
				}
                odUnitLabel.Text = odLabelText;

				// If any step above throws, the empty catch leaves the button in its previous
				// state.
				ButtonsTemplate.EnableButton(getResultsButton);
			}
			catch { }
        }

        /// <summary>
		/// Clears the all values and units.
		/// </summary>
		void ClearAllValuesAndUnits()
		{
			//Resetting other unit label
            odUnitLabel.Text = AppResources.Select;
		}

        /// <summary>
        /// Converts the value from picker to inlcude it's uom.
        /// </summary>
        /// <param name="pickerObj">Picker object.</param>
        /// <param name="value">Value.</param>
        void CreateUnitLabelText(CustomPickerRowObject pickerObj, string value, int index)
        {
			try
			{
				string removedBlankUoM = pickerObj.uoM.Replace(" ", "");
                string unitLabelText = "";
				if (removedBlankUoM == "")
				{
                    unitLabelText = value;
				}
				else
				{
                    unitLabelText = value + " " + removedBlankUoM;
				}
                unitLabels[index].Text = unitLabelText;
				unitLabels[index].IsVisible = true;

			}
			catch
			{ }
        }

        /// <summary>
		/// Casing button click
		/// </summary>
		public override void BtnCasing_Clicked(object sender, EventArgs e)
		{
			try
            {
				// The base handler runs first, then the shared tube type is updated before the
				// picker is rebuilt.
				base.BtnCasing_Clicked(sender, e);

                Constants.holeTubeType = Constants.Casing_TubeType;

                // Clears the items and sets the index to -1 before loading, so the new list starts
                // with nothing picked and the button disabled.
                ResetPicker(null, null);

                // To load the casing specifications values into casing picker
				Common.LoadPicker(odPicker, odPickerValues);
				// Called only after the items are loaded, so it sees the new contents of odPicker.
				CheckForItemsAvailability(odPickerValues, odPicker, null, odRow);
			}
			catch
			{ }
        }

        /// <summary>
        /// Tubing button click
        /// </summary>
        public override void BtnTubing_Clicked(object sender, EventArgs e)
        {
			try
            {
				base.BtnTubing_Clicked(sender, e);

                Constants.holeTubeType = Constants.Tubing_TubeType;

                // Same reset-then-reload order as the casing handler.
                ResetPicker(null, null);

                // To load the tubing specifications values into tubing picker
				Common.LoadPicker(odPicker, odPickerValues);
				CheckForItemsAvailability(odPickerValues, odPicker, null, odRow);
			}
			catch
			{ }
        }

        /// <summary>
        /// Drill pipe button click
        /// </summary>
        public override void BtnDp_Clicked(object sender, EventArgs e)
        {
			try
            {
				base.BtnDp_Clicked(sender, e);

                Constants.holeTubeType = Constants.DP_TubeType;

                // Same reset-then-reload order as the casing handler.
                ResetPicker(null, null);

                // To load the drill pipe specifications values into dp picker
				Common.LoadPicker(odPicker, odPickerValues);
				CheckForItemsAvailability(odPickerValues, odPicker, null, odRow);
			}
			catch
			{ }
		}

		/// <summary>
		/// Coil tubing button click
		/// </summary>
		public override void BtnCt_Clicked(object sender, EventArgs e)
		{
			try
            {
				base.BtnCt_Clicked(sender, e);

                Constants.holeTubeType = Constants.CT_TubeType;

                // Same reset-then-reload order as the casing handler.
                ResetPicker(null, null);

                // To load the coil tubing specifications values into ct picker
				Common.LoadPicker(odPicker, odPickerValues);
				CheckForItemsAvailability(odPickerValues, odPicker, null, odRow);
			}
			catch
			{ }
		}

		/// <summary>
		/// Gets the results button_ clicked.
		/// </summary>
		void GetResultsButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				/*From the new entry fields page, new values entered for the hole diameter, depth, number of strings and excess fields*/
                double holeDiameter = fieldValues[0];
                
				// The button is disabled whenever SelectedIndex is -1, so a valid OD text is
				// expected here; if indexing fails, the empty catch ends the click with no result.
				string selectedOd = odPicker.Items[odPicker.SelectedIndex];
                double outDiameter;

                // The OD selected in the picker.
				if (unitOfMeasureObjects[1].unitScale == Constants.englishUnit)
					outDiameter = tubInHoleDAL.GetDoubleOutDia(selectedOd);   // in English
				else
					outDiameter = Convert.ToDouble(selectedOd);   // in SI

                // The depth value entered in the new entry page.
                double depth = fieldValues[1];

                double numberOfStrings = fieldValues[2];
                double excess = fieldValues[3];
                
                // Units of the fields as selected in the UOM view
                string diameterUnit = holediaUnit; 
                // This local hides the odUnit field and takes the unit straight from the OD's unit
                // entry.
                string odUnit = unitOfMeasureObjects[1].unit; 
				string depthUnit = unitOfMeasureObjects[2].unit; 
                // numberOfStrings comes before depth in the argument order. Keep this order if
                // the signature changes.
                results = Calculations.CalculateAnnulusVolume(holeDiameter, diameterUnit, outDiameter, odUnit, numberOfStrings, depth, depthUnit, excess);

                // Check whether calculation resulted in negative value. If yes, show error message.
                if (Common.CheckNegativeResults(results))
                {
                    // A negative result is explained from the two diameters and their units, not
                    // from depth, strings or excess.
                    string validationMessage = Common.CheckValidationError(holeDiameter, diameterUnit, outDiameter, odUnit);
                    DisplayAlert("", validationMessage, "OK");
                }
                else {
                    // The Results page gets hole size, OD and depth with their units plus the
                    // calculated dictionary; the weight slot gets an empty unit and a value of 0.
                    Navigation.PushAsync(
                        new Results(AppResources.Hole_Size, diameterUnit, holeDiameter,
                                    AppResources.OD, odUnit, outDiameter,
                                    AppResources.Depth, depthUnit, depth,
                                    results,
                                    AppResources.Weight, "",
                                    0));
                }
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Resets the picker.
		/// </summary>
		void ResetPicker(object sender, EventArgs e)
		{
			try
			{
				odPicker.SelectedIndex = -1;
				odPicker.Items.Clear();
				// Puts the Select prompt back, since the cleared picker no longer has a value to
				// show.
				ClearAllValuesAndUnits();
				// Forgets the old position so the focus handler cannot restore an index from the
				// previous item list.
				InitOdPreviousSelectedIndex();
				ButtonsTemplate.DisableButton(getResultsButton);
			}
			catch { }
		}

		/// <summary>
		/// To init the previous selected index of the picker
		/// </summary>
		void InitOdPreviousSelectedIndex()
		{
			odPreviousSelectedIndex = -1;
		}

        /// <summary>
        /// Ons the change of unit. Whenever the UoM changed, the field's value will be converted to the relevant unit.
        /// </summary>
        /// <param name="index">Index.</param>
        public override void uOMChanged(int index)
        {
            try
            {
                // The base runs first so that unitOfMeasureObjects already holds the new unit when
                // the conversions below read it.
                base.uOMChanged(index);
                // Get entered values from each field
                double newFieldValue = 0.0;
                string newFieldValueString = "";

                bool isEnabled = false;
                bool isVisible = false;
                switch (index)
                {
                    case 0:
                        // Converts from the old unit still held in holediaUnit to the new one;
                        // holediaUnit is replaced only after this, or the conversion would use the
                        // new unit on both sides.
                        newFieldValue = Common.ConvertUnitOnUOMChange(Enums.unitType.Length, fieldValues[0], holediaUnit, unitOfMeasureObjects[0].unit);
                        fieldValues[0] = newFieldValue;
                        holediaUnit = unitOfMeasureObjects[0].unit;
                        holeDiaUnitLabel.Text = Common.CreateUnitLabelForNewEntryFields(newFieldValue, holediaUnit);
						break;
					case 1:
		                // For the OD picker				
		                // Before loadPicker, keep the picker's enabled and visible state
		                isEnabled = odPicker.IsEnabled;
		                isVisible = odPicker.IsVisible;
                        // Loads the OD list saved for the new unit scale, whose text
                        // GetResultsButton_Clicked later parses differently for English and SI.
                        odPickerValues = Common.GetSavedPickerValues("OD", unitOfMeasureObjects[1].unitScale);
						//To avoid "Selectedindexchanged" event fire 
						odPicker.SelectedIndexChanged -= OdPickerChanged;
						// Only the position is kept, so the same position in the newly loaded list
						// is selected afterward, not the same text.
						int previousSelectedIndexinPicker = odPicker.SelectedIndex;
						Common.ClearPicker(odPicker);
						Common.LoadPicker(odPicker, odPickerValues);
						//Set to previous selected index
						odPicker.SelectedIndex = previousSelectedIndexinPicker;	
						odUnit = unitOfMeasureObjects[1].unit;
						// Since the handler is detached, the label is refreshed here by an
						// explicit call, and only when something is selected.
						if (odPicker.SelectedIndex > -1)
                        {
							DisplayNewValueInPicker();
						}
                        odPicker.SelectedIndexChanged += OdPickerChanged;
						//Set to previous value after localise
						odPicker.IsEnabled = isEnabled;
						odPicker.IsVisible = isVisible;
						break;
                    case 2:
                        // For the Depth field in custom picker					
                        newFieldValue = Common.ConvertUnitOnUOMChange(Enums.unitType.Length, fieldValues[1], rowObjectsList[0].uoM, unitOfMeasureObjects[2].unit);
                        fieldValues[1] = newFieldValue;
                        rowObjectsList[0].uoM = unitOfMeasureObjects[2].unit;
                        newFieldValueString = Common.CreateUnitLabelForNewEntryFields(newFieldValue, rowObjectsList[0].uoM);
                        rowObjectsList[0].rightLabel = newFieldValueString;
                        // The label text is set here directly, as well as through the rightLabel
                        // property it is bound to.
                        unitLabels[0].Text = newFieldValueString;
                        break;
                    // Only hole diameter, OD and depth have unit entries; number of strings and
                    // excess keep their values.
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
