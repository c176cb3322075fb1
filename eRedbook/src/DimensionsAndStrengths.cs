/*
 * Builds a tubular-goods lookup page where the user narrows four linked pickers (OD, Weight, ID,
 * Grade) and then sees a table of dimension and strength results. Choosing an OD asks
 * DimensionsAndStrengthsDAL for the weight, ID and grade options of that OD. Each later choice
 * locks its own row and re-queries the options of the other rows that are still enabled. Once OD,
 * weight and ID are all chosen, CalculateOutput fills and shows the result list. The selected
 * values are kept in shared fields (od, wt, id, grade and their English-unit copies), which
 * InitializeValues refreshes around every DAL query. Tab buttons, unit changes and saved
 * favourites each reload these pickers through the same rows.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;

namespace eRedbook
{
	public class DimensionsAndStrengths : CustomContentPage
	{
		/// <summary>
		/// Holds the four picker rows in display order (0 OD, 1 Weight, 2 ID, 3 Grade). The
		/// constructor's item template fills it, and every handler below addresses rows by these
		/// fixed positions.
		/// </summary>
		private PickerRowItem[] pickerRows = new PickerRowItem[4];
		private int[] allPreviousSelectedIndexes = new int[4];
		/// <summary>
		/// Every options query and result query goes through this one instance.
		/// </summary>
		private DimensionsAndStrengthsDAL dimensionsAndStrengthsDAL = new DimensionsAndStrengthsDAL ();
		/// <summary>
		/// Holds the lists from the latest DAL query. The position of each list depends on which
		/// Get...Options method produced it.
		/// </summary>
		List<List<string>> allPickers = new List<List<string>> ();
		private ListView outputList;
		private List<string> resultSet = new List<string> ();
		private List<CustomPickerRowObject> pickerObject = new List<CustomPickerRowObject> ();
		private StackLayout outputlistHeader;
		private ListView listView;
		/// <summary>
		/// Template result rows from Common.CreateOutPutTableRows. Entries line up by position with
		/// the DAL result set.
		/// </summary>
		private List<OutputObject> outputObject;
		/// <summary>
		/// The subset of outputObject that has a usable value; it is bound to outputList.
		/// </summary>
		private List<OutputObject> outputObjectVisible;
		/// <summary>
		/// Set when a weight, ID or grade index changes and cleared when a picker gains focus. On
		/// iOS it tells the unfocus handler whether there is a new choice to apply.
		/// </summary>
		private bool HasIndexChangedOnPicker;

		public DimensionsAndStrengths (List<string> _odPickerValues)
		{
			pageTitle.Text = AppResources.Dimensions_and_Strengths;
			unitOfMeasureObjects.Add(new UnitOfMeasureObject{ name = AppResources.OD, unit = Common.GetGloballyPreferedUnit ("in")});
			unitOfMeasureObjects.Add(new UnitOfMeasureObject{ name = AppResources.Weight, unit = Common.GetGloballyPreferedUnit ("lbs/ft")});
			unitOfMeasureObjects.Add(new UnitOfMeasureObject{ name = AppResources.ID, unit = Common.GetGloballyPreferedUnit ("in")});

			//Picker Values for OD, Weight, ID and Grade
			odPickerValues = _odPickerValues;

			// Only the OD row starts visible with its arrow shown. The other three stay hidden and
			// empty until an OD is picked.
			pickerObject = new List<CustomPickerRowObject> {
				new CustomPickerRowObject{ leftLabel = AppResources.OD, rightLabel = AppResources.Select, rightArrowOpacity = 1, rowColor = Color.FromHex (Constants.pickerRowGreyBackgroundColor), isPickerVisible = true, pickerList = odPickerValues, pickerSelectedIndex = -1, uoM = unitOfMeasureObjects[0].unit, isUnitVisible = true},
				new CustomPickerRowObject{ leftLabel = AppResources.Weight, rightLabel = AppResources.Select, rightArrowOpacity = 0, rowColor = Color.White, isPickerVisible = false, pickerList = wtPickerValues, pickerSelectedIndex = -1, uoM = unitOfMeasureObjects[1].unit, isUnitVisible = false},
				new CustomPickerRowObject{ leftLabel = AppResources.ID, rightLabel = AppResources.Select, rightArrowOpacity = 0, rowColor = Color.FromHex (Constants.pickerRowGreyBackgroundColor), isPickerVisible = false, pickerList = idPickerValues, pickerSelectedIndex = -1, uoM = unitOfMeasureObjects[2].unit, isUnitVisible = false},
				new CustomPickerRowObject{ leftLabel = AppResources.Grade, rightLabel = AppResources.Select, rightArrowOpacity = 0, rowColor = Color.White, isPickerVisible = false, pickerList = gradePickerValues, pickerSelectedIndex = -1, uoM = "", isUnitVisible = false}
			};

			// indexList counts template calls. Each cell built by the template reads its own row's
			// pickerList and stores its layout at the same position in pickerRows.
			var indexList = -1;
			listView = new NonScrollableListView {
				ItemsSource = pickerObject,
				VerticalOptions = LayoutOptions.Start,
				ItemTemplate = new DataTemplate (() => {
					indexList++;
					var _label = CustomPickerRowTemplate.CreateCustomPickerLabel ();
					_label.SetBinding (Label.TextProperty, "leftLabel");

					var _unitLabel = CustomPickerRowTemplate.CreateCustomPickerUnitLabel ();
					_unitLabel.SetBinding (Label.TextProperty, "rightLabel");
					_unitLabel.SetBinding (Label.IsVisibleProperty, "isUnitVisible");

					var _picker = CustomPickerRowTemplate.CreateCustomPicker ();
					_picker.SetBinding (Picker.IsVisibleProperty, "isPickerVisible");
					_picker.SetBinding (Picker.SelectedIndexProperty, "pickerSelectedIndex");
					var _pickerList = pickerObject [indexList].pickerList;
					foreach (var list in _pickerList) {
						_picker.Items.Add (list);
					}

					// On iOS, dependent rows repopulate when the picker closes (Unfocused), not on
					// each index change. The Focused handler clears the change flag first.
					_picker.Focused += FocusedPickerChanged;
					if (Common.IsiOSTargetPlatform())
						_picker.Unfocused += UnFocusedPickerChanged;
					var _rightArrow = CustomPickerRowTemplate.CreateRightArrow ();
					_rightArrow.SetBinding (Image.OpacityProperty, "rightArrowOpacity");
					pickerRows[indexList] = CustomPickerRowTemplate.CreateCustomPickerRowLayout(_label, _rightArrow, _unitLabel, _picker);
					pickerRows [indexList].SetBinding (BackgroundColorProperty, "rowColor");
					// Each row gets its own change handler. Only the OD row is enabled at start.
					switch (indexList) {
					case 0:					
						pickerRows [0].PickerEventHandler = new EventHandler (ODPickerChanged);
						pickerRows [0].EnablePicker ();
						break;
					case 1:
						pickerRows [1].PickerEventHandler = new EventHandler (WeightPickerChanged);
						break;
					case 2:
						pickerRows [2].PickerEventHandler = new EventHandler (IDPickerChanged);
						break;
					case 3:
						pickerRows [3].PickerEventHandler = new EventHandler (GradePickerChanged);
						break;
					}
					var viewWrapper = new ViewCell {
						View = pickerRows[indexList]
					};
					return viewWrapper;
				})
			};
			listView.SeparatorColor = Color.White;
			listView.RowHeight = Constants.pickerRowHeight;
			listView.ItemAppearing += OnItemAppearing;
			// The list does not scroll, so its height is sized to fit every row. For example, four
			// rows of height 40 give 162.
			listView.HeightRequest = (listView.RowHeight * (pickerObject.Count)) + 2;

			// Starts hidden and collapsed: no opacity, no height, no input, and an empty source.
			// CalculateOutput reveals it once results exist.
			outputList = new ListView {
				SeparatorColor = Color.White,
				InputTransparent = true,
				Opacity = 0,
				HasUnevenRows = true,
				HeightRequest = 0
			};

			outputlistHeader = new HeaderTemplate { header = AppResources.Dimensions_and_Strengths }.CreateHeader ();
			outputlistHeader.IsVisible = true;
			outputlistHeader.Opacity = 0;

			outputList.ItemsSource = new OutputObject[]{ };
			outputList.ItemTemplate = new DataTemplate (typeof(OutputListTemplate));
			// Clears the selection at once so rows never stay highlighted. The null check ignores
			// the second event that the clearing raises.
			listView.ItemSelected += (object sender, SelectedItemChangedEventArgs e) => {
				if (e.SelectedItem == null) return;

				listView.SelectedItem = null;
			};
			Content = new StackLayout {
				Spacing = Constants.zeroSpacing,
				Children = {
					navigationBar,
                    new ScrollView
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Padding = Constants.contentBottomPadding,
                        Content = new StackLayout
                        {
                            Spacing = Constants.zeroSpacing,
                            Children = {
                                customTab,
                                listView,
                                selectionButtons, 
                                outputlistHeader, 
                                outputList
                            }
                        }
                    }


				}
			};

			// Marks the tab button that matches the tube type stored in
			// Constants.dimensionsTubeType.
			HighlightButton (Constants.dimensionsTubeType);
		}

		/// <summary>
		/// Opens the stored tab the first time a picker row appears. It then unsubscribes, so the
		/// tab is not reopened for later rows.
		/// </summary>
		protected void OnItemAppearing(object sender, ItemVisibilityEventArgs e) {
			OpenSpecificTab (Constants.dimensionsTubeType);
			listView.ItemAppearing -= OnItemAppearing;
		}

		/// <summary>
		/// Index -1 comes from clearing or resetting the OD picker, so it is ignored. A real OD
		/// choice hides any old output before the dependent rows are rebuilt.
		/// </summary>
		private void ODPickerChanged(object sender, EventArgs e) {
			if (pickerRows [0].Picker.SelectedIndex != -1)
			{
				HideOutputList ();
				PopulatePicker(0);
			}
		}

		private void WeightPickerChanged(object sender, EventArgs e) {
			if (pickerRows [1].Picker.SelectedIndex != -1)
				PopulatePicker (1);
		}

		private void IDPickerChanged(object sender, EventArgs e) {
			if (pickerRows [2].Picker.SelectedIndex != -1)
				PopulatePicker (2);
		}

		private void GradePickerChanged(object sender, EventArgs e) {
			if (pickerRows [3].Picker.SelectedIndex != -1)
				PopulatePicker (3);
		}

		/// <summary>
		/// Index 0 always rebuilds at once. For indexes 1–3, Android and other platforms re-query
		/// right away, while iOS only refreshes the row label here and leaves the query to
		/// UnFocusedPickerChanged.
		/// </summary>
		private void PopulatePicker(int index)
		{
			if (index == 0)
				PopulateODPicker ();
			else {
				HasIndexChangedOnPicker = true;

				if (!Common.IsiOSTargetPlatform ()) {
					switch (index) {
					case 1:
						PopulateWeightPicker ();
						break;
					case 2:
						PopulateIDPicker ();
						break;					
					case 3:
						PopulateGradePicker ();
						break;
					default:
						break;
					}
				}
				else
					pickerRows [index].UpdatePickerLabel (false);
			}

			CheckNonAPIPart ();
		}

		/// <summary>
		/// Clears the flag on focus, so closing a picker without changing its index does not
		/// trigger a re-query on iOS.
		/// </summary>
		private void FocusedPickerChanged(object sender, FocusEventArgs eventArgs)
		{
			HasIndexChangedOnPicker = false;
		}

		/// <summary>
		/// Detaches the iOS unfocus handlers from every row before leaving the page.
		/// </summary>
		protected override void OnBackPressed (object sender, EventArgs e)
		{
			if (Common.IsiOSTargetPlatform ()) {
				foreach (var pickerRow in pickerRows) {
					pickerRow.Picker.Unfocused -= UnFocusedPickerChanged;
				}
			}
			base.OnBackPressed (sender, e);
		}

		/// <summary>
		/// Runs only on iOS, and only when the index changed during this focus. It finds which row
		/// owns the sender by reference comparison. The OD row (tag 0) and an unmatched picker (tag
		/// -1) fall through, because OD is already handled by ODPickerChanged.
		/// </summary>
		private void UnFocusedPickerChanged(object sender, FocusEventArgs eventArgs)
		{
			if (Common.IsiOSTargetPlatform () && HasIndexChangedOnPicker) {
				var isFocused = eventArgs.IsFocused;
				var selectedPicker = sender as Picker;
				if (!isFocused && selectedPicker != null) {
					int tag = -1;
					for (int i = 0; i < pickerRows.Length; i++) {
						if (selectedPicker.Equals(pickerRows[i].Picker)) {
							tag = i;
							break;
						}
					}

					switch (tag) {
					case 1:
						PopulateWeightPicker ();
						break;
					case 2:
						PopulateIDPicker ();
						break;					
					case 3:
						PopulateGradePicker ();
						break;
					default:
						break;
					}
				}
				else
					pickerRows [1].UpdatePickerLabel (false);
				CheckNonAPIPart ();
			}
		}

		/// <summary>
		/// Handles a new OD choice. The dependent rows are cleared but kept enabled, so all three
		/// can be chosen in any order afterwards.
		/// </summary>
		private void PopulateODPicker ()
		{		
			tookFromFavourites = false;
			ClearAllValuesAndUnits (false);		
			pickerRows [0].UpdatePickerLabel (false);

			InitializeValues ();
			// The query is keyed by the English OD and the current weight and ID unit scales. The
			// result is weight options at 0, ID options at 1, and grade options at 2.
			allPickers = dimensionsAndStrengthsDAL.GetAllPickerOptionsForOD (Constants.tubeType, odInEnglish, unitOfMeasureObjects[1].unitScale, unitOfMeasureObjects[2].unitScale);
			wtPickerValues = allPickers [0];

			idPickerValues = allPickers [1];

			gradePickerValues = allPickers [2];

			pickerRows [1].EnablePicker ();
			pickerRows [1].LoadPickerData (wtPickerValues, false, false);

			pickerRows [2].EnablePicker ();
			pickerRows [2].LoadPickerData (idPickerValues, false, false);

			pickerRows [3].EnablePicker ();
			pickerRows [3].LoadPickerData (gradePickerValues, false, false);

			// When exactly one grade exists, runs the grade narrowing right away so the weight and
			// ID lists are filtered by it.
			if (gradePickerValues.Count == 1) {
				PopulateGradePicker ();
			}
			// Reads the values again, because reloading the rows may have changed what they report
			// as selected.
			InitializeValues ();
			CheckPickerSelectionStatus ();
		}		

		/// <summary>
		/// Locks the weight row on its chosen value and re-queries ID and grade options. Only rows
		/// that are still enabled (not yet chosen) get new lists, so earlier choices keep their
		/// values.
		/// </summary>
		private void PopulateWeightPicker()
		{		
			pickerRows [1].UpdatePickerLabel (false);
			pickerRows [1].DisablePicker (true);
			InitializeValues ();
			// The order of OD, weight, ID and grade arguments differs between the three narrowing
			// calls. Match each call to its own DAL method's parameters when editing.
			allPickers = dimensionsAndStrengthsDAL.GetAllPickerOptionsForWeight (Constants.tubeType, odInEnglish, wtInEnglish, idInEnglish, grade, unitOfMeasureObjects[2].unitScale);
			idPickerValues = allPickers [0];
			gradePickerValues = allPickers [1];
			if (pickerRows [2].Picker.IsEnabled) {				
				pickerRows [2].LoadPickerData (idPickerValues, false, false);					
			}

			if (pickerRows [3].Picker.IsEnabled) {				
				pickerRows [3].LoadPickerData (gradePickerValues, false, false);	
			}
			InitializeValues ();
			CheckPickerSelectionStatus ();
		}

		/// <summary>
		/// Mirrors PopulateWeightPicker for the ID row. The query returns weight options at 0 and
		/// grade options at 1.
		/// </summary>
		private void PopulateIDPicker()
		{		
			pickerRows [2].UpdatePickerLabel (false);
			pickerRows [2].DisablePicker (true);
			InitializeValues ();
			allPickers = dimensionsAndStrengthsDAL.GetAllPickerOptionsForID (Constants.tubeType, odInEnglish, idInEnglish, wtInEnglish, grade, unitOfMeasureObjects[1].unitScale);
			wtPickerValues = allPickers [0];
			gradePickerValues = allPickers [1];

			if (pickerRows [1].Picker.IsEnabled) {				
				pickerRows [1].LoadPickerData (wtPickerValues, false, false);					
			}

			if (pickerRows [3].Picker.IsEnabled) {				
				pickerRows [3].LoadPickerData (gradePickerValues, false, false);	
			}

			InitializeValues ();
			CheckPickerSelectionStatus ();
		}		

		/// <summary>
		/// Mirrors the other narrowing methods for the grade row. The query returns weight options
		/// at 0 and ID options at 1.
		/// </summary>
		private void PopulateGradePicker()
		{
			pickerRows [3].UpdatePickerLabel (false);
			pickerRows [3].DisablePicker (true);
			InitializeValues ();
			allPickers = dimensionsAndStrengthsDAL.GetAllPickerOptionsForGrade (Constants.tubeType, odInEnglish, grade, wtInEnglish, idInEnglish, unitOfMeasureObjects[1].unitScale, unitOfMeasureObjects[2].unitScale);
			wtPickerValues = allPickers [0];
			idPickerValues = allPickers [1];
			if (pickerRows [1].Picker.IsEnabled) {				
				pickerRows [1].LoadPickerData (wtPickerValues, false, false);					
			}

			if (pickerRows [2].Picker.IsEnabled) {				
				pickerRows [2].LoadPickerData (idPickerValues, false, false);	
			}
			
			InitializeValues ();
			CheckPickerSelectionStatus ();
		}		

		/// <summary>
		/// Refreshes the shared selection fields from the rows. The English OD is looked up by
		/// selected index in Common.odPickerValuesEnglish, so that list must line up with the OD
		/// picker items. Weight and ID are converted back to English from their current unit scale.
		/// </summary>
		private void InitializeValues()
		{
			od = "";
			wt = "";
			id = "";
			grade = "";
			odInEnglish = "";
			wtInEnglish = "";
			idInEnglish = "";

			od = pickerRows [0].GetSelectedValue ();
			odInEnglish = Common.odPickerValuesEnglish[pickerRows [0].GetSelectedIndex()];
			wt = pickerRows [1].GetSelectedValue ();
			wtInEnglish = Common.GetEnglishPickerValue ( wt, unitOfMeasureObjects[1].unitScale, "Weight");
			id = pickerRows [2].GetSelectedValue ();
			idInEnglish = Common.GetEnglishPickerValue ( id, unitOfMeasureObjects[2].unitScale, "ID");
			grade = pickerRows [3].GetSelectedValue ();
		}

		/// <summary>
		/// Empties the weight, ID and grade rows and the saved picker values. Passing false
		/// re-enables the rows for a fresh OD choice. Passing true, as Reset does, leaves them
		/// disabled.
		/// </summary>
		private void ClearAllValuesAndUnits(bool disablePicker)
		{		
			Common.ClearSavedPickerValues();
			tookFromFavourites = false;
			pickerRows [1].ClearPickerData (disablePicker, false);
			pickerRows [2].ClearPickerData (disablePicker, false);
			pickerRows [3].ClearPickerData (disablePicker, false);

			if (!disablePicker) {
				pickerRows [1].EnablePicker ();
				pickerRows [2].EnablePicker ();
				pickerRows [3].EnablePicker ();
			}
		}

		/// <summary>
		/// Add-to-favourites needs OD, weight and ID. Output also needs a grade, unless the grade
		/// list is empty. Example: indexes 2, 0, 1 with three grades and none chosen enable the
		/// button but show nothing yet. Any exception is swallowed and leaves the UI unchanged.
		/// </summary>
		private void CheckPickerSelectionStatus ()
		{
			try {
				var odIndex = pickerRows [0].Picker.SelectedIndex;
				var weightIndex = pickerRows [1].Picker.SelectedIndex;
				var idIndex = pickerRows [2].Picker.SelectedIndex;
				var gradeIndex = pickerRows [3].Picker.SelectedIndex;				

				if (odIndex > -1 && weightIndex > -1 && idIndex > -1) {
					ButtonsTemplate.EnableButton (addToFav);

					if (pickerRows [3].Picker.Items.Count == 0 || gradeIndex > -1)
						DisplayOutput (gradeIndex);
				} else {
					ButtonsTemplate.DisableButton (addToFav);
				}
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Converts the three displayed values to English units for the query. An unselected grade
		/// becomes an empty string. The method always returns true.
		/// </summary>
		private bool DisplayOutput(int gradeIndex)
		{		
			var odSelected = pickerRows [0].GetSelectedValue ();
			var wtSelected = pickerRows [1].GetSelectedValue ();
			var idSelected = pickerRows [2].GetSelectedValue ();
			var gradeSelected = gradeIndex != -1 ? pickerRows [3].GetSelectedValue () : "";

			var odValueEnglish = Common.GetEnglishPickerValue (odSelected, unitOfMeasureObjects[0].unitScale, "OD");
			var wtValueEnglish = Common.GetEnglishPickerValue (wtSelected, unitOfMeasureObjects[1].unitScale, "Weight");
			var idValueEnglish = Common.GetEnglishPickerValue (idSelected, unitOfMeasureObjects[2].unitScale, "ID");

			CalculateOutput (odValueEnglish, wtValueEnglish, idValueEnglish, gradeSelected);
			return true;
		}

		/// <summary>
		/// Fills the output rows by matching positions with the DAL result. Values "0", empty or
		/// null are dropped. Visible rows then alternate white and grey. Example: five kept rows
		/// give white at 0, 2 and 4, grey at 1 and 3, and a height of 165.
		/// </summary>
		private void CalculateOutput(string odEnglish, string wtEnglish, string idEnglish, string grade) {
			
			try {
				outputObject = Common.CreateOutPutTableRows ();
				outputObjectVisible = new List<OutputObject> ();

				resultSet = dimensionsAndStrengthsDAL.GetDimensionsAndStrengthsResult (Constants.tubeType, odEnglish, wtEnglish, idEnglish, grade);

				if (resultSet.Count != 0) {
					for (int i = 0; i < resultSet.Count; i++) {
						if (resultSet [i] != "0" && resultSet [i] != "" && resultSet [i] != null) {
							outputObject [i].outputValue = resultSet [i];
							outputObjectVisible.Add (outputObject [i]);
						}
					}
					for (int i = 0; i < outputObjectVisible.Count; i = i + 2)
						outputObjectVisible [i].rowColor = Color.White;

					for (int i = 1; i < outputObjectVisible.Count; i = i + 2)
						outputObjectVisible[i].rowColor = Color.FromHex (Constants.resultRowBackgroundGreyColor);

					// The header appears whenever the result set is non-empty, even if every value
					// was filtered out.
					outputlistHeader.Opacity = 1;

					if (outputObjectVisible.Count != 0) {
						outputList.ItemsSource = outputObjectVisible;
						outputList.Opacity = 1;
						outputList.HeightRequest = (outputObjectVisible.Count * 33);
						ButtonsTemplate.EnableButton (addToFav);
					}
				}
			} catch (Exception) {
			}
		} 

		/// <summary>
		/// Each tube-type tab stores its type, resets every selection, reloads the OD list and
		/// disables add-to-favourites. The four tab handlers differ only in the tube type they
		/// store.
		/// </summary>
		public override void BtnCasing_Clicked (object sender, EventArgs e)
		{				
			try {
				base.BtnCasing_Clicked (sender, e);
				Constants.dimensionsTubeType = Constants.Casing_TubeType;
				ResetSelections_Clicked (null, null);
				pickerRows[0].LoadPickerData (odPickerValues, false, true);
				ButtonsTemplate.DisableButton (addToFav);
				CheckForItemsAvailability (odPickerValues, pickerRows [0].Picker, listView, null);
			} catch {				
			}
		}

		public override void BtnTubing_Clicked (object sender, EventArgs e)
		{
			try {
				base.BtnTubing_Clicked (sender, e);
				Constants.dimensionsTubeType = Constants.Tubing_TubeType;
				ResetSelections_Clicked (null, null);
				pickerRows[0].LoadPickerData (odPickerValues, false, true);
				ButtonsTemplate.DisableButton (addToFav);
				CheckForItemsAvailability (odPickerValues, pickerRows [0].Picker, listView, null);
			} catch {
			}
		}

		public override void BtnDp_Clicked (object sender, EventArgs e)
		{
			try {
				base.BtnDp_Clicked (sender, e);
				Constants.dimensionsTubeType = Constants.DP_TubeType;
				ResetSelections_Clicked (null, null);
				pickerRows[0].LoadPickerData (odPickerValues, false, true);
				ButtonsTemplate.DisableButton (addToFav);
				CheckForItemsAvailability (odPickerValues, pickerRows [0].Picker, listView, null);
			} catch {
			}
		}

		public override void BtnCt_Clicked (object sender, EventArgs e)
		{
			try {
				base.BtnCt_Clicked (sender, e);
				Constants.dimensionsTubeType = Constants.CT_TubeType;
				ResetSelections_Clicked (null, null);
				pickerRows[0].LoadPickerData (odPickerValues, false, true);
				ButtonsTemplate.DisableButton (addToFav);
				CheckForItemsAvailability (odPickerValues, pickerRows [0].Picker, listView, null);
			} catch {
			}
		}
					
		/// <summary>
		/// Also called with null arguments by the tab handlers. It clears the OD row, leaves the
		/// dependent rows disabled, and hides the output.
		/// </summary>
		public override void ResetSelections_Clicked (object sender, EventArgs e)
		{
			try {
				pickerRows [0].ClearSelectedValue();
				ClearAllValuesAndUnits(true);
				HideOutputList ();
				ButtonsTemplate.DisableButton (addToFav);
			} catch {				
			}
		}

		/// <summary>
		/// Setting the height to 0 collapses the list's space, not just its visibility.
		/// </summary>
		private void HideOutputList()
		{
			outputList.Opacity = 0;
			outputList.HeightRequest = 0;
			outputlistHeader.Opacity = 0;
		}

		/// <summary>
		/// Opens the favourites page for the current tube type. Errors during navigation are
		/// swallowed.
		/// </summary>
		public override void GetFavourites_Clicked(object sender, EventArgs e) {
			try {
				Navigation.PushAsync (new ManageFavorites (false, Constants.tubeType, getFavouritesDelegate, tabButtonDelegates));
			} catch {				
			}
		}

		/// <summary>
		/// Reloads the changed row (0 OD, 1 Weight, 2 ID) in its new unit. The index-change event
		/// is unregistered during the reload so the narrowing handlers do not fire, then registered
		/// again.
		/// </summary>
		public override void uOMChanged(int index) {
			try {
				base.uOMChanged (index);
				int selectedIndex = -1;
				string selectedValue = "";
				pickerObject [index].uoM = unitOfMeasureObjects [index].unit;
				switch (index) {
				case 0:
					odPickerValues = Common.GetSavedPickerValues ("OD", unitOfMeasureObjects [0].unitScale);
					pickerRows [0].UnregisterSelectedIndexChangeEvent ();
					pickerRows [0].LoadPickerData (odPickerValues, true, false);

					// A favourite's OD is shown as stored in English, or converted to metric from
					// its numeric OD.
					if (tookFromFavourites)
						od = unitOfMeasureObjects[0].unitScale == Constants.englishUnit ? Convert.ToString(selectedFavorite.odValueEnglish) : Convert.ToString(UnitConversions.ConvertToMetric(dimensionsAndStrengthsDAL.GetDoubleOutDia(selectedFavorite.odValueEnglish), selectedFavorite.odUnit));
					else if(pickerRows [0].GetSelectedIndex () > -1)
					od = pickerRows [0].GetSelectedValue ();
					if (pickerRows [0].UnitLabel.IsVisible) {
						if (tookFromFavourites || pickerRows [0].GetSelectedIndex () > -1)
							pickerRows [0].UpdatePickerLabel (false);
					}
					pickerRows [0].RegisterSelectedIndexChangeEvent ();
					break;
				// For a favourite, only the single converted value is shown. Otherwise the old
				// selection is mapped to its position in the new-unit list and restored after the
				// reload, or set to -1 if nothing was chosen.
				case 1:			
					pickerRows [1].UnregisterSelectedIndexChangeEvent ();
					if (tookFromFavourites) {						
						wt = unitOfMeasureObjects [1].unitScale == Constants.englishUnit ? Convert.ToString (selectedFavorite.weightValueEnglish) : Convert.ToString (UnitConversions.ConvertToMetric (selectedFavorite.weightValueEnglish, selectedFavorite.weightUnit));
						pickerRows [1].LoadPickerData (wt);
					} else {
						if (pickerRows [1].GetSelectedIndex () > -1) {
							selectedValue = pickerRows [1].GetSelectedValue ();
							selectedIndex = Common.GetNewPickerIndex (selectedValue, "Weight");
						}

						wtPickerValues = Common.GetSavedPickerValues ("Weight", unitOfMeasureObjects [1].unitScale);
						pickerRows [1].LoadPickerData (wtPickerValues, false, false);
						pickerRows [1].Picker.SelectedIndex = selectedIndex;

						if (pickerRows [1].Picker.SelectedIndex > -1) {
							wt = pickerRows [1].GetSelectedValue ();
							if (pickerRows [1].UnitLabel.IsVisible)
								pickerRows [1].UpdatePickerLabel (false);
						}
					}					
					pickerRows [1].RegisterSelectedIndexChangeEvent ();
					break;
				case 2:				
					pickerRows [2].UnregisterSelectedIndexChangeEvent ();
					if (tookFromFavourites) {
						id = unitOfMeasureObjects [2].unitScale == Constants.englishUnit ? Convert.ToString (selectedFavorite.idValueEnglish) : Convert.ToString (UnitConversions.ConvertToMetric (selectedFavorite.idValueEnglish, selectedFavorite.idUnit));
						pickerRows [2].LoadPickerData (id);
					} else {
						if (pickerRows [2].GetSelectedIndex () > -1) {
							selectedValue = pickerRows [2].GetSelectedValue ();
							selectedIndex = Common.GetNewPickerIndex (selectedValue, "ID");
						}

						idPickerValues = Common.GetSavedPickerValues ("ID", unitOfMeasureObjects [2].unitScale);

						pickerRows [2].LoadPickerData (idPickerValues, false, false);
						pickerRows [2].Picker.SelectedIndex = selectedIndex;

						if (pickerRows [2].Picker.SelectedIndex > -1) {
							id = pickerRows [2].GetSelectedValue ();
							if (pickerRows [2].UnitLabel.IsVisible)
								pickerRows [2].UpdatePickerLabel (false);
						}
					}
					pickerRows [2].RegisterSelectedIndexChangeEvent ();
					break;
				}

			} catch (Exception) {
			}
		}

		/// <summary>
		/// Applies a saved favourite. The English values feed the result query, and the displayed
		/// values are converted when a row is in metric.
		/// </summary>
		public override void GetFavourites (FavouriteObject favouriteObject)
		{
			try {
				selectedFavorite = favouriteObject;
				tookFromFavourites = true;
				odInEnglish = selectedFavorite.odValueEnglish;
				wtInEnglish = Convert.ToString(selectedFavorite.weightValueEnglish);
				idInEnglish = Convert.ToString(selectedFavorite.idValueEnglish);

				int index = -1;
				if (unitOfMeasureObjects [0].unitScale == Constants.englishUnit) {
					od = selectedFavorite.odValueEnglish;
				}
				else {
					od = Convert.ToString (UnitConversions.ConvertToMetric (dimensionsAndStrengthsDAL.GetDoubleOutDia(selectedFavorite.odValueEnglish), selectedFavorite.odUnit));
				}
				pickerRows [0].UnregisterSelectedIndexChangeEvent ();
				// Looks up the displayed OD among the picker items. If it is not found, the row
				// shows the raw text instead of a selection.
				index = Common.findIndexInMetrix (od, pickerRows [0].Picker.Items);
				pickerRows [0].Picker.SelectedIndex = index;

				if (index > -1)
					pickerRows [0].UpdatePickerLabel (false);
				else
					pickerRows [0].UpdatePickerLabel (od);
				
				pickerRows [0].RegisterSelectedIndexChangeEvent ();

				if (unitOfMeasureObjects [1].unitScale == Constants.englishUnit)
					wt = Convert.ToString (selectedFavorite.weightValueEnglish);
				else
					wt = Convert.ToString (UnitConversions.ConvertToMetric (selectedFavorite.weightValueEnglish, selectedFavorite.weightUnit));
				
				// Weight, ID and grade are shown as single fixed values rather than option lists.
				pickerRows [1].LoadPickerData (wt);

				if (unitOfMeasureObjects [2].unitScale == Constants.englishUnit)
					id = Convert.ToString (selectedFavorite.idValueEnglish);
				else
					id = Convert.ToString (UnitConversions.ConvertToMetric (selectedFavorite.idValueEnglish, selectedFavorite.idUnit));
				
				pickerRows [2].LoadPickerData (id);

				grade = selectedFavorite.gradeValueEnglish;
				pickerRows[3].LoadPickerData (grade);
				for (int i = 1; i < pickerRows.Length; i++)
					pickerRows [i].UnitLabel.TextColor = Color.Black;
				
				// Queries with the stored English values directly, skipping the picker-selection
				// checks.
				CalculateOutput (odInEnglish, wtInEnglish, idInEnglish, grade);
			} catch (Exception) {
			}
		}
	}
}
