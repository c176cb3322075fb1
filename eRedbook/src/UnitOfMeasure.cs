/*
 * Builds a settings page with one picker row per unit-of-measure item, letting the user switch
 * each item between an English and a metric scale. The constructor first calls layoutViews, which
 * creates the navigation bar and the row models, and then pickerRows, whose item template reads
 * those models by position. The template fills the fixed four-slot picker, label and arrow arrays
 * in the order it is invoked, so every array index lines up with pickerObjects and pageItems.
 * Changing a picker only updates that row's unit label. Save writes the scales and units back into
 * the items, pops the page and passes each changed row's index to the callback.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace eRedbook
{
    public class UnitOfMeasure : ContentPage
    {
        //Toolbar
        Button navBarLeftButton;
        Button navBarRightButton;
        Label pageTitle;

        /// <summary>
        /// Slots are filled by the item template in creation order, so slot i belongs to
        /// pageItems[i]; SaveUnitPreferences reads the selections back by that index.
        /// </summary>
        Picker[] pickersInList;
        Label[] unitLabels;
        Image[] rightArrows;
        List<CustomPickerRowObject> pickerObjects;

        /// <summary>
        /// Holds the colour of the row being built, and is only used while layoutViews builds the
        /// row models.
        /// </summary>
        Color rowColor;

        /// <summary>
        /// A snapshot of each row's starting picker index, which SaveUnitPreferences compares
        /// against to decide which rows changed.
        /// </summary>
        List<int> oldSelectedIndices;

        public UnitOfMeasure(List<UnitOfMeasureObject> pageItems, uOMCallBackDelegate uomCallBackDelegate)
        {
            navBarLeftButton = new navigationBarLeftButton { Text = "Cancel" };
            navBarRightButton = new navigationBarRightButton { Text = "Save" };
            pageTitle = new Label { Text = AppResources.Unit_of_Measure };

            pickersInList = new CustomPicker[4];
            unitLabels = new Label[4];
            rightArrows = new Image[4];
            pickerObjects = new List<CustomPickerRowObject>();
            oldSelectedIndices = new List<int>();

            NavigationPage.SetHasNavigationBar(this, false);

            // This must run before pickerRows, because the item template reads pickerObjects by
            // index.
            var navigationBar = layoutViews(pageItems, uomCallBackDelegate);

            pickerRows(pageItems, navigationBar);

        }

        AbsoluteLayout layoutViews(List<UnitOfMeasureObject> pageItems, uOMCallBackDelegate uomCallBackDelegate)
        {

            var navigationBar = CustomNavigationBar.CreateNavigationBar(navBarLeftButton, navBarRightButton, pageTitle);
            // Recomputes the navigation bar height whenever the page is resized.
            this.SizeChanged += (object sender, EventArgs e) => { CustomNavigationBar.ChangeNavBarHeight(this, navigationBar, pageTitle); };
            // Cancel pops the page without writing anything back to the items or invoking the
            // callback.
            navBarLeftButton.Clicked += (sender, e) => { Navigation.PopAsync(); };

            navBarRightButton.Clicked += (sender, e) => { SaveUnitPreferences(pageItems, uomCallBackDelegate); };

            BackgroundColor = Color.White;

            // Alternates the row backgrounds: the first row is grey, the second white, the third
            // grey again, and so on.
            bool flip = true;
            foreach (UnitOfMeasureObject uom in pageItems)
            {
                if (flip)
                {
                    rowColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor);
                    flip = false;
                }
                else
                {
                    rowColor = Color.White;
                    flip = true;
                }
                List<string> filledPickerList = Common.unitOfMeasurePickerList(uom.unit, uom.unitScale);
                // Index 0 means the English scale and index 1 any other scale, which is the same
                // mapping SaveUnitPreferences reverses. The unit label starts as the item's
                // current unit.
                pickerObjects.Add(new CustomPickerRowObject { leftLabel = uom.name, rightLabel = uom.unit, rightArrowOpacity = 1.0, rowColor = rowColor, isPickerVisible = true, pickerList = filledPickerList, pickerSelectedIndex = (uom.unitScale == Constants.englishUnit ? 0 : 1), uoM = uom.unit, isUnitVisible = true });
            }

            // Save the selected Index values for comparison later
            foreach (CustomPickerRowObject customPickerRowObject in pickerObjects)
            {
                oldSelectedIndices.Add(customPickerRowObject.pickerSelectedIndex);
            }

            return navigationBar;
        }

        void pickerRows(List<UnitOfMeasureObject> pageItems, AbsoluteLayout navigationBar)
        {
            // The counter starts at -1 so the first template call uses slot 0. Each call then
            // claims the next slot, which ties slot numbers to the order in which the list view
            // builds its cells.
            int indexList = -1;
            var dataTemplate = new DataTemplate(() =>
                {


                    indexList++;

                    var leftLabel = CustomPickerRowTemplate.CreateCustomPickerLabel();
                    leftLabel.SetBinding(Label.TextProperty, "leftLabel");

                    unitLabels[indexList] = CustomPickerRowTemplate.CreateCustomPickerUnitLabel();
                    unitLabels[indexList].SetBinding(Label.TextProperty, "rightLabel");
                    unitLabels[indexList].SetBinding(Label.IsVisibleProperty, "isUnitVisible");

                    pickersInList[indexList] = CustomPickerRowTemplate.CreateCustomPicker();
                    pickersInList[indexList].SetBinding(Picker.IsVisibleProperty, "isPickerVisible");
                    // The choices are copied straight from the row model rather than bound.
                    List<string> pickerListPerRow = pickerObjects[indexList].pickerList;
                    foreach (string rowValue in pickerListPerRow)
                    {
                        pickersInList[indexList].Items.Add(rowValue);
                    }
                    // This binding is set after Items is filled, so the bound index refers to an
                    // entry that already exists.
                    pickersInList[indexList].SetBinding(Picker.SelectedIndexProperty, "pickerSelectedIndex");

                    // Each case names its slot with a literal. A handler that read indexList would
                    // see the counter's later value, because the lambda captures the variable
                    // itself.
                    switch (indexList)
                    {
                        case 0:
                            pickersInList[0].SelectedIndexChanged += (sender, e) => { UnitOfMeasureChanged(unitLabels[0], pageItems, pickersInList[0]); };
                            break;
                        case 1:
                            pickersInList[1].SelectedIndexChanged += (sender, e) => { UnitOfMeasureChanged(unitLabels[1], pageItems, pickersInList[1]); };
                            break;
                        case 2:
                            pickersInList[2].SelectedIndexChanged += (sender, e) => { UnitOfMeasureChanged(unitLabels[2], pageItems, pickersInList[2]); };
                            break;
                        case 3:
                            pickersInList[3].SelectedIndexChanged += (sender, e) => { UnitOfMeasureChanged(unitLabels[3], pageItems, pickersInList[3]); };
                            break;
                    }

                    rightArrows[indexList] = CustomPickerRowTemplate.CreateRightArrow();
                    rightArrows[indexList].SetBinding(Image.OpacityProperty, "rightArrowOpacity");

                    var layout = CustomPickerRowTemplate.CreateCustomPickerRowLayout(leftLabel, rightArrows[indexList], unitLabels[indexList], pickersInList[indexList]);
                    layout.SetBinding(AbsoluteLayout.BackgroundColorProperty, "rowColor");


                    var viewCell = new ViewCell { View = layout };
                    return viewCell;
                });

            var nonScrollListView = new NonScrollableListView();
            nonScrollListView.ItemsSource = pickerObjects;
            nonScrollListView.VerticalOptions = LayoutOptions.Start;
            nonScrollListView.ItemTemplate = dataTemplate;

            nonScrollListView.SeparatorColor = Color.White;
            nonScrollListView.RowHeight = Constants.pickerRowHeight;

            ScrollView scrollView = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand, Padding = Constants.contentBottomPadding, Content = new StackLayout { Spacing = Constants.zeroSpacing, Children = { nonScrollListView } } };
            var combineAllStack = new StackLayout { Spacing = Constants.zeroSpacing, Children = { navigationBar, scrollView } };

            Content = combineAllStack;

            // Clears any tapped selection right away, so that rows act as picker holders and not
            // as selectable items.
            nonScrollListView.ItemSelected += (object sender, SelectedItemChangedEventArgs e) =>
            {
                // Setting SelectedItem to null raises this event again with a null item, and this
                // check keeps that second event from doing anything.
                if (e.SelectedItem != null)
                {
                    nonScrollListView.SelectedItem = null;
                }
            };
        }

        // This function is linked to Save button on Click event, gets the values selected In Picker, 
        // Stores Selected values in a model, Pops the Page and invokes the callback for each changed row
        void SaveUnitPreferences(List<UnitOfMeasureObject> unitOfMeasureObjects, uOMCallBackDelegate uomCallBackDelegate)
        {
            // Collects the indices of rows whose selection differs from the snapshot taken in
            // layoutViews.
            List<int> saveOnPopAsyncIndices = new List<int>();
            int indexOfPicker;

            for (indexOfPicker = 0; indexOfPicker < unitOfMeasureObjects.Count; indexOfPicker++)
            {
                // save user prefered unit and unit scale to object
                int selectedIndex = pickersInList[indexOfPicker].SelectedIndex;
                // Index 0 sets the English scale and 1 sets the metric scale; -1 (no selection)
                // leaves the scale unchanged.
                switch (selectedIndex)
                {
                    case 0:
                        unitOfMeasureObjects[indexOfPicker].unitScale = Constants.englishUnit;
                        break;

                    case 1:
                        unitOfMeasureObjects[indexOfPicker].unitScale = Constants.metricUnit;
                        break;
                    default:
                        break;
                }
                // For example, if a row started at 0 and the user picked 1, its scale becomes
                // metric, its unit becomes the picker's second entry, and its index is queued. A
                // row switched and then switched back is not queued.
                if (selectedIndex != -1 && oldSelectedIndices[indexOfPicker] != selectedIndex)
                {
                    unitOfMeasureObjects[indexOfPicker].unit = pickersInList[indexOfPicker].Items[selectedIndex];
                    saveOnPopAsyncIndices.Add(indexOfPicker);
                }
            }
            // The page is popped before the callbacks run, and each callback gets the position of
            // a changed row in the item list.
            Navigation.PopAsync();

            if (saveOnPopAsyncIndices.Count > 0)
            {
                foreach (int item in saveOnPopAsyncIndices)
                {
                    uomCallBackDelegate.Invoke(item);
                }

            }
        }

        void UnitOfMeasureChanged(Label label, List<UnitOfMeasureObject> unitOfMeasureObjects, Picker picker)
        {
            // Only the displayed label changes here; the item objects stay untouched until Save.
            DisplayNewValueInPicker(label, picker);
        }

        void DisplayNewValueInPicker(Label label, Picker picker)
        {
            label.Text = picker.Items[picker.SelectedIndex];
        }

    }
}
