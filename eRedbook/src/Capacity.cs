/*
 * Builds a page that works out tube capacity from a chosen outside diameter, weight, inside
 * diameter and grade plus an entered depth. A list view template creates four picker rows and
 * stores them in pickerRows by position. Choosing OD asks CapacityDAL for the weight, ID and grade
 * lists that fit it, and choosing any of the other three narrows the rest, reloading only rows
 * whose picker is still enabled. After each change InitializeValues re-reads the selections into
 * the shared od, wt, id and grade strings and their English forms, which the results button, unit
 * changes and favourites all read or overwrite. On iOS the narrowing for weight, ID and grade
 * waits until the picker loses focus; elsewhere it runs on the selection change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace eRedbook
{
    public class Capacity : CustomContentPage
    {
        /// <summary>
        /// Row layouts indexed 0 OD, 1 Weight, 2 ID, 3 Grade; every handler below relies on this
        /// fixed order.
        /// </summary>
        PickerRowItem[ ] pickerRows = new PickerRowItem[ 4 ];
        int[ ] allPreviousSelectedIndexes = new int[ 4 ];
        CapacityDAL capacityDAL = new CapacityDAL();
        /// <summary>
        /// Last option lists returned by CapacityDAL; the meaning of each slot depends on which
        /// GetAllPickerOptions call filled it.
        /// </summary>
        List<List<string>> allPickers = new List<List<string>>();
        /// <summary>
        /// Row models bound by the list view; their order must match pickerRows and the cases in
        /// the template switch.
        /// </summary>
        List<CustomPickerRowObject> pickerObject = new List<CustomPickerRowObject>();
        ListView listView;
        AbsoluteLayout depthRow;
        Label depthLabel = new Label();
        public Label depthUnitLabel = new Label();
        Image depthRightArrow = new Image();
        public string depthUnit = "";
        double depthValue;
        /// <summary>
        /// Slot 0 holds the depth value, starting at 1 to match the initial "1 &lt;unit&gt;" label;
        /// the depth entry page and GetResultsButton_Clicked both use this slot.
        /// </summary>
        List<double> fieldValues = new List<double>(){1};
        Dictionary<string, double> results = new Dictionary<string, double>();
        /// <summary>
        /// Set when a weight, ID or grade selection changes and cleared when a picker gains focus,
        /// so the iOS unfocus handler narrows the other rows only if the user actually picked
        /// something.
        /// </summary>
        bool HasIndexChangedOnPicker;
        public Capacity( List<string> _odPickerValues )
        {
            // The unit list is filled in row order so unitOfMeasureObjects[0..3] line up with OD,
            // Weight, ID and Depth; later code indexes it by these positions.
            pageTitle.Text = AppResources.Capacity;
            // Populate the unit objects list
            unitOfMeasureObjects.Add( new UnitOfMeasureObject() {
                name = AppResources.OD,
                unit = Common.GetGloballyPreferedUnit("in")
            } );
            unitOfMeasureObjects.Add( new UnitOfMeasureObject() {
                name = AppResources.Weight,
                unit = Common.GetGloballyPreferedUnit("lbs/ft")
            } );
            unitOfMeasureObjects.Add( new UnitOfMeasureObject() {
                name = AppResources.ID,
                unit = Common.GetGloballyPreferedUnit("in")
            } );
            unitOfMeasureObjects.Add( new UnitOfMeasureObject() {
                name = AppResources.Depth,
                unit = Common.GetGloballyPreferedUnit("ft")
            } );
            odPickerValues = _odPickerValues;
            // Only the OD row starts with a visible picker and a "Select" prompt; the other rows
            // get their lists after OD is chosen.
            pickerObject = new List<CustomPickerRowObject>(){
                new CustomPickerRowObject(){
                    leftLabel = AppResources.OD, rightLabel = AppResources.Select, rightArrowOpacity =1, rowColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor), isPickerVisible = true, pickerList = odPickerValues, pickerSelectedIndex = -1, uoM = unitOfMeasureObjects[0].unit,isUnitVisible=true
                    },
                new CustomPickerRowObject(){
                    leftLabel = AppResources.Weight, rightLabel = "", rightArrowOpacity =0, rowColor = Color.White, isPickerVisible = false, pickerList = wtPickerValues, pickerSelectedIndex = -1, uoM = unitOfMeasureObjects[1].unit,isUnitVisible=false
                },
                new CustomPickerRowObject(){
                    leftLabel = AppResources.ID, rightLabel = "", rightArrowOpacity =0, rowColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor), isPickerVisible = false, pickerList = idPickerValues, pickerSelectedIndex = -1, uoM = unitOfMeasureObjects[2].unit,isUnitVisible=false
                },
                new CustomPickerRowObject(){
                    leftLabel = AppResources.Grade, rightLabel = "", rightArrowOpacity =0, rowColor = Color.White, isPickerVisible = false, pickerList = gradePickerValues, pickerSelectedIndex = -1, uoM = "",isUnitVisible=false
                }
            };
            // Counter shared by the template closure; it assumes the factory runs once per item in
            // item order, giving 0..3 to match pickerRows and pickerObject.
            int indexList = -1;
            var tabsList = new NonScrollableListView()
            {
                ItemsSource = pickerObject,
                VerticalOptions = LayoutOptions.Start,
                ItemTemplate = new DataTemplate( () =>
                 {
                     indexList++;

                     //rows
                     var lblHeader = CustomPickerRowTemplate.CreateCustomPickerLabel();
                     lblHeader.SetBinding( Label.TextProperty, "leftLabel" );

                     var lblUnit = CustomPickerRowTemplate.CreateCustomPickerUnitLabel();
                     lblUnit.SetBinding( Label.TextProperty, "rightLabel" );
                     lblUnit.SetBinding(Label.IsVisibleProperty, "isUnitVisible");

                     var pickerList = CustomPickerRowTemplate.CreateCustomPicker();
                     pickerList.SetBinding( Picker.IsVisibleProperty, "isPickerVisible" );
                     pickerList.SetBinding( Picker.SelectedIndexProperty, "pickerSelectedIndex" );
                     // Items are copied into the picker once when the cell is built; later list
                     // changes go through LoadPickerData on the row rather than through binding.
                     var pickers = pickerObject[ indexList ].pickerList;
                     foreach ( var p in pickers ) {
                         pickerList.Items.Add( p );
                     }
                     pickerList.Focused += FocusedPickerChanged;
                     // iOS pickers get an unfocus handler because on that platform the cascade is
                     // deferred until the picker closes.
                     if ( Common.IsiOSTargetPlatform() ) {
                         pickerList.Unfocused += UnFocusedPickerChanged;
                     }

                     var rArrow = CustomPickerRowTemplate.CreateRightArrow();
                     rArrow.SetBinding( Image.OpacityProperty, "rightArrowOpacity" );
                     pickerRows[ indexList ] = CustomPickerRowTemplate.CreateCustomPickerRowLayout( lblHeader, rArrow, lblUnit, pickerList );

                     pickerRows[ indexList ].SetBinding( BackgroundColorProperty, "rowColor" );
                     // The position decides which change handler a row gets; only OD is enabled
                     // here, and PopulateODPicker enables the other three.
                     switch ( indexList ) {
                         case 0:
                             pickerRows[0].PickerEventHandler = ODPickerChanged;
                             pickerRows[0].EnablePicker();
                             break;
                         case 1:
                             pickerRows[1].PickerEventHandler = WeightPickerChanged;
                             break;
                         case 2:
                             pickerRows[2].PickerEventHandler = IDPickerChanged;
                             break;
                         case 3:
                             pickerRows[3].PickerEventHandler = GradePickerChanged;
                             break;
                     }
                     var cell = new ViewCell() {
                         View = pickerRows[indexList]
                     };
                     return cell;
                 } )
            };

            listView = tabsList;
            listView.SeparatorColor = Color.White;
            listView.RowHeight = Constants.pickerRowHeight;
            // Sizes the non-scrolling list to exactly its rows plus 2 points, e.g. a row height of
            // 44 with four rows gives 178.
            listView.HeightRequest = listView.RowHeight * pickerObject.Count + 2;
            listView.ItemAppearing += OnItemAppearing;
            // manually deselect item
            listView.ItemSelected += ( sender, e )=> {
                // Clearing the selection raises ItemSelected again with null, so the null check
                // stops that second call from looping.
                if ( e.SelectedItem != null )
                    listView.SelectedItem = null;
            };

            //DEPTH
            depthLabel = CustomPickerRowTemplate.CreateCustomPickerLabel();
            depthLabel.Text = AppResources.Depth;

            depthUnitLabel = CustomPickerRowTemplate.CreateCustomPickerUnitLabel();
            depthUnit = unitOfMeasureObjects[ 3 ].unit;
            // Matches the default depth of 1 held in fieldValues[0].
            depthUnitLabel.Text = "1 " + depthUnit;

            depthRightArrow = CustomPickerRowTemplate.CreateRightArrow();

            depthRow = CustomPickerRowTemplate.CreateCustomPickerRowLayout( depthLabel, depthRightArrow, depthUnitLabel, null );
            depthRow.BackgroundColor = Color.FromHex( Constants.pickerRowGreyBackgroundColor );
            var depthGestureRecognizer = new TapGestureRecognizer();
            depthGestureRecognizer.Tapped += ( sender, e )=> {
                // Passes fieldValues with index 0, the same slot GetResultsButton_Clicked reads as
                // the length, along with the current depth unit and the "Depth" limits.
                openNewEntryPage( depthRow, depthLabel.Text, depthUnit, unitOfMeasureObjects[ 3 ].unitScale, depthUnitLabel, fieldValues, 0, BoundaryLimits.boundaryLimitsDictionary[ "Depth" ] );
            };
            depthRow.GestureRecognizers.Add(depthGestureRecognizer );

            getResultsButton = ButtonsTemplate.FullWidthbutton();
            getResultsButton.Text = AppResources.Get_Results;
            // Results stay disabled until EnableGetResultsButton finds OD, weight and ID chosen or
            // a favourite loaded.
            ButtonsTemplate.DisableButton( getResultsButton );
            getResultsButton.Clicked += GetResultsButton_Clicked;
            var viewResultsLayout = ButtonsTemplate.FullWidthbuttonLayout( getResultsButton );

            ScrollView details = new ScrollView();
            details.VerticalOptions = LayoutOptions.FillAndExpand;
            details.Padding = Constants.contentBottomPadding;
            details.Content = new StackLayout() {
                Spacing = Constants.zeroSpacing,
                Children ={ 
                    customTab,listView, selectionButtons, depthRow, viewResultsLayout
                }
            };
            Content = new StackLayout() {
                Spacing = Constants.zeroSpacing,
                Children ={ 
                    navigationBar,
                    details
                }
            };
            // Marks the tab of the tube type last used on this page.
            HighlightButton( Constants.capacityTubeType );
        }
        /// <summary>
        /// Runs once, when the first row appears, to open the remembered tube type tab after the
        /// rows exist.
        /// </summary>
        protected void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            OpenSpecificTab( Constants.capacityTubeType );
            // remove event after doing stuff
            listView.ItemAppearing -= OnItemAppearing;
        }
        /// <summary>
        /// A cleared selection (-1) is ignored so resetting the OD picker does not start a cascade.
        /// </summary>
        void ODPickerChanged( object sender, EventArgs e )
        {
            if ( pickerRows[ 0 ].GetSelectedIndex() != -1 ) {
                PopulatePickers( 0 );
            }
        }
        /// <summary>
        /// Same -1 guard as the OD handler; the cascade for weight runs through PopulatePickers(1).
        /// </summary>
        void WeightPickerChanged( object sender, EventArgs e )
        {
            if ( pickerRows[ 1 ].GetSelectedIndex() != -1 ) {
                PopulatePickers( 1 );
            }
        }

        void IDPickerChanged( object sender, EventArgs e )
        {
            if ( pickerRows[ 2 ].GetSelectedIndex() != -1 ) {
                PopulatePickers( 2 );
            }
        }
        void GradePickerChanged( object sender, EventArgs e )
        {
            if ( pickerRows[ 3 ].GetSelectedIndex() != -1 ) {
                PopulatePickers( 3 );
            }
        }
        /// <summary>
        /// On iOS the unfocus handlers are removed from every row before leaving the page.
        /// </summary>
        protected override void OnBackPressed( object sender, EventArgs e )
        {
            if ( Common.IsiOSTargetPlatform() ) {
                foreach ( var picker in pickerRows ) {
                    picker.Picker.Unfocused -= UnFocusedPickerChanged;
                }
            }
            base.OnBackPressed( sender, e );
        }
        /// <summary>
        /// Deferred iOS cascade: when the picker that lost focus had a changed selection, its row's
        /// position is found in pickerRows and the matching Populate method runs; OD (position 0)
        /// is not handled here since its cascade runs at once.
        /// </summary>
        private void UnFocusedPickerChanged( object sender, FocusEventArgs eventArgs )
        {
            if (Common.IsiOSTargetPlatform())
            {
                if (HasIndexChangedOnPicker)
                {
                    bool isFocused = eventArgs.IsFocused;
                    Picker picker = sender as Picker;
                    if (!isFocused && picker != null)
                    {
                        int indexFocused = -1;
                        for (int i = 0; i < pickerRows.Length; i++)
                        {
                            if (picker.Equals(pickerRows[i].Picker))
                            {
                                indexFocused = i;
                                break;
                            }
                        }
                        switch (indexFocused)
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
                        }
                    }
                    else
                    {
                        // Reached when the event still reports focus or the sender is not a
                        // Picker.
                        pickerRows[1].UpdatePickerLabel(false);
                    }

                    // Runs whenever the flag was set, whichever branch above was taken.
                    CheckNonAPIPart();
                }
            }
        }

        private void FocusedPickerChanged(object sender, FocusEventArgs eventArgs)
        {
            HasIndexChangedOnPicker = false;
        }

        /// <summary>
        /// Entry point for all four row handlers; OD always narrows immediately on every platform,
        /// while weight, ID and grade narrow here only off iOS and on iOS just update the row label
        /// until the picker loses focus.
        /// </summary>
        void PopulatePickers( int index )
        {
            if ( index == 0 ) {
                PopulateODPicker();
            } else {
                HasIndexChangedOnPicker = true;
                if ( Common.IsiOSTargetPlatform() == false ) {

                    switch ( index ) {
                        case 1:
                            PopulateWeightPicker();
                            break;

                        case 2:
                            PopulateIDPicker();
                            break;

                        case 3:
                            PopulateGradePicker();
                            break;
                    }
                } else {
                    pickerRows[ index ].UpdatePickerLabel( false );
                }
            }
            // Both follow-up checks run after every branch, including the iOS path where no lists
            // were reloaded yet.
            CheckNonAPIPart();
            EnableGetResultsButton();
        }
        /// <summary>
        /// A new OD discards any earlier weight, ID, grade and favourite state, then loads the
        /// three dependent lists that fit this OD. For example, OD at index 2 reads
        /// Common.odPickerValuesEnglish[2], and that English value is what the DAL is queried with.
        /// </summary>
        void PopulateODPicker()
        {
            tookFromFavourites = false;
            // Passing false clears rows 1 to 3 but leaves them enabled for fresh choices.
            ClearAllValuesAndUnits( false );
            pickerRows[ 0 ].UpdatePickerLabel( false );
            // Reads the new OD into od and odInEnglish before the DAL call, which needs
            // odInEnglish.
            InitializeValues();
            // The weight and ID unit scales are passed so the returned lists come back in the
            // user's current units; slots 0, 1 and 2 are weights, IDs and grades.
            allPickers = capacityDAL.GetAllPickerOptionsForOD( Constants.tubeType, odInEnglish, unitOfMeasureObjects[ 1 ].unitScale, unitOfMeasureObjects[ 2 ].unitScale );
            wtPickerValues = allPickers[ 0 ];
            idPickerValues = allPickers[ 1 ];
            gradePickerValues = allPickers[ 2 ];
            pickerRows[ 1 ].EnablePicker();
            pickerRows[ 1 ].LoadPickerData( wtPickerValues, false ,false);
            pickerRows[ 2 ].EnablePicker();
            pickerRows[ 2 ].LoadPickerData( idPickerValues, false, false );
            pickerRows[ 3 ].EnablePicker();
            pickerRows[ 3 ].LoadPickerData( gradePickerValues, false, false);
            // With a single grade, the grade cascade runs at once to narrow weight and ID without
            // user input.
            if ( gradePickerValues.Count == 1 ) {
                PopulateGradePicker();
            }
            // Re-read after loading so the shared values reflect whatever the rows now hold.
            InitializeValues();
            CheckPickerSelectionStatus();
        }
        /// <summary>
        /// Weight was chosen: its row is updated and disabled, then the ID and grade lists are
        /// narrowed using the current OD, weight, ID and grade. Only rows still enabled are
        /// reloaded, so a row already chosen and disabled by its own Populate method keeps its
        /// value.
        /// </summary>
        void PopulateWeightPicker()
        {
            pickerRows[ 1 ].UpdatePickerLabel( false );
            pickerRows[1].DisablePicker(true);
            InitializeValues();
            // The DAL returns IDs in slot 0 and grades in slot 1; argument order follows this
            // method's signature, which differs between the four DAL calls.
            allPickers = capacityDAL.GetAllPickerOptionsForWeight( Constants.tubeType, odInEnglish, wtInEnglish, idInEnglish, grade, unitOfMeasureObjects[ 2 ].unitScale);
            idPickerValues = allPickers[ 0 ];
            gradePickerValues = allPickers[ 1 ];
            if ( pickerRows[ 2 ].Picker.IsEnabled ) {
                pickerRows[ 2 ].LoadPickerData( idPickerValues,false,false );
            }
            if ( pickerRows[ 3 ].Picker.IsEnabled ) {
                pickerRows[ 3 ].LoadPickerData( gradePickerValues, false,false );
            }
            // Called again so the values reflect the reloaded rows.
            InitializeValues();
            CheckPickerSelectionStatus();
        }
        /// <summary>
        /// Same pattern as PopulateWeightPicker for an ID choice; here the DAL returns weights in
        /// slot 0 and grades in slot 1.
        /// </summary>
        void PopulateIDPicker()
        {
            pickerRows[ 2 ].UpdatePickerLabel( false );
            pickerRows[2].DisablePicker(true);
            InitializeValues();
            allPickers = capacityDAL.GetAllPickerOptionsForID( Constants.tubeType, odInEnglish, idInEnglish, wtInEnglish, grade, unitOfMeasureObjects[ 1 ].unitScale);
            wtPickerValues = allPickers[ 0 ];
            gradePickerValues = allPickers[ 1 ];
            if ( pickerRows[ 1 ].Picker.IsEnabled ) {
                pickerRows[ 1 ].LoadPickerData( wtPickerValues,false,false );
            }
            if ( pickerRows[ 3 ].Picker.IsEnabled ) {
                pickerRows[ 3 ].LoadPickerData( gradePickerValues,false,false );
            }
            InitializeValues();
            CheckPickerSelectionStatus();
        }
        /// <summary>
        /// Same pattern for a grade choice; the DAL returns weights in slot 0 and IDs in slot 1,
        /// converted with the weight and ID unit scales.
        /// </summary>
        void PopulateGradePicker()
        {
            pickerRows[ 3 ].UpdatePickerLabel( false );
            pickerRows[3].DisablePicker(true);
            InitializeValues();
            allPickers = capacityDAL.GetAllPickerOptionsForGrade( Constants.tubeType, odInEnglish, grade, wtInEnglish, idInEnglish, unitOfMeasureObjects[ 1 ].unitScale, unitOfMeasureObjects[ 2 ].unitScale );
            wtPickerValues = allPickers[ 0 ];
            idPickerValues = allPickers[ 1 ];
            if ( pickerRows[ 1 ].Picker.IsEnabled ) {
                pickerRows[ 1 ].LoadPickerData( wtPickerValues,false,false );
            }
            if ( pickerRows[ 2 ].Picker.IsEnabled ) {
                pickerRows[ 2 ].LoadPickerData( idPickerValues,false,false );
            }
            InitializeValues();
            CheckPickerSelectionStatus();
        }
        /// <summary>
        /// All values are blanked first, then read in row order. A failing read, such as indexing
        /// the English OD list with -1 when no OD is chosen, ends the block, and every field not
        /// yet reached stays empty instead of keeping a stale value.
        /// </summary>
        void InitializeValues()
        {
            try {
                od = "";
                wt = "";
                id = "";
                grade = "";
                odInEnglish = "";
                wtInEnglish = "";
                idInEnglish = "";
                od = Common.GetUnroundValue( pickerRows[ 0 ].GetSelectedValue(), "OD" );
                // Uses the OD picker index directly, so Common.odPickerValuesEnglish must list the
                // same OD entries in the same order as the picker.
                odInEnglish = Common.odPickerValuesEnglish[ pickerRows[ 0 ].GetSelectedIndex() ];
                wt = Common.GetUnroundValue( pickerRows[ 1 ].GetSelectedValue(), "Weight" );
                // Weight and ID are kept both as displayed values and converted to English units,
                // since the DAL is queried in English units.
                wtInEnglish = Common.GetEnglishPickerValue( wt, unitOfMeasureObjects[ 1 ].unitScale, "Weight" );
                id = Common.GetUnroundValue( pickerRows[ 2 ].GetSelectedValue(), "ID" );
                idInEnglish = Common.GetEnglishPickerValue( id, unitOfMeasureObjects[ 2 ].unitScale, "ID" );
                grade = pickerRows[ 3 ].GetSelectedValue();
            } catch {
            }
        }
        /// <summary>
        /// Clears rows 1 to 3 and the saved picker values; true leaves those rows disabled (full
        /// reset), false re-enables them for a new OD choice.
        /// </summary>
        void ClearAllValuesAndUnits( bool disablePicker )
        {
            Common.ClearSavedPickerValues();
            tookFromFavourites = false;
            pickerRows[ 1 ].ClearPickerData( disablePicker, false );
            pickerRows[ 2 ].ClearPickerData( disablePicker, false );
            pickerRows[ 3 ].ClearPickerData( disablePicker, false );
            if ( disablePicker == false ) {
                pickerRows[ 1 ].EnablePicker();
                pickerRows[ 2 ].EnablePicker();
                pickerRows[ 3 ].EnablePicker();
            }
        }
        /// <summary>
        /// Each tube type button follows the same order: base handling, remember the tube type for
        /// this page, reset every row, reload OD, then check whether any OD items exist; any
        /// exception is swallowed.
        /// </summary>
        public override void BtnCasing_Clicked( object sender, EventArgs e )
        {
            try {
                base.BtnCasing_Clicked( sender, e );
                Constants.capacityTubeType = Constants.Casing_TubeType;
                ResetSelections_Clicked( null, null );
                // Reset clears the OD selection first, so reloading does not start a cascade,
                // because of the -1 guard in ODPickerChanged.
                pickerRows[ 0 ].LoadPickerData( odPickerValues,false,true );
                ButtonsTemplate.DisableButton( addToFav );
                CheckForItemsAvailability( odPickerValues, pickerRows[ 0 ].Picker, listView, null );
            } catch {
            }
        }

        public override void BtnTubing_Clicked( object sender, EventArgs e )
        {
            try {
                base.BtnTubing_Clicked( sender, e );
                Constants.capacityTubeType = Constants.Tubing_TubeType;
                ResetSelections_Clicked( null, null );
                pickerRows[ 0 ].LoadPickerData( odPickerValues,false,true );
                CheckForItemsAvailability( odPickerValues, pickerRows[ 0 ].Picker, listView, null );
            } catch {
            }
        }

        public override void BtnCt_Clicked( object sender, EventArgs e )
        {
            try {
                base.BtnCt_Clicked( sender, e );
                Constants.capacityTubeType = Constants.CT_TubeType;
                ResetSelections_Clicked( null, null );
                pickerRows[ 0 ].LoadPickerData( odPickerValues,false,true );
                CheckForItemsAvailability( odPickerValues, pickerRows[ 0 ].Picker, listView, null );
            } catch {
            }
        }

        public override void BtnDp_Clicked( object sender, EventArgs e )
        {
            try {
                base.BtnDp_Clicked( sender, e );
                Constants.capacityTubeType = Constants.DP_TubeType;
                ResetSelections_Clicked( null, null );
                pickerRows[ 0 ].LoadPickerData( odPickerValues,false,true );
                CheckForItemsAvailability( odPickerValues, pickerRows[ 0 ].Picker, listView, null );
            } catch {
            }
        }
        /// <summary>
        /// Builds the inputs for the results page from the shared strings; any parse failure, for
        /// example an empty wt or id, is caught and the tap does nothing.
        /// </summary>
        void GetResultsButton_Clicked( object sender, EventArgs e )
        {
            try {
                string odValue = od;
                double outDiaFrac;
                if ( unitOfMeasureObjects[ 0 ].unitScale == Constants.englishUnit ) {
                    outDiaFrac = capacityDAL.GetDoubleOutDia( odValue );
                } else {
                    outDiaFrac = Convert.ToDouble( odValue );
                }
                double weightValue = Convert.ToDouble( wt );
                double insideDiaFrac = Convert.ToDouble( id );
                string gradeValue = "";
                if ( pickerRows[ 3 ].GetSelectedIndex() > -1 ) {
                    gradeValue = grade;
                }
                double lengthValue = fieldValues[ 0 ];
                string outDiaOriginalUnit = unitOfMeasureObjects[ 0 ].unit;
                string insideDiaOriginalUnit = unitOfMeasureObjects[ 2 ].unit;
                string depthOriginalUnit = unitOfMeasureObjects[ 3 ].unit;
                string weightOriginalUnit = unitOfMeasureObjects[ 1 ].unit;
                // Capacity is computed from the inside diameter and depth only, each with its
                // current unit; OD and weight are only passed on for display and validation.
                results = Calculations.GetCapacityValumes( insideDiaFrac, insideDiaOriginalUnit, lengthValue, depthOriginalUnit );
                // If any result is negative, an alert built from OD against ID is shown instead of
                // the results page.
                if ( Common.CheckNegativeResults( results ) ) {
                    string errorMessage = Common.CheckValidationError( outDiaFrac, outDiaOriginalUnit, insideDiaFrac, insideDiaOriginalUnit );
                    DisplayAlert( "", errorMessage, "OK" );
                } else {
                    Navigation.PushAsync( new Results( AppResources.OD, outDiaOriginalUnit, outDiaFrac,
                        AppResources.ID, insideDiaOriginalUnit, insideDiaFrac,
                        AppResources.Depth, depthOriginalUnit, lengthValue,
                        results, AppResources.Weight, weightOriginalUnit, weightValue ) );
                }
            } catch ( Exception ) {

            }
        }

        /// <summary>
        /// Returns the page to its start state: no OD, rows 1 to 3 cleared and disabled, and both
        /// action buttons off.
        /// </summary>
        public override void ResetSelections_Clicked( object sender, EventArgs e )
        {
            try {
                pickerRows[ 0 ].ClearSelectedValue();
                ClearAllValuesAndUnits( true );
                ButtonsTemplate.DisableButton( addToFav );
                ButtonsTemplate.DisableButton( getResultsButton );
            } catch {
            }
        }
        public override void GetFavourites_Clicked( object sender, EventArgs e )
        {
            try {
                // Opens the favourites list for the current tube type, passing this page's
                // favourites and tab delegates.
                Navigation.PushAsync( new ManageFavorites( false, Constants.tubeType, getFavouritesDelegate , tabButtonDelegates) );
            } catch {
            }
        }

        /// <summary>
        /// Add to favourites needs OD, weight and ID chosen; grade is not required. For example,
        /// indexes 3, 0, -1 leave it disabled.
        /// </summary>
        void CheckPickerSelectionStatus()
        {
            int od_SelectedIndex = pickerRows[ 0 ].GetSelectedIndex();
            int weight_SelectedIndex = pickerRows[ 1 ].GetSelectedIndex();
            int id_SelectedIndex = pickerRows[ 2 ].GetSelectedIndex();
            int grade_SelectedIndex = pickerRows[ 3 ].GetSelectedIndex();
            if ( od_SelectedIndex != -1 && weight_SelectedIndex != -1 && id_SelectedIndex != -1 ) {
                ButtonsTemplate.EnableButton( addToFav );
            } else {
                ButtonsTemplate.DisableButton( addToFav );
            }
        }

        /// <summary>
        /// Loops over the first three rows only (Length - 1), so grade never blocks results; a
        /// loaded favourite enables the button even when the pickers report no selection. For
        /// example, indexes 1, 4, -1 with no favourite disable it.
        /// </summary>
        void EnableGetResultsButton()
        {
            try {
                bool enableGetResultsButton = true;
                for ( int i = 0; i < pickerRows.Length - 1; i++ ) {
                    if ( pickerRows[ i ].GetSelectedIndex() == -1 ) {
                        enableGetResultsButton = false;
                        continue;
                    }
                }
                if ( enableGetResultsButton || tookFromFavourites ) {
                    ButtonsTemplate.EnableButton( getResultsButton );
                } else {
                    ButtonsTemplate.DisableButton( getResultsButton );
                }
            } catch {
            }
        }
        /// <summary>
        /// Reacts to a unit change for one field: 0 OD, 1 Weight, 2 ID, 3 Depth. Picker rows reload
        /// their lists in the new unit scale with their change events unregistered, so reloading or
        /// reselecting does not start a cascade that would clear the other rows.
        /// </summary>
        public override void uOMChanged( int index )
        {
            try {
                base.uOMChanged( index );
                int od_SelectedIndex = -1;
                string odValue = "";
                // Only positions 0 to 2 are picker rows with units; position 3 in pickerObject is
                // Grade, so the depth unit must not be written there.
                if ( index < 3 ) {
                    pickerObject[ index ].uoM = unitOfMeasureObjects[ index ].unit;
                }
                switch ( index ) {
                    #region OD
                    case 0:
                        odPickerValues = Common.GetSavedPickerValues( "OD", unitOfMeasureObjects[ 0 ].unitScale );
                        pickerRows[ 0 ].UnregisterSelectedIndexChangeEvent();
                        pickerRows[ 0 ].LoadPickerData( odPickerValues, true, false);
                        // With a favourite loaded, OD comes from the stored English value,
                        // converted through the DAL parser and ConvertToMetric for metric;
                        // otherwise it is taken from the current selection.
                        if ( tookFromFavourites ) {
                            if ( unitOfMeasureObjects[ 0 ].unitScale == Constants.englishUnit ) {
                                od = Convert.ToString( selectedFavorite.odValueEnglish);
                            } else {
                                od = Convert.ToString( UnitConversions.ConvertToMetric( capacityDAL.GetDoubleOutDia( selectedFavorite.odValueEnglish), selectedFavorite.odUnit) );
                            }
                        } else {
                            if ( pickerRows[ 0 ].GetSelectedIndex() > -1 ) {
                                od = pickerRows[ 0 ].GetSelectedValue();
                            }
                        }
                        // The label is refreshed only when the unit label is shown and there is a
                        // value to show.
                        if ( pickerRows[0].UnitLabel.IsVisible ) {
                            if ( tookFromFavourites || pickerRows[ 0 ].GetSelectedIndex() > -1 ) {
                                pickerRows[ 0 ].UpdatePickerLabel( false );
                            }
                        }
                        pickerRows[ 0 ].RegisterSelectedIndexChangeEvent();
                        break;
                    #endregion
                    #region Weight
                    case 1:
                        pickerRows[ 1 ].UnregisterSelectedIndexChangeEvent();
                        // A favourite is shown as a single value in the new unit rather than as a
                        // list selection.
                        if ( tookFromFavourites ) {
                            wt = unitOfMeasureObjects[ 1 ].unitScale == Constants.englishUnit ? Convert.ToString( selectedFavorite.weightValueEnglish ) : Convert.ToString(UnitConversions.ConvertToMetric( selectedFavorite.weightValueEnglish, selectedFavorite.weightUnit ));
                            pickerRows[ 1 ].LoadPickerData( wt );
                        } else {
                            // The selected weight is mapped to its position in the new unit's list
                            // before the list is swapped; with nothing selected the index stays -1
                            // and the picker stays blank.
                            if ( pickerRows[ 1 ].GetSelectedIndex() > -1 ) {
                                odValue = pickerRows[ 1 ].GetSelectedValue();
                                od_SelectedIndex = Common.GetNewPickerIndex(odValue, "Weight");
                            }
                            wtPickerValues = Common.GetSavedPickerValues( "Weight", unitOfMeasureObjects[ 1 ].unitScale );
                            pickerRows[ 1 ].LoadPickerData( wtPickerValues,false,false );                            
                            // Set while the change event is unregistered, so wt is updated here
                            // directly instead of through the cascade.
                            pickerRows[ 1 ].Picker.SelectedIndex = od_SelectedIndex;
                            if ( pickerRows[ 1 ].Picker.SelectedIndex > -1 ) {
                                wt = pickerRows[ 1 ].GetSelectedValue();
                                if ( pickerRows[ 1 ].UnitLabel.IsVisible ) {
                                    pickerRows[ 1 ].UpdatePickerLabel( false );
                                }
                            }
                        }
                        pickerRows[ 1 ].RegisterSelectedIndexChangeEvent();
                        break;
                    #endregion
                    #region ID
                    // Same steps as the weight case, using the ID list, ID unit scale and stored
                    // favourite ID.
                    case 2:
                        pickerRows[ 2 ].UnregisterSelectedIndexChangeEvent();
                        if ( tookFromFavourites ) {
                            id = unitOfMeasureObjects[ 2 ].unitScale == Constants.englishUnit ? Convert.ToString( selectedFavorite.idValueEnglish ) : Convert.ToString( UnitConversions.ConvertToMetric( selectedFavorite.idValueEnglish, selectedFavorite.idUnit ) );
                            pickerRows[ 2 ].LoadPickerData( id );
                        } else {
                            if ( pickerRows[ 2 ].GetSelectedIndex() > -1 ) {
                                odValue = pickerRows[ 2 ].GetSelectedValue();
                                od_SelectedIndex = Common.GetNewPickerIndex(odValue, "ID");
                            }
                            idPickerValues = Common.GetSavedPickerValues( "ID", unitOfMeasureObjects[ 2 ].unitScale );
                            pickerRows[ 2].LoadPickerData( idPickerValues,false ,false);
                            pickerRows[ 2 ].Picker.SelectedIndex = od_SelectedIndex;
                            if ( pickerRows[ 2 ].Picker.SelectedIndex > -1 ) {
                                id = pickerRows[ 2 ].GetSelectedValue();
                                if ( pickerRows[ 2 ].UnitLabel.IsVisible ) {
                                    pickerRows[ 2 ].UpdatePickerLabel( false );
                                }
                            }
                        }
                        pickerRows[ 2 ].RegisterSelectedIndexChangeEvent();
                        break;
                        #endregion
                    case 3:
                        // The depth is converted from its last unit to the new one, then the unit
                        // and label follow.
                        fieldValues[ 0 ] = Common.ConvertUnitOnUOMChange( Enums.unitType.Length, fieldValues[ 0 ], depthUnit, unitOfMeasureObjects[ 3 ].unit );
                        depthUnit = unitOfMeasureObjects[ 3 ].unit;
                        depthUnitLabel.Text = Common.CreateUnitLabelForNewEntryFields( fieldValues[ 0 ], depthUnit );
                        break;
                }
            } catch ( Exception ) { }
        }

        /// <summary>
        /// Fills every row from a stored favourite and marks tookFromFavourites, which later lets
        /// results be enabled without picker selections. English values are kept for DAL queries,
        /// and displayed values are converted to each row's current unit.
        /// </summary>
        public override void GetFavourites( FavouriteObject favouriteObject )
        {
            try {
                selectedFavorite = favouriteObject;
                tookFromFavourites = true;
                odInEnglish = selectedFavorite.odValueEnglish;
                wtInEnglish = Convert.ToString( selectedFavorite.weightValueEnglish );
                idInEnglish = Convert.ToString( selectedFavorite.idValueEnglish );
                int od_SelectedIndex = -1;
                if ( unitOfMeasureObjects[ 0 ].unitScale == Constants.englishUnit ) {
                    od = selectedFavorite.odValueEnglish;
                } else {
                    od = Convert.ToString(UnitConversions.ConvertToMetric(capacityDAL.GetDoubleOutDia(selectedFavorite.odValueEnglish), selectedFavorite.odUnit));
                }
                // Events are off while OD is selected so the OD cascade does not run and clear the
                // favourite's other values.
                pickerRows[ 0 ].UnregisterSelectedIndexChangeEvent();
                od_SelectedIndex = Common.findIndexInMetrix( od, pickerRows[ 0 ].Picker.Items );
                pickerRows[ 0 ].Picker.SelectedIndex = od_SelectedIndex;
                // When the converted OD is not among the picker items, its text is shown on the
                // label instead of a selection.
                if ( od_SelectedIndex > -1 ) {
                    pickerRows[ 0 ].UpdatePickerLabel( false );
                } else {
                    pickerRows[ 0 ].UpdatePickerLabel( od );
                }
                pickerRows[ 0 ].RegisterSelectedIndexChangeEvent();

                if (unitOfMeasureObjects[1].unitScale == Constants.englishUnit) {
                    wt = Convert.ToString(selectedFavorite.weightValueEnglish);
                } else {
                    wt = Convert.ToString(UnitConversions.ConvertToMetric(selectedFavorite.weightValueEnglish, selectedFavorite.weightUnit));
                }
                // Weight, ID and grade are loaded as single display values, not picker selections.
                pickerRows[ 1 ].LoadPickerData( wt );

                if ( unitOfMeasureObjects[ 2 ].unitScale == Constants.englishUnit ) {
                    id = Convert.ToString( selectedFavorite.idValueEnglish );
                } else {
                    id = Convert.ToString( UnitConversions.ConvertToMetric( selectedFavorite.idValueEnglish, selectedFavorite.idUnit ) );
                }
                pickerRows[ 2 ].LoadPickerData( id );

                // The grade is used as stored, with no unit conversion.
                grade = selectedFavorite.gradeValueEnglish;
                pickerRows[ 3 ].LoadPickerData( grade );

                // Starts at 1, so only the weight, ID and grade value labels are recoloured.
                for ( int i = 1; i < pickerRows.Length; i++ ) {
                    pickerRows[ i ].UnitLabel.TextColor = Color.Black;
                }
                // Enabled here because tookFromFavourites is now true, even though weight, ID and
                // grade have no selected index.
                EnableGetResultsButton();
            } catch ( Exception ) {
                return;
            }
        }
    }
}
