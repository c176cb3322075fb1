/*
 * Builds a form that computes annulus volume between a chosen outer casing and an inner string
 * inside it. The outer casing is picked through four cascading picker rows (OD, weight, ID,
 * grade). Choosing an OD loads the other three lists from TubInCasingDAL, and each later choice
 * narrows the lists still open through the matching PopulateXPicker method. The inner string has
 * an OD picker whose list depends on the tube-type tab, plus depth and number-of-strings values
 * typed on an entry page. InitializeValues copies the outer selections into inherited fields (od,
 * wt, id, grade and their English forms), which the queries, favourites, unit-change code and
 * GetResultsButton_Clicked all share.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;


namespace eRedbook
{
    /// <summary>
    /// Both sections are built once in the constructor. The tab buttons, favourites, reset and
    /// unit-change callbacks arrive as overrides of CustomContentPage and reuse the rows built
    /// there.
    /// </summary>
    public class TubInCasing : CustomContentPage
    {
        // Properties
        private StackLayout outerCasingHeader;
        /// <summary>
        /// Holds the lists from the latest TubInCasingDAL query. Its entries are read by position,
        /// and their meaning changes per query: OD gives weight, ID, grade; weight gives ID, grade;
        /// ID gives weight, grade; grade gives weight, ID.
        /// </summary>
        private List<List<string>> allOuterCasingPickers = new List<List<string>>();

        /// <summary>
        /// Rows for OD, weight, ID and grade, in that order, filled by the list view's item
        /// template. Index 3 (grade) is the one row EnableGetResultsButton does not require.
        /// </summary>
        private PickerRowItem[] outerCasingRows = new PickerRowItem[4];
        /// <summary>
        /// Bound row models for the four outer rows. Their order must match outerCasingRows,
        /// because the template reads both with the same counter.
        /// </summary>
        private List<CustomPickerRowObject> outerCasingPickerObjects = new List<CustomPickerRowObject>();
        private ListView outerCasinglistView;
  

        private StackLayout innerCasingHeader;

        /// <summary>
        /// The single inner OD picker row. Its selection is the outer diameter passed to the
        /// calculation, and it must hold a valid index before Get Results is enabled.
        /// </summary>
        private PickerRowItem innerCasingRow;
        /// <summary>
        /// Unit labels for the depth and number-of-strings rows. They are kept so uOMChanged can
        /// rewrite the depth label directly.
        /// </summary>
        private Label[] innerCasingunitLabels = new Label[2];
        private Image[] innerCasingrightArrows = new Image[2];
        private List<CustomPickerRowObject> innerCasingrowObjectsList = new List<CustomPickerRowObject>();
        /// <summary>
        /// Typed values for depth (index 0) and number of strings (index 1). Both start at 1.0 to
        /// match the "1" labels on the row models, and openNewEntryPage writes to them.
        /// </summary>
        private List<double> innerCasingfieldValues = new List<double>() { 1.0, 1.0 };

        private TubInCasingDAL tubInCasingDAL = new TubInCasingDAL();

        /// <summary>
        /// The name-to-value map returned by the annulus calculation. It is checked for negative
        /// values before it is handed to the Results page.
        /// </summary>
        private Dictionary<string, double> results = new Dictionary<string, double>();

        /// <summary>
        /// Set when a weight, ID or grade picker changes, and cleared whenever a picker gains
        /// focus. On iOS, UnFocusedPickerChanged only requeries when this is true, so closing a
        /// picker without a change does nothing.
        /// </summary>
        bool HasIndexChangedOnPicker;

        //Constructor
        public TubInCasing(List<string> _odPicker)
        {
            pageTitle.Text = AppResources.Tub_Cas_Pipe_in_Casing;

            // Everything below indexes this list by position: 0 OD, 1 weight, 2 ID, 3 depth, each
            // in the user's preferred unit.
            unitOfMeasureObjects.Add(new UnitOfMeasureObject { name = AppResources.OD, unit = Common.GetGloballyPreferedUnit("in") });
            unitOfMeasureObjects.Add(new UnitOfMeasureObject { name = AppResources.Weight, unit = Common.GetGloballyPreferedUnit("lbs/ft") });
            unitOfMeasureObjects.Add(new UnitOfMeasureObject { name = AppResources.ID, unit = Common.GetGloballyPreferedUnit("in") });
            unitOfMeasureObjects.Add(new UnitOfMeasureObject { name = AppResources.Depth, unit = Common.GetGloballyPreferedUnit("ft") });


            #region vertial Casings

            /// _______Outer casing______
            outerCasingHeader = new HeaderTemplate { header = AppResources.Outer_Casing }.CreateHeader();
            outerCasingHeader.IsVisible = true;
            // The OD list passed in seeds both the outer OD row and, further down, the inner OD
            // row.
            outerCasingODPickerValues = _odPicker;
            // Only the OD row starts with a visible picker and an opaque arrow. The weight, ID and
            // grade rows stay hidden until PopulateODPicker enables them.
            outerCasingPickerObjects = new List<CustomPickerRowObject> {
                new CustomPickerRowObject { leftLabel = AppResources.OD, rightLabel = AppResources.Select, rightArrowOpacity = 1, rowColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor),
                isPickerVisible = true, pickerList = outerCasingODPickerValues, pickerSelectedIndex = -1, uoM = unitOfMeasureObjects[0].unit, isUnitVisible = true
            },
                new CustomPickerRowObject { leftLabel = AppResources.Weight, rightLabel = AppResources.Select, rightArrowOpacity = 0, rowColor = Color.White,
                isPickerVisible = false, pickerList = outerCasingWTPickerValues, pickerSelectedIndex = -1, uoM = unitOfMeasureObjects[1].unit, isUnitVisible = false
            },
                new CustomPickerRowObject { leftLabel = AppResources.ID, rightLabel = AppResources.Select, rightArrowOpacity = 0, rowColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor),
                isPickerVisible = false, pickerList = outerCasingIDPickerValues, pickerSelectedIndex = -1, uoM = unitOfMeasureObjects[2].unit, isUnitVisible = false
            },
                new CustomPickerRowObject { leftLabel = AppResources.Grade, rightLabel = AppResources.Select, rightArrowOpacity = 0, rowColor = Color.White,
                isPickerVisible = false, pickerList = outerCasingGradePickerValues, pickerSelectedIndex = -1, uoM = "", isUnitVisible = false
            }
             };

            // Counter shared with the item template below. Each template call advances it and uses
            // it to index outerCasingPickerObjects and outerCasingRows, so it assumes one call per
            // item, in item order, four in all.
            var outerCasingindexList = -1;

            StackLayout customRowsOuterPicker;

            customRowsOuterPicker = new StackLayout();
            customRowsOuterPicker.Children.Add(CustomPickerRowTemplate.CreateCustomPickerRowLayout(outerCasingPickerObjects[0]));
            customRowsOuterPicker.Children.Add(CustomPickerRowTemplate.CreateCustomPickerRowLayout(outerCasingPickerObjects[0]));

            outerCasinglistView = new NonScrollableListView
            {
                ItemsSource = outerCasingPickerObjects,
                VerticalOptions = LayoutOptions.Start,
                ItemTemplate = new DataTemplate(() =>
                {
                    // The first call moves -1 to 0, so the fourth call fills outerCasingRows[3]. A
                    // fifth call would index past both four-item collections.
                    outerCasingindexList++;

                    Label leftLabel = CustomPickerRowTemplate.CreateCustomPickerLabel(), unitLabel = CustomPickerRowTemplate.CreateCustomPickerUnitLabel();
                    Picker rightPicker = CustomPickerRowTemplate.CreateCustomPicker();
                    leftLabel.SetBinding(Label.TextProperty, "leftLabel");
                    unitLabel.SetBinding(Label.TextProperty, "rightLabel");
                    unitLabel.SetBinding(Label.IsVisibleProperty, "isUnitVisible");

                    rightPicker.SetBinding(Picker.IsVisibleProperty, "isPickerVisible");
                    rightPicker.SetBinding(Picker.SelectedIndexProperty, "pickerSelectedIndex");

                    // Items are copied into the picker when the cell is created. Later list
                    // changes reach the row only through LoadPickerData.
                    List<string> pickerItems = outerCasingPickerObjects[outerCasingindexList].pickerList;
                    foreach (string s in pickerItems)
                    {
                        rightPicker.Items.Add(s);
                    }

                    // Focus resets HasIndexChangedOnPicker on every platform. Only iOS listens for
                    // Unfocused, and there the dependent lists are refreshed once the picker
                    // closes.
                    rightPicker.Focused += FocusedPickerChanged;
                    if (Common.IsiOSTargetPlatform())
                        rightPicker.Unfocused += UnFocusedPickerChanged;

                    Image rightArrowImage = CustomPickerRowTemplate.CreateRightArrow();
                    rightArrowImage.SetBinding(Image.OpacityProperty, "rightArrowOpacity");
                    // Each row is stored so the change handlers can later reach its picker through
                    // outerCasingRows[index].Picker.
                    outerCasingRows[outerCasingindexList] = CustomPickerRowTemplate.CreateCustomPickerRowLayout(leftLabel, rightArrowImage, unitLabel,
                rightPicker);
                    outerCasingRows[outerCasingindexList].SetBinding(AbsoluteLayout.BackgroundColorProperty, "rowColor");
                    // Each row gets its own change handler. Only the OD row is enabled at
                    // creation; PopulateODPicker enables the others.
                    switch (outerCasingindexList)
                    {
                        case 0:
                            outerCasingRows[0].PickerEventHandler = OuterODPickerChanged;
                            outerCasingRows[0].EnablePicker();
                            break;
                        case 1:
                            outerCasingRows[1].PickerEventHandler = OuterWeightPickerChanged;

                            break;
                        case 2:
                            outerCasingRows[2].PickerEventHandler = OuterIDPickerChanged;

                            break;
                        case 3:
                            outerCasingRows[3].PickerEventHandler = OuterGradePickerChanged;

                            break;

                    }



                    ViewCell viewCell = new ViewCell { View = outerCasingRows[outerCasingindexList] };


                    return viewCell;
                })

            };

            outerCasinglistView.SeparatorColor = Color.White;
            outerCasinglistView.RowHeight = Constants.pickerRowHeight;

            // Sizes the non-scrolling list to show every row. For example, a row height of 50 with
            // four rows requests 50 × 4 + 2 = 202.
            outerCasinglistView.HeightRequest = outerCasinglistView.RowHeight * outerCasingPickerObjects.Count + 2;

            // Clearing the selection keeps a tapped row from staying highlighted. The null check
            // skips the second ItemSelected that the clearing raises.
            outerCasinglistView.ItemSelected += (sender, e) => {
                if (e.SelectedItem != null)
                {

                    outerCasinglistView.SelectedItem = null;
                }
            };


            // _______Inner Casing________
            innerCasingHeader = new HeaderTemplate { header = AppResources.Inner_Casing }.CreateHeader();
            innerCasingHeader.IsVisible = true;

            // The inner OD options start as the same list as the outer OD row. A tube-type tab
            // click replaces them.
            odPickerValues = _odPicker;
            Label innerODlbl = CustomPickerRowTemplate.CreateCustomPickerLabel();
            innerODlbl.Text = AppResources.OD;
            Label innerUnitlbl = CustomPickerRowTemplate.CreateCustomPickerUnitLabel();
            innerUnitlbl.Text = AppResources.Select;
            innerUnitlbl.IsVisible = true;
            Picker innerPicker = CustomPickerRowTemplate.CreateCustomPicker();
            innerPicker.IsVisible = true;
            innerPicker.SelectedIndex = 1;


            innerPicker.Focused += FocusedPickerChanged;

            // Fills the inner picker with the OD strings before the row wrapper is built around
            // it.
            Common.LoadPicker(innerPicker, odPickerValues);

            Image rightInnerODArrow = CustomPickerRowTemplate.CreateRightArrow();
            rightInnerODArrow.Opacity = 1.0;
            innerCasingRow = CustomPickerRowTemplate.CreateCustomPickerRowLayout(innerODlbl, rightInnerODArrow, innerUnitlbl, innerPicker);
            // The handler is set and the change event registered before the data load, so user
            // selections on this row reach InnerODPickerChanged.
            innerCasingRow.PickerEventHandler = InnerODPickerChanged;
            innerCasingRow.RegisterSelectedIndexChangeEvent();
            innerCasingRow.LoadPickerData(odPickerValues, false, false);
            innerCasingRow.BindingContext = outerCasingPickerObjects[0];
            innerCasingRow.BackgroundColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor);

            // Row models for depth and number of strings. Their initial labels and value 1.0
            // mirror innerCasingfieldValues.
            innerCasingrowObjectsList = new List<CustomPickerRowObject>
            {
                new CustomPickerRowObject { leftLabel = AppResources.Depth, rightLabel = "1 " + unitOfMeasureObjects[3].unit, rightArrowOpacity = 1, rowColor = Color.White, uoM = unitOfMeasureObjects[3].unit, isUnitVisible = true, value = 1.0},
                new CustomPickerRowObject { leftLabel = AppResources.Number_of_strings, rightLabel = "1", rightArrowOpacity = 1, rowColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor), uoM = "", isUnitVisible = true, value = 1.0}
            };


            // Same counter scheme as the outer list. The two template calls fill slots 0 and 1 of
            // innerCasingunitLabels and innerCasingrightArrows.
            var innreCasingindexList = -1;
            ListView innerCasinglistView;

            innerCasinglistView = new NonScrollableListView
            {
                ItemsSource = innerCasingrowObjectsList,
                VerticalOptions = LayoutOptions.Start,
                ItemTemplate = new DataTemplate(() =>
                {
                    innreCasingindexList++;


                    Label leftLabel = CustomPickerRowTemplate.CreateCustomPickerLabel();
                    leftLabel.SetBinding(Label.TextProperty, "leftLabel");
                    innerCasingunitLabels[innreCasingindexList] = CustomPickerRowTemplate.CreateCustomPickerUnitLabel();
                    innerCasingunitLabels[innreCasingindexList].SetBinding(Label.TextProperty, "rightLabel");
                    innerCasingunitLabels[innreCasingindexList].SetBinding(Label.IsVisibleProperty, "isUnitVisible");


                    innerCasingrightArrows[innreCasingindexList] = CustomPickerRowTemplate.CreateRightArrow();
                    innerCasingrightArrows[innreCasingindexList].SetBinding(Image.OpacityProperty, "rightArrowOpacity");

 
                    // These rows get no picker (null is passed). They are edited through the tap
                    // recognizer attached below.
                    AbsoluteLayout customRow = CustomPickerRowTemplate.CreateCustomPickerRowLayout(leftLabel,innerCasingrightArrows[innreCasingindexList], innerCasingunitLabels[innreCasingindexList], null);
                    customRow.SetBinding(AbsoluteLayout.BackgroundColorProperty, "rowColor");

                    TapGestureRecognizer singleTapGestureRecognizer = new TapGestureRecognizer();

                   

                    // Each case replaces the placeholder recognizer. Depth passes its unit, unit
                    // scale and the "Depth" limits; strings pass no unit and the "No_Strings"
                    // limits. Both write into innerCasingfieldValues at the row's own index.
                    switch (innreCasingindexList)
                    {
                        case 0:
                            singleTapGestureRecognizer = new TapGestureRecognizer();
                            singleTapGestureRecognizer.Tapped += (s, e) => {
                                // The lambda captures this cell's customRow and leftLabel, so the
                                // entry page updates the row that was tapped.
                                openNewEntryPage(customRow, leftLabel.Text, innerCasingrowObjectsList[0].uoM, unitOfMeasureObjects[3].unitScale,  innerCasingunitLabels[0], innerCasingfieldValues, 0, BoundaryLimits.boundaryLimitsDictionary["Depth"]);
                            };

                            break;
                        case 1:
                            singleTapGestureRecognizer = new TapGestureRecognizer();
                            singleTapGestureRecognizer.Tapped += (s, e) => {
                                openNewEntryPage(customRow, leftLabel.Text, innerCasingrowObjectsList[1].uoM,"", innerCasingunitLabels[1], innerCasingfieldValues, 1, BoundaryLimits.boundaryLimitsDictionary["No_Strings"]);
                            };

                            break;

                    }
                    customRow.GestureRecognizers.Add(singleTapGestureRecognizer);

                    ViewCell viewCell = new ViewCell { View = customRow };

                    return viewCell;
                })

            };

            innerCasinglistView.SeparatorColor = Color.White;
            innerCasinglistView.RowHeight = Constants.pickerRowHeight;

            // Same sizing as the outer list. For example, two rows at a height of 50 request 102.
            innerCasinglistView.HeightRequest = innerCasinglistView.RowHeight * innerCasingrowObjectsList.Count + 2;

            innerCasinglistView.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem != null)
                {

                    innerCasinglistView.SelectedItem = null;
                }
            };
            #endregion




            /// _________Button_________
            getResultsButton = ButtonsTemplate.FullWidthbutton();
            getResultsButton.Text = AppResources.Get_Results;
            // Starts disabled. EnableGetResultsButton is the only place on this page that turns it
            // on.
            ButtonsTemplate.DisableButton(getResultsButton);

            getResultsButton.Clicked += GetResultsButton_Clicked; 

            StackLayout buttonLayout = ButtonsTemplate.FullWidthbuttonLayout(getResultsButton);
            buttonLayout.Padding = new Thickness(10, 20, 10, 30);


            // Stacks, from top to bottom: the outer header and rows, the base page's
            // selectionButtons, the inner header, the base page's customTab, the inner OD row, the
            // depth and strings rows, then the button.
            var scrollContent = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = Constants.contentBottomPadding,
                Content = new StackLayout
                {

                    Spacing = Constants.zeroSpacing,
                    Children = {
                outerCasingHeader,
                outerCasinglistView,
                selectionButtons,
                innerCasingHeader,
                customTab,
                innerCasingRow,
                innerCasinglistView,
                buttonLayout
                    }
                }
            };

            Content = new StackLayout
            {

                Spacing = Constants.zeroSpacing,
                Children = {
                    navigationBar,
                    scrollContent
                }
            };

            // Runs after every row and the results button exist, and selects the tab stored in
            // Constants.casingTubeType.
            OpenSpecificTab(Constants.casingTubeType);
        }

        //GO picker changed
        private void OuterODPickerChanged(object sender, EventArgs e)
        {
            // Index -1 means no selection, so clearing the row does not start a new query.
            if (outerCasingRows[0].Picker.SelectedIndex != -1)
                PopulatePicker(0);
        }

        //GW picker changed
        private void OuterWeightPickerChanged(object sender, EventArgs e)
        {
            // Same guard as the OD handler. PopulatePicker runs the weight cascade at once, or on
            // iOS defers it until the picker closes.
            if (outerCasingRows[1].Picker.SelectedIndex != -1)
                PopulatePicker(1);
        }

        //ID picker changed
        private void OuterIDPickerChanged(object sender, EventArgs e)
        {
           // Same guard. PopulatePicker(2) leads to PopulateIDPicker, deferred on iOS.
           if(outerCasingRows[2].Picker.SelectedIndex != -1)
                PopulatePicker(2);
        }

        //Grade picker changed
        private void OuterGradePickerChanged(object sender, EventArgs e)
        {
           // Same guard. PopulatePicker(3) leads to PopulateGradePicker, deferred on iOS.
           if( outerCasingRows[3].Picker.SelectedIndex != -1)
                PopulatePicker(3);
        }

        //IOD picker changed
        void InnerODPickerChanged(object sender, EventArgs e)
        {
            // Only a real selection updates the inner OD label and rechecks whether Get Results
            // can be enabled.
            if(innerCasingRow.GetSelectedIndex() != -1)
            {
                DisplayNewValueInPicker();
                EnableGetResultsButton();
            }
        }


        private void PopulatePicker(int index)
        {
            // An OD change requeries at once, because it resets every dependent row. Weight, ID
            // and grade changes set HasIndexChangedOnPicker instead. On iOS they only refresh the
            // label, and the query runs from UnFocusedPickerChanged when the picker closes.
            if(index == 0)
            {
                PopulateODPicker();
            }
            else
            {
                HasIndexChangedOnPicker = true;
                if(!Common.IsiOSTargetPlatform())
                {
                    switch (index)
                    {
                        case 1:
                            PopulateWeightPicker();
                            break;

                        case 2:
                            PopulateIDPicker();
                            break;

                        case 3:
                            PopulateGradePicker();
                            break;
                        default:
                            break;
                    }
                }else
                {
                    outerCasingRows[index].UpdatePickerLabel(false);
                }
            }

            // Runs after every branch, including the iOS one, so the button state follows the new
            // selection immediately.
            EnableGetResultsButton();
        }

        void FocusedPickerChanged(object sender, FocusEventArgs eventArgs)
        {
            // A fresh focus starts with no pending change. The inner OD picker also uses this
            // handler.
            HasIndexChangedOnPicker = false;
        }
        void UnFocusedPickerChanged(object sender, FocusEventArgs eventArgs)
        {

            // Acts only on iOS, and only if PopulatePicker recorded a change since the picker
            // gained focus.
            if (Common.IsiOSTargetPlatform() && HasIndexChangedOnPicker)
            {

                bool isFocused = eventArgs.IsFocused;
                Picker currentPicker = sender as Picker;
                if (!isFocused && currentPicker != null)
                {
                    int index = -1;

                    // Finds the outer row that owns the picker by reference. For any other picker,
                    // index stays -1 and falls through to the default case.
                    for (int i = 0; i < outerCasingRows.Length; i++)
                    {
                        if (currentPicker.Equals(outerCasingRows[i].Picker))
                        {
                            index = i;
                            break;
                        }
                    }
                    // Case 0 does nothing, because PopulatePicker already handled the OD change
                    // directly.
                    switch (index)
                    {
                        case 0:
                            break;
                        case 1:
                            PopulateWeightPicker();
                            break;

                        case 2:
                            PopulateIDPicker();
                            break;

                        case 3:
                            PopulateGradePicker();
                            break;
                        default:
                            break;
                    }

                }
                else
                {
                    // When the event reports focus or the sender is not a Picker, only the weight
                    // row's label is refreshed.
                    outerCasingRows[1].UpdatePickerLabel(false);
                }

                // Rechecked after every iOS close that followed a change, whichever branch ran.
                EnableGetResultsButton();
            }
        }


        //populate OD picker
        private void PopulateODPicker()
        {
            // A new OD drops any loaded favourite and every dependent choice. Weight, ID and grade
            // are cleared but left enabled for the new lists.
            tookFromFavourites = false;
            ClearAllValuesAndUnits(false);
            outerCasingRows[0].UpdatePickerLabel(false);

            // Runs before the query so odInEnglish holds the new OD. The cleared weight, ID and
            // grade come back empty.
            InitializeValues();
            // Returns three lists in the order weight, ID, grade, with weight and ID formatted for
            // their current unit scales.
            allOuterCasingPickers = tubInCasingDAL.GetAllPickerOptionsForOD(outerCasingTubeType_tubeInCasing, odInEnglish,
                unitOfMeasureObjects[1].unitScale, unitOfMeasureObjects[2].unitScale);

            outerCasingWTPickerValues = allOuterCasingPickers[0];
            outerCasingIDPickerValues = allOuterCasingPickers[1];
            outerCasingGradePickerValues = allOuterCasingPickers[2];

            // Each dependent row is enabled and reloaded here without condition. The narrower
            // PopulateXPicker methods skip disabled rows instead.
            outerCasingRows[1].EnablePicker();
            outerCasingRows[1].LoadPickerData(outerCasingWTPickerValues, false, false);

            outerCasingRows[2].EnablePicker();
            outerCasingRows[2].LoadPickerData(outerCasingIDPickerValues, false, false);

            outerCasingRows[3].EnablePicker();
            outerCasingRows[3].LoadPickerData(outerCasingGradePickerValues, false, false);

            // With a single grade there is nothing to choose. PopulateGradePicker runs directly to
            // lock the grade row and requery the weight and ID lists.
            if (outerCasingGradePickerValues.Count == 1)
                PopulateGradePicker();
            // Refreshed again because the rows were reloaded. The new indexes then decide whether
            // addToFav is enabled.
            InitializeValues();
            CheckPickerSelectionStatus();
        }

        //populate WT picker
        private void PopulateWeightPicker()
        {
            // Shows the chosen weight and locks the row. PopulateIDPicker and PopulateGradePicker
            // then skip reloading it.
            outerCasingRows[1].UpdatePickerLabel(false);
            outerCasingRows[1].DisablePicker(true);

            InitializeValues();
            // Passes the current OD, weight, ID and grade, where ID and grade may be empty.
            // Returns the ID list, formatted for its unit scale, then the grade list.
            allOuterCasingPickers = tubInCasingDAL.GetAllPickerOptionsForWeight(outerCasingTubeType_tubeInCasing, odInEnglish, wtInEnglish,
                idInEnglish, grade, unitOfMeasureObjects[2].unitScale);

            outerCasingIDPickerValues = allOuterCasingPickers[0];
            outerCasingGradePickerValues = allOuterCasingPickers[1];

            // Rows already locked by their own choice keep their list and selection. Only rows
            // still open are narrowed.
            if (outerCasingRows[2].Picker.IsEnabled)
                outerCasingRows[2].LoadPickerData(outerCasingIDPickerValues, false, false);
            if (outerCasingRows[3].Picker.IsEnabled)
                outerCasingRows[3].LoadPickerData(outerCasingGradePickerValues, false, false);

            // A second refresh reads back the selections after the reload, then addToFav is
            // updated.
            InitializeValues();
            CheckPickerSelectionStatus();
        }

        //populate ID picker
        private void PopulateIDPicker()
        {
            // Same pattern as PopulateWeightPicker with the roles swapped: ID is locked, and the
            // weight and grade lists are queried.
            outerCasingRows[2].UpdatePickerLabel(false);
            outerCasingRows[2].DisablePicker(true);

            InitializeValues();

            // Returns the weight list, formatted for its unit scale, then the grade list.
            allOuterCasingPickers = tubInCasingDAL.GetAllPickerOptionsForID(outerCasingTubeType_tubeInCasing, odInEnglish, idInEnglish, wtInEnglish,
               grade, unitOfMeasureObjects[1].unitScale);

            outerCasingWTPickerValues = allOuterCasingPickers[0];
            outerCasingGradePickerValues = allOuterCasingPickers[1];

            // Only rows still enabled are reloaded, so a weight or grade already chosen stays as
            // it is.
            if (outerCasingRows[1].Picker.IsEnabled)
                outerCasingRows[1].LoadPickerData(outerCasingWTPickerValues, false, false);
            if (outerCasingRows[3].Picker.IsEnabled)
                outerCasingRows[3].LoadPickerData(outerCasingGradePickerValues, false, false);

            InitializeValues();
            CheckPickerSelectionStatus();
        }

        //populate grade picker
        private void PopulateGradePicker()
        {
            // Same pattern for grade: lock it, query the weight and ID lists in their unit scales,
            // and reload only the open rows.
            outerCasingRows[3].UpdatePickerLabel(false);
            outerCasingRows[3].DisablePicker(true);

            InitializeValues();

            allOuterCasingPickers = tubInCasingDAL.GetAllPickerOptionsForGrade(outerCasingTubeType_tubeInCasing, odInEnglish,
                grade, wtInEnglish, idInEnglish, unitOfMeasureObjects[1].unitScale, unitOfMeasureObjects[2].unitScale);

            outerCasingWTPickerValues = allOuterCasingPickers[0];
            outerCasingIDPickerValues = allOuterCasingPickers[1];

            if (outerCasingRows[1].Picker.IsEnabled)
                outerCasingRows[1].LoadPickerData(outerCasingWTPickerValues, false, false);
            if (outerCasingRows[2].Picker.IsEnabled)
                outerCasingRows[2].LoadPickerData(outerCasingIDPickerValues, false, false);

            InitializeValues();
            CheckPickerSelectionStatus();
        }
        //initialize/save selL_All variables
        private void InitializeValues()
        {
            // Every field is cleared first, so a failure part-way leaves the later fields empty
            // rather than stale. The empty catch swallows that failure, and the remaining
            // assignments are skipped.
            try
            {
                od = "";
                wt = "";
                id = "";
                grade = "";

                odInEnglish = "";
                wtInEnglish = "";
                idInEnglish = "";

                /*********Outer Casing*********/
                //OD is unrounded and then display value and english value is calculated
                od = Common.GetUnroundValue(outerCasingRows[0].GetSelectedValue(), "OD");
                // odInEnglish is looked up by the picker's index. This requires
                // Common.odPickerValuesEnglish to line up item for item with the loaded OD list.
                odInEnglish = Common.odPickerValuesEnglish[outerCasingRows[0].GetSelectedIndex()];

                wt = Common.GetUnroundValue(outerCasingRows[1].GetSelectedValue(), "Weight");
                // Weight and ID take the unrounded display value and convert it back to English
                // units, using the row's current unit scale, for the DAL queries.
                wtInEnglish = Common.GetEnglishPickerValue(wt, unitOfMeasureObjects[1].unitScale, "Weight");

                id = Common.GetUnroundValue(outerCasingRows[2].GetSelectedValue(), "ID");
                idInEnglish = Common.GetEnglishPickerValue(id, unitOfMeasureObjects[2].unitScale, "ID");

                // Grade has no unit, so the displayed value is used as it is.
                grade = outerCasingRows[3].GetSelectedValue();
            }
            catch { }
        }

        //reset picker values/units after all selections are re-selected
        private void ClearAllValuesAndUnits(bool disablePicker)
        {
            // Drops the picker lists saved in Common along with the favourite flag.
            Common.ClearSavedPickerValues();
            tookFromFavourites = false;
            // Clears weight, ID and grade; the OD row is untouched. With disablePicker false the
            // rows are re-enabled for new lists. With true, as ResetSelections_Clicked passes,
            // they stay disabled.
            outerCasingRows[1].ClearPickerData(disablePicker,false);
            outerCasingRows[2].ClearPickerData(disablePicker,false);
            outerCasingRows[3].ClearPickerData(disablePicker,false);
            if (!disablePicker)
            {
                outerCasingRows[1].EnablePicker();
                outerCasingRows[2].EnablePicker();
                outerCasingRows[3].EnablePicker();
            }
        }

        /// <summary>
        /// After clicking the Casing button this method below will set the properties accordingly
        /// </summary>
        public override void BtnCasing_Clicked(object sender, EventArgs e)
        {

            try
            {
                // Highlights the casing tab and stores its tube type in both shared Constants
                // fields. Then the inner OD list for that type is fetched in the OD unit scale.
                Common.HighlightButton(btnCasing, new Button[] { btnCasing, btnTubing, btnDp, btnCt });
                Constants.tubeType = Constants.Casing_TubeType;
                Constants.casingTubeType = Constants.Casing_TubeType;

                odPickerValues = tubInCasingDAL.GetInnerODpickerOptions(Constants.tubeType,
                    unitOfMeasureObjects.Find(x => x.name == AppResources.OD).unitScale);
                // The old inner OD choice may not exist in the new list, so it is cleared first.
                // Clearing it also disables Get Results.
                ResetInnerCasingPicker(null, null);

                innerCasingRow.LoadPickerData(odPickerValues, false, true);

                // Hands the list, the inner picker and the row to Common.CheckForItemsAvailability
                // after loading. Any exception in these steps is swallowed.
                CheckForItemsAvailability(odPickerValues, innerCasingRow.Picker, null, innerCasingRow);

            }
            catch { }

        }

        /// <summary>
        /// After clicking the Tubing button this method below will set the properties accordingly
        /// </summary>
        public override void BtnTubing_Clicked(object sender, EventArgs e)
        {

            try
            {

                // Same steps as the casing tab, using Constants.Tubing_TubeType.
                Common.HighlightButton(btnTubing, new Button[] { btnCasing, btnTubing, btnDp, btnCt });
                Constants.tubeType = Constants.Tubing_TubeType;
                Constants.casingTubeType = Constants.Tubing_TubeType;

                odPickerValues = tubInCasingDAL.GetInnerODpickerOptions(Constants.tubeType,
                    unitOfMeasureObjects.Find(x => x.name == AppResources.OD).unitScale);
                ResetInnerCasingPicker(null, null);

                innerCasingRow.LoadPickerData(odPickerValues, false, true);

                CheckForItemsAvailability(odPickerValues, innerCasingRow.Picker, null, innerCasingRow);

            }
            catch { }

        }

        /// <summary>
        /// After clicking the DP button this method below will set the properties accordingly
        /// </summary>
        public override void BtnDp_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Same steps as the casing tab, using Constants.DP_TubeType.
                Common.HighlightButton(btnDp, new Button[] { btnCasing, btnTubing, btnDp, btnCt });
                Constants.tubeType = Constants.DP_TubeType;
                Constants.casingTubeType = Constants.DP_TubeType;

                odPickerValues = tubInCasingDAL.GetInnerODpickerOptions(Constants.tubeType,
                    unitOfMeasureObjects.Find(x => x.name == AppResources.OD).unitScale);
                ResetInnerCasingPicker(null, null);
                innerCasingRow.LoadPickerData(odPickerValues, false, true);

                CheckForItemsAvailability(odPickerValues, innerCasingRow.Picker, null, innerCasingRow);

            }
            catch { }
        }

        /// <summary>
        /// After clicking the CT button this method below will set the properties accordingly
        /// </summary>
        public override void BtnCt_Clicked(object sender, EventArgs e)
        {

            try
            {
                // Same steps as the casing tab, using Constants.CT_TubeType.
                Common.HighlightButton(btnCt, new Button[] { btnCasing, btnTubing, btnDp, btnCt });
                Constants.tubeType = Constants.CT_TubeType;
                Constants.casingTubeType = Constants.CT_TubeType;

                odPickerValues = tubInCasingDAL.GetInnerODpickerOptions(Constants.tubeType,
                    unitOfMeasureObjects.Find(x => x.name == AppResources.OD).unitScale);
                ResetInnerCasingPicker(null,null);
                innerCasingRow.LoadPickerData(odPickerValues, false,  true);

                CheckForItemsAvailability(odPickerValues, innerCasingRow.Picker, null, innerCasingRow);

            }
            catch { }

        }

        //reset inner casing picker
        void ResetInnerCasingPicker(object sender, EventArgs e)
        {
            try
            {
                // With the inner OD cleared there is nothing to calculate. Get Results stays
                // disabled until InnerODPickerChanged sees a new choice.
                innerCasingRow.ClearSelectedValue();
                ButtonsTemplate.DisableButton(getResultsButton);
            }
            catch { }
        }

        /// <summary>
        /// After clicking the GetResults button this method below will set the properties accordingly
        /// </summary>
        private void GetResultsButton_Clicked(object sender, EventArgs e)
        {
            try
            {

                double outerID = Convert.ToDouble(wt);
                double innerID = Convert.ToDouble(id);
                string odString = innerCasingRow.GetSelectedValue();
                double outerOD;
                // In the English unit scale the inner OD text is turned into a number by
                // GetDoubleOutDia. Otherwise it is parsed directly.
                if (unitOfMeasureObjects[0].unitScale == Constants.englishUnit)
                    outerOD = tubInCasingDAL.GetDoubleOutDia(odString);
                else outerOD = Convert.ToDouble(odString);

                // Index 0 holds the depth and index 1 the number of strings from the entry rows.
                double insideOD = innerCasingfieldValues[0], noOfStrings = innerCasingfieldValues[1];
                string oD_uoM = unitOfMeasureObjects[2].unit, iD_uoM = unitOfMeasureObjects[0].unit, weight_uoM = unitOfMeasureObjects[1].unit;
                string depth_uoM = unitOfMeasureObjects[3].unit;

                // The returned map replaces results, and the unit strings come from
                // unitOfMeasureObjects by position.
                results = Calculations.CalculateAnnulusVolume(innerID, oD_uoM, outerOD, iD_uoM, noOfStrings, insideOD,
                depth_uoM, 0);

            // A negative result shows an alert built by CheckValidationError from the same inputs,
            // instead of opening Results.
            if (Common.CheckNegativeResults(results))
                {
                    string message = Common.CheckValidationError(innerID, oD_uoM, outerOD,
                    iD_uoM);

                    DisplayAlert("", message, "OK");
                }
                else
                {

                // Neither DisplayAlert nor PushAsync is awaited, so the handler returns before the
                // alert closes or the page appears.
                Navigation.PushAsync(new Results(AppResources.ID, oD_uoM, innerID, AppResources.OD, iD_uoM, outerOD,
                AppResources.Depth, depth_uoM, insideOD, results, AppResources.Weight, weight_uoM, outerID));
                }
            }
            catch (Exception ex)
            {               
            }
        }

        /// <summary>
        /// When specified in the Select Casing Type Screen, all the pickers for 
        /// Outer casing are reset. 
        /// </summary>
        public override void ResetSelections_Clicked(object sender, EventArgs e)
        {
            // Clears the OD row and disables weight, ID and grade. With nothing selected, addToFav
            // and Get Results are disabled too.
            outerCasingRows[0].ClearSelectedValue();                   
                ClearAllValuesAndUnits(true);
            ButtonsTemplate.DisableButton(addToFav);
             ButtonsTemplate.DisableButton(getResultsButton);
            // Rereads the OD list for the casing type in the current OD unit scale and loads it
            // into the cleared OD row.
            outerCasingODPickerValues = tubInCasingDAL.GetODpickerOptions(Constants.Casing_TubeType, unitOfMeasureObjects.Find(x => x.name == AppResources.OD).unitScale);
            outerCasingRows[0].LoadPickerData(outerCasingODPickerValues, false, false);



        }

        /// <summary>
        /// When GetFavourites button is clicked, the user is taken to a screen which gives the list of all saved favourites
        /// </summary>
        public override void GetFavourites_Clicked(object sender, EventArgs e)
        {
            // Opens the casing favourites list, passing the base page's favourite and tab
            // delegates.
            Navigation.PushAsync(new ManageFavorites(false, Constants.Casing_TubeType, getFavouritesDelegate, tabButtonDelegates));
        }

        /// <summary>
        /// Displays the newly selected value in the inner casing OD row
        /// </summary>
        private void DisplayNewValueInPicker()
        {
            // Called from InnerODPickerChanged to show the chosen inner OD on the row.
            innerCasingRow.UpdatePickerLabel(false);
        }


        /// <summary>
        /// If all the pickers (OD, WT, ID) have values selected this means all the tube values are filled and they can be added to favorite.
        /// otherwise adding to favorite is disabled
        /// </summary>
        private void CheckPickerSelectionStatus()
        {
            // Only OD, weight and ID must be chosen to enable addToFav. Grade may be empty.
            int outerODIndex = outerCasingRows[0].Picker.SelectedIndex;
            int outerWTIndex = outerCasingRows[1].Picker.SelectedIndex;
            int outerIDIndex = outerCasingRows[2].Picker.SelectedIndex;
            int gradeIndex = outerCasingRows[3].Picker.SelectedIndex;

            if (outerODIndex != -1 && outerWTIndex != -1 && outerIDIndex != -1)
                ButtonsTemplate.EnableButton(addToFav);
            else
                ButtonsTemplate.DisableButton(addToFav);
        }

        /// <summary>
        /// Enable Get Results Button when every picker has a value selected
        /// </summary>
        private void EnableGetResultsButton()
        {
            bool isEnable = true;
            // Length - 1 stops before index 3, so grade is not required. For example, OD, weight
            // and ID chosen with no grade still passes.
            for (int i = 0; i < outerCasingRows.Length - 1; i++)
            {
                if (outerCasingRows[i].Picker.SelectedIndex == -1)
                    isEnable = false;
            }

            // A loaded favourite passes this check even when the outer picker indexes are -1.
            if(isEnable || tookFromFavourites)
            {
                // In either case the inner OD must also hold a valid choice. Otherwise the button
                // ends up disabled.
                if(innerCasingRow.IsValidPickerIndex())
                {
                    ButtonsTemplate.EnableButton(getResultsButton);
                    return;
                }
            }
            ButtonsTemplate.DisableButton(getResultsButton);
        }


        /// <summary>
        /// When the user changes the local preferences on the Settings Screen this method below will get utilized accordingly
        /// </summary>
        public override void uOMChanged(int index)
        {

            try
            {
                // After the base call, the cases below treat unitOfMeasureObjects as already
                // holding the new unit.
                base.uOMChanged(index);

                double value = 0;
                string uom = "", pickerSelected = "";
                int newIndex = -1;

                // The index names the unit that changed, in the constructor's order: 0 OD, 1
                // weight, 2 ID, 3 depth.
                switch (index)
                {
                    case 0:
                        // Outside_Diameter
                        outerCasingPickerObjects[index].uoM = unitOfMeasureObjects[index].unit;

                        // Rereads the saved OD strings in the new scale so the list shows the new
                        // unit.
                        outerCasingODPickerValues = Common.GetSavedPickerValues("OD", 
                            unitOfMeasureObjects[0].unitScale);

                        //Do not send index changed events while preserveing selection
                        outerCasingRows[0].UnregisterSelectedIndexChangeEvent();
                        outerCasingRows[0].LoadPickerData(outerCasingODPickerValues,true, false);
                        // For a favourite, od is rebuilt from its English OD, converted to metric
                        // when the scale is not English. Otherwise the selected item becomes the
                        // new od.
                        if (tookFromFavourites)
                        {
                            od = unitOfMeasureObjects[0].unitScale == Constants.englishUnit ? 
                                Convert.ToString(selectedFavorite.odValueEnglish) : 
                                Convert.ToString(UnitConversions.ConvertToMetric(tubInCasingDAL.GetDoubleOutDia(selectedFavorite.odValueEnglish), 
                                selectedFavorite.odUnit));
                        }else if (outerCasingRows[0].Picker.SelectedIndex > -1)
                            od = outerCasingRows[0].GetSelectedValue();

                        // The label is refreshed only when it is visible and there is a value to
                        // show.
                        if (outerCasingRows[0].UnitLabel.IsVisible)
                        {
                            if(tookFromFavourites || outerCasingRows[0].Picker.SelectedIndex>-1)
                                outerCasingRows[0].UpdatePickerLabel(false);
                        }
                        // Re-registered only once the list and label are settled. Otherwise these
                        // changes would reach OuterODPickerChanged, which clears the dependent
                        // rows.
                        outerCasingRows[0].RegisterSelectedIndexChangeEvent();

               
                        // _______Inner Casing________


                        odPickerValues = Common.GetSavedPickerValues("InnerOD", unitOfMeasureObjects[0].unitScale);
                        // The inner OD list is reloaded the same way and its label refreshed.
                        innerCasingRow.LoadPickerData(odPickerValues, true, false);
                        innerCasingRow.UpdatePickerLabel(false);


                        break;

                    case 1:
                        // Weight

                        outerCasingPickerObjects[index].uoM = unitOfMeasureObjects[index].unit;
                        // Weight is bracketed by the same unregister and register calls as OD.
                        outerCasingRows[1].UnregisterSelectedIndexChangeEvent();

                        // For a favourite, the row shows the single converted value, and wt stays
                        // in the new unit for Get Results.
                        if (tookFromFavourites)
                        {
                            wt = unitOfMeasureObjects[1].unitScale == Constants.englishUnit ?
                                Convert.ToString(selectedFavorite.weightValueEnglish) :
                                Convert.ToString(UnitConversions.ConvertToMetric(selectedFavorite.weightValueEnglish, selectedFavorite.weightUnit));
                            outerCasingRows[1].LoadPickerData(wt);
                        }
                        else
                        {
                            //Only preserve list index for Weight and ID pickers
                            if (outerCasingRows[1].GetSelectedIndex() > -1)
                            {
                                // Maps the old display value to its index in the new-unit list
                                // before that list replaces the old one. When nothing was chosen,
                                // newIndex stays -1 and the row remains unselected.
                                pickerSelected = outerCasingRows[1].GetSelectedValue();
                                newIndex = Common.GetNewPickerIndex(pickerSelected, "Weight");
                            }

                            outerCasingWTPickerValues = Common.GetSavedPickerValues("Weight", unitOfMeasureObjects[1].unitScale);
                            outerCasingRows[1].LoadPickerData(outerCasingWTPickerValues, false, false);
                            // Reapplies the mapped index while events are off, so no weight
                            // cascade runs.
                            outerCasingRows[1].Picker.SelectedIndex = newIndex;

                            if (outerCasingRows[1].Picker.SelectedIndex > -1)
                            {
                                wt = outerCasingRows[1].GetSelectedValue();
                                if (outerCasingRows[1].UnitLabel.IsVisible)
                                    outerCasingRows[1].UpdatePickerLabel(false);
                            }
                        }

                        outerCasingRows[1].RegisterSelectedIndexChangeEvent();
                        break;

                    case 2:
                        // ID

                        outerCasingPickerObjects[index].uoM = unitOfMeasureObjects[index].unit;

                        // ID follows the weight steps exactly, with its own saved list and unit
                        // scale.
                        outerCasingRows[2].UnregisterSelectedIndexChangeEvent();

                        if (tookFromFavourites)
                        { 
                            id = unitOfMeasureObjects[2].unitScale == Constants.englishUnit ?
                                Convert.ToString(selectedFavorite.idValueEnglish) :
                                Convert.ToString(UnitConversions.ConvertToMetric(selectedFavorite.idValueEnglish, selectedFavorite.idUnit));
                            outerCasingRows[2].LoadPickerData(id);
                        }
                        else
                        {
                            if (outerCasingRows[2].GetSelectedIndex() > -1)
                            {
                                pickerSelected = outerCasingRows[2].GetSelectedValue();
                                newIndex = Common.GetNewPickerIndex(pickerSelected, "ID");
                            }

                            outerCasingIDPickerValues = Common.GetSavedPickerValues("ID", unitOfMeasureObjects[2].unitScale);
                            outerCasingRows[2].LoadPickerData(outerCasingIDPickerValues, false, false);
                            outerCasingRows[2].Picker.SelectedIndex = newIndex;

                            if (outerCasingRows[2].Picker.SelectedIndex > -1)
                            {
                                id = outerCasingRows[2].GetSelectedValue();
                                if (outerCasingRows[2].UnitLabel.IsVisible)
                                    outerCasingRows[2].UpdatePickerLabel(false);
                            }
                        }

                        outerCasingRows[2].RegisterSelectedIndexChangeEvent();
                        break;

                    case 3:
                        //Converting the depth
                        value = Common.ConvertUnitOnUOMChange(Enums.unitType.Length,
                            innerCasingfieldValues[0], innerCasingrowObjectsList[0].uoM, unitOfMeasureObjects[3].unit);
                        // Depth is a typed number, not a list. It is converted from the unit still
                        // stored on the row model to the new depth unit. The model then takes the
                        // new unit, so a later change converts from the right one.
                        innerCasingfieldValues[0] = value;
                        innerCasingrowObjectsList[0].uoM = unitOfMeasureObjects[3].unit;
                        uom = Common.CreateUnitLabelForNewEntryFields(value, innerCasingrowObjectsList[0].uoM);
                        innerCasingrowObjectsList[0].rightLabel = uom;
                        // Both the model's rightLabel and the label kept from the template are
                        // set, so the visible text updates.
                        innerCasingunitLabels[0].Text = uom;

                        break;

                    default:
                        break;
                }

            } catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// When the user wants to use one of their previously saved favourites, the necesssary values are pre-populated in the relevant pickers
        /// </summary>
        public override void GetFavourites(FavouriteObject favouriteObject)
        {
            try
            {
                //Setting necessary variables
                selectedFavorite = favouriteObject;
                // This flag makes EnableGetResultsButton and uOMChanged use the favourite's values
                // instead of picker indexes. PopulateODPicker and ClearAllValuesAndUnits drop it
                // again.
                tookFromFavourites = true;

                // The English forms are taken straight from the favourite for the later weight
                // query.
                odInEnglish = selectedFavorite.odValueEnglish;
                wtInEnglish = Convert.ToString(selectedFavorite.weightValueEnglish);
                idInEnglish = Convert.ToString(selectedFavorite.idValueEnglish);
                int index = -1;

                // od is the favourite's OD in display units: the English string as it is, or its
                // numeric value converted to metric.
                if(unitOfMeasureObjects[0].unitScale == Constants.englishUnit)
                    od  = selectedFavorite.odValueEnglish;
                else
                   od = Convert.ToString(UnitConversions.ConvertToMetric(tubInCasingDAL.GetDoubleOutDia(selectedFavorite.odValueEnglish), selectedFavorite.odUnit));

                //OD
                outerCasingODPickerValues = tubInCasingDAL.GetODpickerOptions(Constants.favouritesTubeType, unitOfMeasureObjects.Find(x => x.name == AppResources.OD).unitScale);
                outerCasingRows[0].LoadPickerData(outerCasingODPickerValues, false, false);


                // Checks availability against the outer list view after loading the OD list for
                // Constants.favouritesTubeType.
                CheckForItemsAvailability(outerCasingODPickerValues, outerCasingRows[0].Picker, outerCasinglistView, null);

                // With the change event off, setting SelectedIndex does not run PopulateODPicker.
                // That method would clear the favourite flag and the other rows.
                outerCasingRows[0].UnregisterSelectedIndexChangeEvent();
                // Finds od among the loaded items, or returns -1 when it is absent.
                index = Common.findIndexInMetrix(od, outerCasingRows[0].Picker.Items);
 
                outerCasingRows[0].Picker.SelectedIndex = index;
                // A match selects that item. With no match, od is shown as the label text so the
                // favourite still appears.
                if (index > -1)
                    outerCasingRows[0].UpdatePickerLabel(false);
                else
                    outerCasingRows[0].UpdatePickerLabel(od);
                outerCasingRows[0].RegisterSelectedIndexChangeEvent();

                //WT
                if (unitOfMeasureObjects[1].unitScale == Constants.englishUnit)
                    wt = Convert.ToString(selectedFavorite.weightValueEnglish);
                else
                    wt = Convert.ToString(UnitConversions.ConvertToMetric(selectedFavorite.weightValueEnglish, selectedFavorite.weightUnit));


                // Weight, ID and grade each show a single value rather than a list. Weight and ID
                // are converted for the current scales, as OD was.
                outerCasingRows[1].LoadPickerData(wt);

                //ID
                if (unitOfMeasureObjects[2].unitScale == Constants.englishUnit)
                    id = Convert.ToString(selectedFavorite.idValueEnglish);
                else
                    id = Convert.ToString(UnitConversions.ConvertToMetric(selectedFavorite.idValueEnglish, selectedFavorite.idUnit));

                outerCasingRows[2].LoadPickerData(id);

                //Grade
                grade = selectedFavorite.gradeValueEnglish;
                outerCasingRows[3].LoadPickerData(grade);

                // Queries the ID and grade lists for the favourite's values to keep
                // allOuterCasingPickers current. The lists are not loaded into the rows here.
                allOuterCasingPickers = tubInCasingDAL.GetAllPickerOptionsForWeight(outerCasingTubeType_tubeInCasing, odInEnglish,
                wtInEnglish, idInEnglish, grade, unitOfMeasureObjects[2].unitScale);

                //Revert label colors        
                for (int i = 1; i < outerCasingRows.Length; i++)
                {
                    // Sets the unit labels of the weight, ID and grade rows back to black.
                    outerCasingRows[i].UnitLabel.TextColor = Color.Black;
                }

                // tookFromFavourites is already true here, so the button depends only on the inner
                // OD choice.
                EnableGetResultsButton();

            }
            catch (Exception ex)
            {

            }
        }
    }
}
