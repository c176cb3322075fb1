/*
 * Builds a page where the user chooses a tube type tab, then OD, weight, ID and grade from four
 * dependent pickers, and saves that combination as a favorite. The tab handlers set the shared
 * Constants.tubeType, load that type's OD options and reset the form. Choosing an OD fetches
 * options for the other three rows, and fixing a weight, ID or grade narrows the rows still open
 * through ApplicationOptionsDAL queries. On iOS that narrowing waits until the picker loses focus,
 * while other platforms narrow on each selection, so HasIndexChangedOnPicker and
 * allPreviousSelectedIndexes carry state between the focus and selection events. The add button
 * converts weight and ID back to English units, stores the favorite through Common, and refreshes
 * the caller's favorites list when it shows the same tube type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace eRedbook
{
    public class AddFavorite : ContentPage
    {
        #region Variables

        private Button navBarLeftButton;
        Label pageTitle;
        Button btnCasing;
        Button btnTubing;
        Button btnDp;
        Button btnCt;

        /// <summary>
        /// Four pickers in row order: OD (0), weight (1), ID (2), grade (3). unitLabels,
        /// rightArrows, allPreviousSelectedIndexes and pickerObject use the same index, so all of
        /// them must keep the same length and order.
        /// </summary>
        Picker[] pickersInList;
        Label[] unitLabels;
        Image[] rightArrows;

        /// <summary>
        /// Last selection index per row, recorded in PoupulatePickers and put back in
        /// FocusedPickerChanged; -1 means nothing is stored for that row.
        /// </summary>
        int[] allPreviousSelectedIndexes;

        private ApplicationOptionsDAL applicationOptionsDAL;

        List<string> odPickerValues;
        List<string> wtPickerValues;
        List<string> idPickerValues;
        List<string> gradePickerValues;
        /// <summary>
        /// Result of the most recent options query: a list of option lists whose order depends on
        /// which query produced it.
        /// </summary>
        List<List<string>> allPickers;
        List<CustomPickerRowObject> pickerObject;

        /// <summary>
        /// Read once in the constructor and passed to every options query and English-unit
        /// conversion, so a preference change only takes effect on a new page.
        /// </summary>
        string globalUnitPreference;

        private Button addFavoriteButton;
        private ListView listView;

        /// <summary>
        /// Set when a selection goes through PoupulatePickers and cleared when a picker gains
        /// focus; the iOS unfocus handler narrows the other rows only while it is true.
        /// </summary>
        private Boolean HasIndexChangedOnPicker;
        #endregion

        #region Constructor and Page preparation

        /// <summary>
        /// Callers pass the favorites page's empty-state row, its list and the tube type it shows;
        /// these are used after a save to refresh that page.
        /// </summary>
        public AddFavorite(AbsoluteLayout noFavoritesRow, ListView favouritesListView, string manageFavoritesTubeType)
        {
            /******************
            * Navigation bar *
            ******************/

            this.navBarLeftButton = new navigationBarLeftButton
            {
                Image = Constants.backButtonIcon
            };

            this.pageTitle = new Label
            {
                Text = AppResources.Add_a_Favorite,
            };

            // The built-in bar is hidden and replaced by a custom one whose height is recomputed
            // on every size change of the page.
            NavigationPage.SetHasNavigationBar(this, false);
            AbsoluteLayout navigationBar = CustomNavigationBar.CreateNavigationBar(this.navBarLeftButton, null, this.pageTitle);
            this.SizeChanged += (sender, e) => { CustomNavigationBar.ChangeNavBarHeight(this, navigationBar, pageTitle); };
            this.navBarLeftButton.Clicked += (sender, e) => { Navigation.PopAsync(); };

            /********
            * TABS *
            *********/
            this.BackgroundColor = Color.White;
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

            AbsoluteLayout customTab = TabsTemplate.CreateCustomTab(btnCasing, btnTubing, btnDp, btnCt);

            //customTab for Tubular Type selection

            /************************
            * New Favorite creation *
            ************************/

            pickersInList = new CustomPicker[4];
            // Sized for the four rows in pickerObject; the item template fills them by row index.
            unitLabels = new Label[4];
            rightArrows = new Image[4];
            allPreviousSelectedIndexes = new int[4];

            applicationOptionsDAL = new ApplicationOptionsDAL();

            odPickerValues = new List<string>();
            wtPickerValues = new List<string>();
            idPickerValues = new List<string>();
            gradePickerValues = new List<string>();
            allPickers = new List<List<string>>();

            // This preference is also used to choose the unit suffix shown in each row's label.
            globalUnitPreference = Common.GetUnitOfPreferenceFromApplicationproperties();

            // Only the OD row starts visible, with an arrow and the Select prompt; the other rows
            // stay hidden until an OD is chosen and PopulateODPicker enables them. Row colors
            // alternate grey and white.
            pickerObject = new List<CustomPickerRowObject>
            {
                new CustomPickerRowObject
                {
                    leftLabel = AppResources.OD,
                    rightLabel = AppResources.Select,
                    rightArrowOpacity = 1,
                    rowColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor),
                    isPickerVisible = true,
                    pickerList = odPickerValues,
                    pickerSelectedIndex = -1,
                    uoM = Common.GetGloballyPreferedUnit("in"),
                    isUnitVisible = true
                },
                new CustomPickerRowObject
                {
                    leftLabel = AppResources.Weight,
                    rightLabel ="",
                    rightArrowOpacity = 0,
                    rowColor = Color.White,
                    isPickerVisible = false,
                    pickerList = wtPickerValues,
                    pickerSelectedIndex = -1,
                    uoM = Common.GetGloballyPreferedUnit("lbs/ft"),
                    isUnitVisible = false
                },
                new CustomPickerRowObject
                {
                    leftLabel = AppResources.ID,
                    rightLabel ="",
                    rightArrowOpacity = 0,
                    rowColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor),
                    isPickerVisible = false,
                    pickerList = idPickerValues,
                    pickerSelectedIndex = -1,
                    uoM = Common.GetGloballyPreferedUnit("in"),
                    isUnitVisible = false
                },
                new CustomPickerRowObject
                {
                    leftLabel = AppResources.Grade,
                    rightLabel ="",
                    rightArrowOpacity = 0,
                    rowColor = Color.White,
                    isPickerVisible = false,
                    pickerList = gradePickerValues,
                    pickerSelectedIndex = -1,
                    uoM = "",
                    isUnitVisible = false
                }
            };

            // Clears every stored index to -1 before any picker exists.
            InitAllPreviousSelectedIndexes();
            // indexList counts template calls so each cell knows its row; this relies on the
            // template running once per row in order, which gives indexes 0 to 3.
            int indexList = -1;
            listView = new NonScrollableListView
            {
                ItemsSource = pickerObject,
                VerticalOptions = LayoutOptions.Start,
                ItemTemplate = new DataTemplate(() =>
                {
                    /****************
                        * ListView Cell *
                        ****************/

                    indexList++; // need to do this because ItemTemplate: new DataTemplate(() => { }), this is executed for each cell
                    Label leftLabel = CustomPickerRowTemplate.CreateCustomPickerLabel();
                    leftLabel.SetBinding(Label.TextProperty, "leftLabel");

                    // The label bound to rightLabel starts as the Select prompt for OD; later code
                    // overwrites its text directly with the chosen value and unit.
                    unitLabels[indexList] = CustomPickerRowTemplate.CreateCustomPickerUnitLabel();
                    unitLabels[indexList].SetBinding(Label.TextProperty, "rightLabel");
                    unitLabels[indexList].SetBinding(Label.IsVisibleProperty, "isUnitVisible");

                    pickersInList[indexList] = CustomPickerRowTemplate.CreateCustomPicker();
                    pickersInList[indexList].SetBinding(Picker.IsVisibleProperty, "isPickerVisible");
                    pickersInList[indexList].SetBinding(Picker.SelectedIndexProperty, "pickerSelectedIndex");

                    // Copies whatever the row's list holds when the cell is built; later loads go
                    // through Common.LoadPicker on the pickers directly.
                    var pickerList = pickerObject[indexList].pickerList;
                    foreach (var item in pickerList)
                    {
                        pickersInList[indexList].Items.Add(item);
                    }

                    // Each row's picker gets its own change handler. Only weight, ID and grade get
                    // the unfocus handler, and only on iOS, where narrowing waits until the picker
                    // closes.
                    switch (indexList)
                    {
                        case 0:
                            pickersInList[0].Focused += FocusedPickerChanged;
                            pickersInList[0].SelectedIndexChanged += ODPickerChanged;
                            break;
                        case 1:
                            pickersInList[1].SelectedIndexChanged += WeightPickerChanged;
                            pickersInList[1].Focused += FocusedPickerChanged;
                            if (Common.IsiOSTargetPlatform())
                            {
                                pickersInList[1].Unfocused += UnFocusedPickerChanged;
                            }
                            break;
                        case 2:
                            pickersInList[2].SelectedIndexChanged += IDPickerChanged;
                            pickersInList[2].Focused += FocusedPickerChanged;
                            if (Common.IsiOSTargetPlatform())
                            {
                                pickersInList[2].Unfocused += UnFocusedPickerChanged;
                            }
                            break;
                        case 3:
                            pickersInList[3].SelectedIndexChanged += GradePickerChanged;
                            pickersInList[3].Focused += FocusedPickerChanged;
                            if (Common.IsiOSTargetPlatform())
                            {
                                pickersInList[3].Unfocused += UnFocusedPickerChanged;
                            }
                            break;
                        default: break;
                    }

                    rightArrows[indexList] = CustomPickerRowTemplate.CreateRightArrow();
                    rightArrows[indexList].SetBinding(Image.OpacityProperty, "rightArrowOpacity");

                    AbsoluteLayout rowLayout = CustomPickerRowTemplate.CreateCustomPickerRowLayout(
                            leftLabel,
                            rightArrows[indexList],
                            unitLabels[indexList],
                            pickersInList[indexList]
                        );
                    rowLayout.SetBinding(AbsoluteLayout.BackgroundColorProperty, "rowColor");

                    var returnCell = new ViewCell
                    {
                        View = rowLayout
                    };

                    // Once the last row is built all four pickers exist, so the initial tab can be
                    // selected: its handler resets and loads every picker and needs all rows in
                    // place.
                    if (indexList == 3)
                    {
                        HighlightButton(manageFavoritesTubeType);
                    }
                    

                    return returnCell;
                })
            };

            listView.SeparatorColor = Color.White;
            listView.RowHeight = Constants.pickerRowHeight;
            // Sizes the non-scrolling list to fit every row; for example a row height of 44 with
            // four rows gives 44 × 4 + 2 = 178.
            this.listView.HeightRequest = listView.RowHeight * pickerObject.Count + 2; // +2 height below last row
            // Clearing the selection stops a tapped row staying highlighted; the null check skips
            // the second event that this clearing raises.
            listView.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem != null)
                {
                    this.listView.SelectedItem = null;
                }
            };

            addFavoriteButton = ButtonsTemplate.FullWidthbutton();
            addFavoriteButton.Text = AppResources.Add_Favorite;
            // The lambda captures the constructor arguments so a save can refresh the calling
            // page's list.
            addFavoriteButton.Clicked += (sender, e) => {
                AddFavoriteButton_Clicked(noFavoritesRow, favouritesListView, manageFavoritesTubeType);
            };
            // Starts disabled; EnableAddFavouriteButton turns it on once OD, weight and ID are
            // chosen.
            ButtonsTemplate.DisableButton(addFavoriteButton);
            StackLayout addFavouriteButtonLayout = ButtonsTemplate.FullWidthbuttonLayout(addFavoriteButton);

            ScrollView scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = Constants.contentBottomPadding, //without this, nothing was visible after the first listitem, cutting of the cell beyond the visible area
                Content = new StackLayout
                {
                    Spacing = Constants.zeroSpacing,
                    Children = {
                        customTab,
                        listView,
                        addFavouriteButtonLayout
                    }
                }
            };

            /*****************
             * Page assembly *
             *****************/

            this.Content = new StackLayout
            {
                Spacing = Constants.zeroSpacing,
                Children = {
                    navigationBar,
                    scrollView
                }
            };

        }

        #endregion
        #region Custom Event Handlers

        /****************************
        * Custom Event Handlers *
        ****************************/

        private void AddFavoriteButton_Clicked(AbsoluteLayout noFavoritesRow, ListView favouritesListView, string manageFavoritesTubeType)
        {
            // Any exception, for example reading the OD item with no OD selected, ends the handler
            // here with no alert and no reset of the form.
            try
            {
                // Weight and ID default to 0 when they cannot be read. The units are fixed to
                // English because every stored value is converted to English before saving.
                double weightValueFromPicker = 0;
                double idValueFromPicker = 0;
                string odValueToEnglish = "";
                double weightValueToEnglish = 0;
                double idValueToEnglish = 0;
                string odUnitToEnglish = "in";
                string weightUnitToEnglish = "lbs/ft";
                string idUnitToEnglish = "in";

                string odPickerText = pickersInList[0].Items[pickersInList[0].SelectedIndex];

                // A failed read (index -1 or a non-numeric item) leaves the weight at 0; the next
                // block then falls back to the picker's only item when it holds exactly one.
                try
                {
                    weightValueFromPicker = Convert.ToDouble(pickersInList[1].Items[pickersInList[1].SelectedIndex]);
                }
                catch (Exception) { }

                if (weightValueFromPicker == 0)
                {
                    try
                    {
                        if (pickersInList[1].Items.Count == 1)
                        {
                            weightValueFromPicker = Convert.ToDouble(pickersInList[1].Items[0]);
                        }
                    }
                    catch (Exception) { }
                }

                // Same two-step read for ID: the selected item first, then the sole item when
                // nothing valid is selected.
                try
                {
                    idValueFromPicker = Convert.ToDouble(pickersInList[2].Items[pickersInList[2].SelectedIndex]);
                }
                catch (Exception) { }

                if (idValueFromPicker == 0)
                {
                    try
                    {
                        if (pickersInList[2].Items.Count == 1)
                        {
                            idValueFromPicker = Convert.ToDouble(pickersInList[2].Items[0]);
                        }
                    }
                    catch (Exception) { }
                }
                

                // The English OD comes from a list parallel to the OD picker items, indexed by the
                // same selection, so both lists must keep the same order.
                odValueToEnglish = Common.odPickerValuesEnglish[pickersInList[0].SelectedIndex];

                try
                {
                    // Converts the displayed weight from the user's unit preference back to
                    // English; a failed conversion stores 0.
                    weightValueToEnglish = Convert.ToDouble(Common.GetEnglishPickerValue(Convert.ToString(weightValueFromPicker), globalUnitPreference, "Weight"));
                }
                catch (Exception) { }

                try
                {
                    idValueToEnglish = Convert.ToDouble(Common.GetEnglishPickerValue(Convert.ToString(idValueFromPicker), globalUnitPreference, "ID"));
                }
                catch (Exception) { }

                string gradePickerText = "";

                // Grade uses the selected item; otherwise, if the picker is still enabled and has
                // items, its first item. A grade row with no items leaves the grade empty.
                if (Common.IsValidIndexInCollection(pickersInList[3].Items, pickersInList[3].SelectedIndex))
                {
                    gradePickerText = pickersInList[3].Items[pickersInList[3].SelectedIndex];
                }
                else
                {
                    if (pickersInList[3].IsEnabled && Common.IsValidIndexInCollection(pickersInList[3].Items, 0))
                    {
                        gradePickerText = pickersInList[3].Items[0];
                    }
                }

                // The favorite is stored under the tube type of the active tab,
                // Constants.tubeType, not the one the calling page shows.
                FavouriteObject favouriteObj = new FavouriteObject
                {
                    odValueEnglish = odValueToEnglish,
                    odUnit = odUnitToEnglish,
                    weightValueEnglish = weightValueToEnglish,
                    weightUnit = weightUnitToEnglish,
                    idValueEnglish = idValueToEnglish,
                    idUnit = idUnitToEnglish,
                    gradeValueEnglish = gradePickerText,
                    tubeType = Constants.tubeType
                };

                string alertMessage = "";

                if (Common.AddFavoriteItem(favouriteObj, Constants.tubeType)) //returns true, if the given object is added as new favorite to the table
                {
                    // The calling list is refreshed only when it shows the same tube type as the
                    // new favorite; its static display list is rebuilt from the stored favorites
                    // and its checkbox list and Android index are reset.
                    if (manageFavoritesTubeType == Constants.tubeType)
                    {
                        var allFav = applicationOptionsDAL.GetFavorites(Constants.tubeType);
                        ManageFavorites.favouritesDisplayList = Common.CreateFavouritesDisplayList(allFav);
                        ManageFavorites.checkBox = new List<CustomCheckbox>();
                        ManageFavorites.listIndexAndroid = -1;

                        favouritesListView.ItemsSource = ManageFavorites.favouritesDisplayList;
                        // Example: three favorites give 40 × (3 + 3) = 240.
                        favouritesListView.HeightRequest = 40 * (ManageFavorites.favouritesDisplayList.Count + 3); // plus 3 for, row for margin/cushion below the list view row, one row (to show 3 dots on a page reload as well as extra space at the botton as to show last row in listview. its not well defined (set to 40) currently. because, the column is changed from autosize to absolute

                        noFavoritesRow.IsVisible = false;
                        favouritesListView.IsVisible = true;
                    }
                    alertMessage = Common.CreateFavoriteDisplayString(favouriteObj) + " " + Common.GetLocalizedTubeTypeName(Constants.tubeType) + " " + AppResources.Add_to_Fav;
                    // DisplayAlert is not awaited, so the form reset below runs while the alert is
                    // still on screen.
                    DisplayAlert(AppResources.Fav_Added, alertMessage, AppResources.OK);
                }
                else
                {
                    alertMessage = AppResources.Item_already_added;
                    DisplayAlert(AppResources.Fav_Already_Added, alertMessage, AppResources.OK);
                }
                // The form is cleared after both outcomes, so the next favorite starts from an
                // empty OD selection.
                ResetSelections_Clicked(null, null);
            }
            catch (Exception)
            {

            }
        }

        private void ODPickerChanged(object sender, EventArgs e)
        {
            // Resets set the index to -1 and raise this event; those calls are ignored here. A new
            // OD makes earlier choices in the other rows meaningless, so their stored indexes are
            // cleared.
            if (pickersInList[0].SelectedIndex != -1)
            {
                InitAllPreviousSelectedIndexes();
                PoupulatePickers(0);
            }
        }
        private void WeightPickerChanged(object sender, EventArgs e)
        {
            // -1 from a reset or reload is ignored, so only real selections reach
            // PoupulatePickers.
            if (pickersInList[1].SelectedIndex != -1)
            {
                PoupulatePickers(1);
            }
        }
        private void IDPickerChanged(object sender, EventArgs e)
        {
            if (pickersInList[2].SelectedIndex != -1)
            {
                PoupulatePickers(2);
            }
        }
        private void GradePickerChanged(object sender, EventArgs e)
        {
            if (pickersInList[3].SelectedIndex != -1)
            {
                PoupulatePickers(3);
            }
        }

        /// <summary>
        /// On iOS this runs when a picker closes. It does the narrowing that PoupulatePickers skips
        /// on that platform, but only when a selection was made since the picker gained focus.
        /// </summary>
        private void UnFocusedPickerChanged(object sender, FocusEventArgs eventArgs)
        {
            if (Common.IsiOSTargetPlatform()) {
                if (HasIndexChangedOnPicker) {
                    var isFocused = eventArgs.IsFocused;
                    if (!isFocused) { //isFocused will be false when we click on done button in iOS Picker, and since events have lost there focus
                        Picker picker = (Picker)sender;
                        int index = -1;
                        // Finds the sender's row by reference; a picker not in the array leaves
                        // index -1 and nothing happens.
                        for (int i = 0; i < pickersInList.Length; i++) {
                            if (picker.Equals(pickersInList[i])) {
                                index = i;
                                break;
                            }
                        }
                        if (index != -1) {

                            string wt = "";
                            string id = "";
                            string grade = "";
                            string wtInEnglish = "";
                            string idInEnglish = "";
                            string odInEnglish = "";

                            if (Common.IsValidIndexInCollection(pickersInList[0].Items, pickersInList[0].SelectedIndex)) {
                                odInEnglish = Common.odPickerValuesEnglish[pickersInList[0].SelectedIndex];
                            }

                            // The empty strings are placeholders: each Populate method reads the
                            // current picker values itself, and only the English OD is passed
                            // through.
                            switch (index) {
                                case 1:
                                    PopulateWeightPicker(wt, wtInEnglish, id, idInEnglish, grade, odInEnglish);
                                    break;
                                case 2:
                                    PopulateIDPicker(wt, wtInEnglish, id, idInEnglish, grade, odInEnglish);
                                    break;
                                case 3:
                                    PopulateGradePicker(wt, wtInEnglish, id, idInEnglish, grade, odInEnglish);
                                    break;
                                default: break;
                            }
                            // Runs after the narrowing, when every single-option row has been
                            // given its value.
                            EnableAddFavouriteButton();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs when a picker opens: clears the change flag, then puts back the index stored for
        /// that row without running its change handler.
        /// </summary>
        private void FocusedPickerChanged(object sender, FocusEventArgs eventArgs)
        {
            HasIndexChangedOnPicker = false;
            var isFocused = eventArgs.IsFocused;
            if (isFocused) { //isFocused will be true when picker becomes active
                Picker picker = (Picker)sender;
                int index = -1;
                for (int i = 0; i < pickersInList.Length; i++) {
                    if (picker.Equals(pickersInList[i])) {
                        index = i;
                        break;
                    }
                }
                if (index != -1) {
                    int previousSelectedIndex = allPreviousSelectedIndexes[index];
                    // Only a stored index inside the picker's current items is restored. For
                    // weight, ID and grade a stored 0 leaves the picker at -1, while OD restores
                    // any stored index.
                    if (previousSelectedIndex != -1 && previousSelectedIndex < (picker.Items.Count)) {
                        // The handler is detached first so these assignments do not start
                        // PoupulatePickers; a new delegate for the same method and target removes
                        // the one attached earlier.
                        EventHandler eventHandler = selectedIndexChangedHandlerForPicker(index);
                        picker.SelectedIndexChanged -= eventHandler;
                        // Going through -1 makes the next assignment a change of value even when
                        // the picker already holds that index.
                        picker.SelectedIndex = -1;
                        if (index == 0) {
                            picker.SelectedIndex = previousSelectedIndex;
                        } else if (previousSelectedIndex > 0) {
                            picker.SelectedIndex = previousSelectedIndex;
                        }
                        picker.SelectedIndexChanged += eventHandler;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a row index to a delegate for its change handler; an index outside 0 to 3 returns
        /// null.
        /// </summary>
        private EventHandler selectedIndexChangedHandlerForPicker(int index) {
            EventHandler eventHandler = null;
            switch (index) {
                case 0:
                    eventHandler = new EventHandler(ODPickerChanged);
                    break;
                case 1:
                    eventHandler = new EventHandler(WeightPickerChanged);
                    break;
                case 2:
                    eventHandler = new EventHandler(IDPickerChanged);
                    break;
                case 3:
                    eventHandler = new EventHandler(GradePickerChanged);
                    break;
                default:
                    break;
            }
            return eventHandler;
        }

        /// <summary>
        /// Shared step after a real selection: marks the change for the iOS unfocus handler, stores
        /// the index for FocusedPickerChanged, and reads the OD that every options query needs.
        /// </summary>
        private void PoupulatePickers(int index)
        {
            HasIndexChangedOnPicker = true;
            allPreviousSelectedIndexes[index] = pickersInList[index].SelectedIndex; //to persist other pickers previous selected index

            string od = "";
            string wt = "";
            string id = "";
            string grade = "";
            string wtInEnglish = "";
            string idInEnglish = "";
            string odInEnglish = "";

            // With no valid OD selection both OD strings stay empty.
            if (Common.IsValidIndexInCollection(pickersInList[0].Items, pickersInList[0].SelectedIndex))
            {
                od = pickersInList[0].Items[pickersInList[0].SelectedIndex];
                odInEnglish = Common.odPickerValuesEnglish[pickersInList[0].SelectedIndex];
            }

            switch (index)
            {
                case 0:
                    PopulateODPicker(wt, wtInEnglish, id, idInEnglish, grade, odInEnglish, od);
                    break;
                case 1:
                    // Other platforms narrow at once; iOS only updates the label now and narrows
                    // in UnFocusedPickerChanged when the picker closes.
                    if (!Common.IsiOSTargetPlatform()) {
                        PopulateWeightPicker(wt, wtInEnglish, id, idInEnglish, grade, odInEnglish);
                    }
                    else
                    {
                        UpdatePickerLabel(1);
                    }
                    break;
                case 2:
                    if (!Common.IsiOSTargetPlatform()) {
                        PopulateIDPicker(wt, wtInEnglish, id, idInEnglish, grade, odInEnglish);
                    }
                    else
                    {
                        UpdatePickerLabel(2);
                    }
                    break;
                case 3:
                    if (!Common.IsiOSTargetPlatform()) {
                        PopulateGradePicker(wt, wtInEnglish, id, idInEnglish, grade, odInEnglish);
                    }
                    else
                    {
                        UpdatePickerLabel(3);
                    }
                    break;
                default:
                    break;
            }
            // Checked after every selection; it can only switch the button on.
            EnableAddFavouriteButton();
        }
        /// <summary>
        /// A new OD restarts the form: the other rows are cleared and reloaded with every option
        /// for that OD and tube type.
        /// </summary>
        private void PopulateODPicker(string wt, string wtInEnglish, string id, string idInEnglish, string grade, string odInEnglish, string od)
        {

            ClearAllValuesAndUnits();

            CreateUnitLabelText(pickerObject[0], od, 0);            

            // The result holds weight, ID and grade lists in that order; the same preference is
            // passed for both unit arguments.
            allPickers = applicationOptionsDAL.GetAllPickerOptionsForOD(Constants.tubeType, odInEnglish, globalUnitPreference, globalUnitPreference);

            for (int i = 1; i < pickersInList.Length; i++)
	        {
                Common.ClearPicker(pickersInList[i]);
	        }

            // All arrows are shown, OD's included; rows with a single option hide theirs again in
            // DisablePicker.
            foreach (var arrow in rightArrows)
            {
                arrow.Opacity = 1;
	        }

            wtPickerValues = allPickers[0];
            idPickerValues = allPickers[1];
            gradePickerValues = allPickers[2];

            Common.LoadPicker(pickersInList[1], wtPickerValues);
            Common.LoadPicker(pickersInList[2], idPickerValues);
            Common.LoadPicker(pickersInList[3], gradePickerValues);

            // A row with exactly one option is disabled, and DisablePicker selects that option.
            // Example: if the OD has only one weight, the weight row shows that value fixed in
            // black.
            if (wtPickerValues.Count == 1)
            {
                DisablePicker(1);
            }
            else
            {
                EnablePicker(1);
            }
            if (idPickerValues.Count == 1)
            {
                DisablePicker(2);
            }
            else
            {
                EnablePicker(2); ;
            }
            // Grade is also fixed when empty. With exactly one grade, that grade is applied at
            // once, narrowing weight and ID the way a user choice would.
            if (gradePickerValues.Count == 1 || gradePickerValues.Count == 0)
            {
                DisablePicker(3);

                if (gradePickerValues.Count == 1) // only 1 valueavailable in picker, so
                {
                    PopulateGradePicker(wt, wtInEnglish, id, idInEnglish, grade, odInEnglish);
                }
            }
            else
            {
                EnablePicker(3);
            }
            // A new OD clears the earlier choices, so the add button waits for new ones.
            ButtonsTemplate.DisableButton(addFavoriteButton);
        }

        /// <summary>
        /// Fixes the chosen weight and narrows the ID and grade rows to options matching the OD,
        /// the weight and any ID or grade already fixed.
        /// </summary>
        private void PopulateWeightPicker(string wt, string wtInEnglish, string id, string idInEnglish, string grade, string odInEnglish)
        {
            // Each value comes from the selection, else the sole item, else empty. Weight and ID
            // are converted to English for the query, while grade is used as displayed.
            if (Common.IsValidIndexInCollection(pickersInList[1].Items, pickersInList[1].SelectedIndex)) // that is if user has selected item from dropdown
            {
                wt = pickersInList[1].Items[pickersInList[1].SelectedIndex];
                wtInEnglish = Common.GetEnglishPickerValue(wt, globalUnitPreference, "Weight");
            }
            else //if the user didnt' select anything and tries to proceed
            {
                if (pickersInList[1].Items.Count == 1)
                {
                    wt = pickersInList[1].Items[0];
                    wtInEnglish = Common.GetEnglishPickerValue(wt, globalUnitPreference, "Weight");
                }
                else //when the picker is empty
                {
                    wt = "";
                    wtInEnglish = "";
                }
            }
            if (Common.IsValidIndexInCollection(pickersInList[2].Items, pickersInList[2].SelectedIndex)) // that is if user has selected item from dropdown
            {
                id = pickersInList[2].Items[pickersInList[2].SelectedIndex];
                idInEnglish = Common.GetEnglishPickerValue(id, globalUnitPreference, "ID");
            }
            else //if the user didnt' select anything and tries to proceed
            {
                if (pickersInList[2].Items.Count == 1)
                {
                    id = pickersInList[2].Items[0];
                    idInEnglish = Common.GetEnglishPickerValue(id, globalUnitPreference, "ID");
                }
                else //when the picker is empty
                {
                    id = "";
                    idInEnglish = "";
                }
            }
            if (Common.IsValidIndexInCollection(pickersInList[3].Items, pickersInList[3].SelectedIndex))
            {
                grade = pickersInList[3].Items[pickersInList[3].SelectedIndex];
            }
            else
            {
                if (pickersInList[3].Items.Count == 1)
                {
                    grade = pickersInList[3].Items[0];
                }
                else
                {
                    grade = "";
                }
            }

            // Shows the fixed weight. The handler is detached before DisablePicker because that
            // call can set SelectedIndex, which would otherwise run this path again.
            CreateUnitLabelText(pickerObject[1], wt, 1);
            pickersInList[1].SelectedIndexChanged -= WeightPickerChanged;
            DisablePicker(1);

            // The result holds ID options, then grade options.
            allPickers = applicationOptionsDAL.GetAllPickerOptionsForWeight(Constants.tubeType, odInEnglish, wtInEnglish, idInEnglish, grade, globalUnitPreference);

            idPickerValues = allPickers[0];
            gradePickerValues = allPickers[1];

            // Only rows still open are reloaded; a disabled row already holds a fixed value and
            // keeps it.
            if (pickersInList[2].IsEnabled)
            {
                Common.LoadPicker(pickersInList[2], idPickerValues);
                // With one option the handler is detached before disabling, so the automatic
                // selection in DisablePicker does not start another narrowing pass.
                if (idPickerValues.Count == 1)
                {
                    pickersInList[2].SelectedIndexChanged -= IDPickerChanged;
                    DisablePicker(2);
                }
                else
                {
                    EnablePicker(2);
                }

            }
            if (pickersInList[3].IsEnabled)
            {
                Common.LoadPicker(pickersInList[3], gradePickerValues);
                // Grade is fixed with zero or one option, matching the rule in PopulateODPicker.
                if (gradePickerValues.Count == 1 || gradePickerValues.Count == 0)
                {
                    pickersInList[3].SelectedIndexChanged -= GradePickerChanged;
                    DisablePicker(3);
                }
                else
                {
                    EnablePicker(3);
                }
            }
        }

        /// <summary>
        /// Same steps as PopulateWeightPicker, but the ID is fixed and the weight and grade rows
        /// are narrowed.
        /// </summary>
        private void PopulateIDPicker(string wt, string wtInEnglish, string id, string idInEnglish, string grade, string odInEnglish)
        {
            if (Common.IsValidIndexInCollection(pickersInList[1].Items, pickersInList[1].SelectedIndex)) // that is if user has selected item from dropdown
            {
                wt = pickersInList[1].Items[pickersInList[1].SelectedIndex];
                wtInEnglish = Common.GetEnglishPickerValue(wt, globalUnitPreference, "Weight");
            }
            else //if the user didnt' select anything and tries to proceed
            {
                if (pickersInList[1].Items.Count == 1)
                {
                    wt = pickersInList[1].Items[0];
                    wtInEnglish = Common.GetEnglishPickerValue(wt, globalUnitPreference, "Weight");
                }
                else //when the picker is empty
                {
                    wt = "";
                    wtInEnglish = "";
                }
            }
            if (Common.IsValidIndexInCollection(pickersInList[2].Items, pickersInList[2].SelectedIndex)) // that is if user has selected item from dropdown
            {
                id = pickersInList[2].Items[pickersInList[2].SelectedIndex];
                idInEnglish = Common.GetEnglishPickerValue(id, globalUnitPreference, "ID");
            }
            else //if the user didnt' select anything and tries to proceed
            {
                if (pickersInList[2].Items.Count == 1)
                {
                    id = pickersInList[2].Items[0];
                    idInEnglish = Common.GetEnglishPickerValue(id, globalUnitPreference, "ID");
                }
                else //when the picker is empty
                {
                    id = "";
                    idInEnglish = "";
                }
            }
            if (Common.IsValidIndexInCollection(pickersInList[3].Items, pickersInList[3].SelectedIndex))
            {
                grade = pickersInList[3].Items[pickersInList[3].SelectedIndex];
            }
            else
            {
                if (pickersInList[3].Items.Count == 1)
                {
                    grade = pickersInList[3].Items[0];
                }
                else
                {
                    grade = "";
                }
            }

            // Shows the fixed ID and detaches its handler before disabling, for the same reason as
            // in the weight path.
            CreateUnitLabelText(pickerObject[2], id, 2);
            pickersInList[2].SelectedIndexChanged -= IDPickerChanged;
            DisablePicker(2);

            // Argument order differs from the weight query: ID comes before weight. The result
            // holds weight options, then grade options.
            allPickers = applicationOptionsDAL.GetAllPickerOptionsForID(Constants.tubeType, odInEnglish, idInEnglish, wtInEnglish, grade, globalUnitPreference);

            wtPickerValues = allPickers[0];
            gradePickerValues = allPickers[1];

            if (pickersInList[1].IsEnabled)
            {
                Common.LoadPicker(pickersInList[1], wtPickerValues);
                if (wtPickerValues.Count == 1)
                {
                    pickersInList[1].SelectedIndexChanged -= WeightPickerChanged;
                    DisablePicker(1);
                }
                else
                {
                    EnablePicker(1);
                }
            }
            if (pickersInList[3].IsEnabled)
            {
                Common.LoadPicker(pickersInList[3], gradePickerValues);
                if (gradePickerValues.Count == 1 || gradePickerValues.Count == 0)
                {
                    pickersInList[3].SelectedIndexChanged -= GradePickerChanged;
                    DisablePicker(3);
                }
                else
                {
                    EnablePicker(3);
                }
            }
        }

        /// <summary>
        /// Same steps again with grade fixed; the weight and ID rows are narrowed.
        /// </summary>
        private void PopulateGradePicker(string wt, string wtInEnglish, string id, string idInEnglish, string grade, string odInEnglish)
        {
            if (Common.IsValidIndexInCollection(pickersInList[1].Items, pickersInList[1].SelectedIndex)) // that is if user has selected item from dropdown
            {
                wt = pickersInList[1].Items[pickersInList[1].SelectedIndex];
                wtInEnglish = Common.GetEnglishPickerValue(wt, globalUnitPreference, "Weight");
            }
            else //if the user didnt' select anything and tries to proceed
            {
                if (pickersInList[1].Items.Count == 1)
                {
                    wt = pickersInList[1].Items[0];
                    wtInEnglish = Common.GetEnglishPickerValue(wt, globalUnitPreference, "Weight");
                }
                else //when the picker is empty
                {
                    wt = "";
                    wtInEnglish = "";
                }
            }
            if (Common.IsValidIndexInCollection(pickersInList[2].Items, pickersInList[2].SelectedIndex)) // that is if user has selected item from dropdown
            {
                id = pickersInList[2].Items[pickersInList[2].SelectedIndex];
                idInEnglish = Common.GetEnglishPickerValue(id, globalUnitPreference, "ID");
            }
            else //if the user didnt' select anything and tries to proceed
            {
                if (pickersInList[2].Items.Count == 1)
                {
                    id = pickersInList[2].Items[0];
                    idInEnglish = Common.GetEnglishPickerValue(id, globalUnitPreference, "ID");
                }
                else //when the picker is empty
                {
                    id = "";
                    idInEnglish = "";
                }
            }
            if (Common.IsValidIndexInCollection(pickersInList[3].Items, pickersInList[3].SelectedIndex))
            {
                grade = pickersInList[3].Items[pickersInList[3].SelectedIndex];
            }
            else
            {
                if (pickersInList[3].Items.Count == 1)
                {
                    grade = pickersInList[3].Items[0];
                }
                else
                {
                    grade = "";
                }
            }

            CreateUnitLabelText(pickerObject[3], grade, 3);
            pickersInList[3].SelectedIndexChanged -= GradePickerChanged;
            DisablePicker(3);

            // Grade comes before weight and ID here, and the unit preference is passed twice; the
            // result holds weight options, then ID options.
            allPickers = applicationOptionsDAL.GetAllPickerOptionsForGrade(Constants.tubeType, odInEnglish, grade, wtInEnglish, idInEnglish, globalUnitPreference, globalUnitPreference);

            wtPickerValues = allPickers[0];
            idPickerValues = allPickers[1];

            // Grade is not reloaded here, since it is the row being fixed.
            if (pickersInList[1].IsEnabled)
            {
                Common.LoadPicker(pickersInList[1], wtPickerValues);
                if (wtPickerValues.Count == 1)
                {
                    pickersInList[1].SelectedIndexChanged -= WeightPickerChanged;
                    DisablePicker(1);
                }
                else
                {
                    EnablePicker(1);
                }
            }
            if (pickersInList[2].IsEnabled)
            {
                Common.LoadPicker(pickersInList[2], idPickerValues);
                if (idPickerValues.Count == 1)
                {
                    pickersInList[2].SelectedIndexChanged -= IDPickerChanged;
                    DisablePicker(2);
                }
                else
                {
                    EnablePicker(2);
                }
            }
        }

        /// <summary>
        /// Also called from ResetSelections_Clicked. It re-attaches the change handlers for weight,
        /// ID and grade, which the Populate methods detach when they fix a row.
        /// </summary>
        private void ClearAllValuesAndUnits() // Called when in case selects another OD from OD picker. We have to clear out everything other pickers and unit labels in the view
        {
            for (int i = 1; i < unitLabels.Length; i++)
            {
                unitLabels[i].IsVisible = false;
            }
            unitLabels[0].Text = AppResources.Select;
            pickersInList[1].SelectedIndexChanged += WeightPickerChanged;
            pickersInList[2].SelectedIndexChanged += IDPickerChanged;
            pickersInList[3].SelectedIndexChanged += GradePickerChanged;
        }

        /// <summary>
        /// -1 marks "no stored index" for every row, which FocusedPickerChanged skips.
        /// </summary>
        private void InitAllPreviousSelectedIndexes()
        {
            for (int i = 0; i < allPreviousSelectedIndexes.Length; i++)
            {
                allPreviousSelectedIndexes[i] = -1;
            }
        }

        /// <summary>
        /// Writes "value unit" into the row's label with spaces removed from the unit; for example
        /// value 7 with unit "lbs / ft" gives "7 lbs/ft". A row with no unit, such as grade, shows
        /// the value alone.
        /// </summary>
        private void CreateUnitLabelText(CustomPickerRowObject pickerObj, string value, int index)
        {
            var unit = pickerObj.uoM.Replace(" ", "");
            string finalUnitStr;
            if (unit.Equals(""))
            {
                finalUnitStr = value;
            }
            else
            {
                finalUnitStr = value + " " + unit;
            }
            unitLabels[index].Text = finalUnitStr;
            unitLabels[index].IsVisible = true;
        }

        /// <summary>
        /// Label update used on iOS while the picker is still open: -1 shows the Select prompt, and
        /// a valid index shows the value with its unit. Errors are swallowed.
        /// </summary>
        private void UpdatePickerLabel(int index)
        {
            try
            {
                if (pickersInList[index].SelectedIndex == -1)
                {
                    unitLabels[index].Text = AppResources.Select;
                }
                else
                {
                    if (Common.IsValidIndexInCollection(pickersInList[index].Items, pickersInList[index].SelectedIndex)) {
                        var selectedValue = pickersInList[index].Items[pickersInList[index].SelectedIndex];
                        CreateUnitLabelText(pickerObject[index], selectedValue, index);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Marks a row as fixed: hidden picker, no arrow and a black label. Setting SelectedIndex
        /// to 0 for a single item raises the row's change handler if it is attached, which is why
        /// callers detach it first.
        /// </summary>
        private void DisablePicker(int index) // Disables a picker and also clears the unit label beside that
        {
            try
            {
                if (pickersInList[index].Items.Count == 1)
                {
                    pickersInList[index].SelectedIndex = 0; // select the only available value (pickers visisble row will still be hidden)
                }
                pickersInList[index].SetValue(IsVisibleProperty, false);
                pickersInList[index].IsEnabled = false;
                rightArrows[index].Opacity = 0;
                unitLabels[index].TextColor = Color.Black;
                // An empty row shows a blank label; otherwise the label shows the selected value
                // with its unit, or keeps its old text when nothing valid is selected.
                if (pickersInList[index].Items.Count == 0) // i.e when values from picker are not loaded
                {
                    unitLabels[index].Text = "";
                }
                else {
                    if (Common.IsValidIndexInCollection(pickersInList[index].Items, pickersInList[index].SelectedIndex))
                    {
                        var selectedValue = pickersInList[index].Items[pickersInList[index].SelectedIndex];
                        CreateUnitLabelText(pickerObject[index], selectedValue, index);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Marks a row as open: visible picker, arrow and blue label, with the Select prompt until
        /// a value is chosen.
        /// </summary>
        private void EnablePicker(int index) // Enables a picker and also updates the unit label beside that
        {
            try
            {
                pickersInList[index].SetValue(IsVisibleProperty, true);
                pickersInList[index].IsEnabled = true;
                rightArrows[index].Opacity = 1;
                unitLabels[index].TextColor = Color.FromHex(Constants.pickeritemBlueColor);
                if (pickersInList[index].SelectedIndex == -1)
                {
                    unitLabels[index].Text = AppResources.Select;
                }
                else
                {
                    if (Common.IsValidIndexInCollection(pickersInList[index].Items, pickersInList[index].SelectedIndex))
                    {
                        var selectedValue = pickersInList[index].Items[pickersInList[index].SelectedIndex];
                        CreateUnitLabelText(pickerObject[index], selectedValue, index);
                    }
                }
                unitLabels[index].IsVisible = true;
            }
            catch
            {

            }
            
        }

        /// <summary>
        /// Each tab handler sets the shared Constants.tubeType, which the options queries and the
        /// save read, then loads that type's OD options into a freshly reset form. The reset runs
        /// before the OD load so stale weight, ID and grade rows are gone first.
        /// </summary>
        private void BtnCasing_Clicked(object sender, EventArgs e)
        {
            Constants.tubeType = Constants.Casing_TubeType;
            odPickerValues = applicationOptionsDAL.GetODpickerOptions(Constants.tubeType, globalUnitPreference);
            Common.HighlightButton(btnCasing, btnCasing, btnTubing, btnDp, btnCt);
            ResetSelections_Clicked(null, null);
            Common.LoadPicker(pickersInList[0], odPickerValues);
            CheckForItemsAvailability(pickersInList[0], listView);
        }
        /// <summary>
        /// Same sequence for tubing. The first argument to Common.HighlightButton is the chosen
        /// tab, followed by all four tabs in fixed order.
        /// </summary>
        private void BtnTubing_Clicked(object sender, EventArgs e)
        {
            Constants.tubeType = Constants.Tubing_TubeType;
            odPickerValues = applicationOptionsDAL.GetODpickerOptions(Constants.tubeType, globalUnitPreference);
            Common.HighlightButton(btnTubing, btnCasing, btnTubing, btnDp, btnCt);
            ResetSelections_Clicked(null, null);
            Common.LoadPicker(pickersInList[0], odPickerValues);
            CheckForItemsAvailability(pickersInList[0], listView);
        }
        private void BtnCt_Clicked(object sender, EventArgs e)
        {
            Constants.tubeType = Constants.CT_TubeType;
            odPickerValues = applicationOptionsDAL.GetODpickerOptions(Constants.tubeType, globalUnitPreference);
            Common.HighlightButton(btnCt, btnCasing, btnTubing, btnDp, btnCt);
            ResetSelections_Clicked(null, null);
            Common.LoadPicker(pickersInList[0], odPickerValues);
            CheckForItemsAvailability(pickersInList[0], listView);
        }
        private void BtnDp_Clicked(object sender, EventArgs e)
        {
            Constants.tubeType = Constants.DP_TubeType;
            odPickerValues = applicationOptionsDAL.GetODpickerOptions(Constants.tubeType, globalUnitPreference);
            Common.HighlightButton(btnDp, btnCasing, btnTubing, btnDp, btnCt);
            ResetSelections_Clicked(null, null);
            Common.LoadPicker(pickersInList[0], odPickerValues);
            CheckForItemsAvailability(pickersInList[0], listView);
        }

        /// <summary>
        /// Returns the form to its state right after a tab switch: no selections; weight, ID and
        /// grade hidden, disabled and emptied; handlers re-attached; stored indexes cleared; add
        /// button off. The OD picker keeps its items.
        /// </summary>
        private void ResetSelections_Clicked(object sender, EventArgs e)
        {
            var pickers = pickersInList;
            // Setting -1 raises each attached change handler, and those handlers return early on
            // -1.
            foreach (var picker in pickers)
            {
                picker.SelectedIndex = -1;
            }
            for (int i = 1; i < pickers.Length; i++)
            {
                pickersInList[i].SetValue(IsVisibleProperty, false);
                pickersInList[i].IsEnabled = false;
                rightArrows[i].Opacity = 0;
                // Items are cleared only after the index is set to -1, so no picker is left
                // pointing past its items.
                pickersInList[i].Items.Clear();
            }
            ClearAllValuesAndUnits();
            InitAllPreviousSelectedIndexes();
            ButtonsTemplate.DisableButton(addFavoriteButton);
        }

        /// <summary>
        /// Requires selections on OD, weight and ID only; grade may stay unselected. It only
        /// enables the button: for example OD 2, weight 0, ID -1 leaves it as it was.
        /// </summary>
        private void EnableAddFavouriteButton()
        {
            bool allPickersValid = true;
            // Length - 1 = 3, so i runs 0, 1, 2 and skips the grade row.
            for (int i = 0; i < (pickersInList.Length - 1); i++)
            {
                if (pickersInList[i].SelectedIndex == -1)
                {
                    allPickersValid = false;
                    break;
                }
            }
            if (allPickersValid)
            {
                ButtonsTemplate.EnableButton(addFavoriteButton);
            }
        }

        /// <summary>
        /// When the tube type has no OD options and Constants.showOnlyAPIFlag is set, hides the OD
        /// picker and makes selecting the first row show a no-items alert; otherwise it removes
        /// that alert.
        /// </summary>
        private void CheckForItemsAvailability(Picker picker, ListView listView = null, View odRow = null)
        {
            TapGestureRecognizer tgr = new TapGestureRecognizer();
            tgr.Tapped += (sender, e) =>
            {
                DisplayAlert(AppResources.No_Items, AppResources.No_Parts, AppResources.OK);
            };

            if (odPickerValues.Count == 0 && Constants.showOnlyAPIFlag)
            {
                picker.IsVisible = false;
                picker.IsEnabled = false;
                if (listView != null)
                {
                    // Removing before adding keeps a single subscription however many times a tab
                    // is chosen.
                    listView.ItemSelected -= ShowNoItemsAlert;
                    listView.ItemSelected += ShowNoItemsAlert;
                }
                if (odRow != null) {
                    odRow.GestureRecognizers.Remove(tgr);
                    odRow.GestureRecognizers.Add(tgr);
                }                
            }
            else
            {
                if (listView != null)
                {
                    listView.ItemSelected -= ShowNoItemsAlert;
                }
                if (odRow != null) {
                    odRow.GestureRecognizers.Remove(tgr);
                }
            }
        }

        /// <summary>
        /// The sender's ItemsSource is cast back to the row list; the alert appears only when the
        /// OD row is the one selected.
        /// </summary>
        private void ShowNoItemsAlert(object sender, SelectedItemChangedEventArgs e)
        {
            var listItemSource = (List<CustomPickerRowObject>)((NonScrollableListView)sender).ItemsSource;
            if (e.SelectedItem == listItemSource[0]) // if the 1st row in the list is selected
            {
                DisplayAlert(AppResources.No_Items, AppResources.No_Parts, AppResources.OK);
            }
        }

        /// <summary>
        /// Opens the page on the caller's tube type by running the matching tab's click handler; an
        /// unknown type leaves every tab unselected and the OD picker empty.
        /// </summary>
        private void HighlightButton(string tubeType)
        {
            switch (tubeType)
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
                default: break;
            }
        }

        #endregion
    }
}
