/*
 * A page that lists saved favourites under four tube-type tabs. In manage mode (Add button
 * visible) the user adds and deletes favourites. In pick mode, selecting a row hands the favourite
 * back to the caller and closes the page. The list view, display list, checkbox list and index
 * counter are static, so the static LoadNewFavourites and DeleteFavoriteItem can run from the iOS
 * cell's context action without a page reference. Each tab click writes the shared Constants tube
 * type, then reloads and rebinds the list. On iOS, deletion is per row; on Android, row checkboxes
 * drive a bulk delete button.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using SQLite;

namespace eRedbook
{
    public class ManageFavorites: ContentPage
    {
        private Button navBarLeftButton;
        private Button navBarRightButton;
        private Label pageTitle;
        private Button btnCasing, btnTubing, btnDp,btnCt;
        private Label noFavoritesLabel;
        private static Label swipeLabel;
        private static StackLayout swipeLabelLayout;
        private static Button deleteFavoritesButton;
        private static StackLayout deleteFavoritesButtonLayout;
        private static ListView favouritesListView;
        /// <summary>
        /// Replaced on every load. Row i of this list is bound to the i-th cell, and
        /// checkBoxClicked pairs it with checkBox[i].
        /// </summary>
        public static List<FavouritesListDataSourceTemplate> favouritesDisplayList;
        /// <summary>
        /// Counts the cells the Android item template has built. It starts at -1 so the first cell
        /// gets index 0, and it must be reset together with checkBox before each new ItemsSource.
        /// </summary>
        public static int listIndexAndroid;
        private static AbsoluteLayout noFavoritesRow;
        private static List<FavouriteObject> favourites;
        private ScrollView scrollView;
        private double scrollPosition;
        /// <summary>
        /// Android only. Entries are appended in cell-creation order, so the mapping to rows holds
        /// only if each row's cell is built once, in row order, after a reset.
        /// </summary>
        public static List<CustomCheckbox> checkBox;
        /// <summary>
        /// Doubles as the mode flag. True means manage mode, where tab choices are remembered in
        /// managerFavoritesTubeType. False means pick mode, where selecting a row returns it.
        /// </summary>
        private bool isAddButtonVisible;

        /// <summary>
        /// ChangeTabAsPerSelection indexes tabButtonDelegates as Casing, Tubing, DP, CT, so callers
        /// in pick mode must pass them in that order.
        /// </summary>
        public ManageFavorites(bool isAddButtonVisible,String selectedTubeType, GetFavouritesDelegate getFavouritesDelegate, params TabButtonDelegates[] tabButtonDelegates)
        {
            this.isAddButtonVisible = isAddButtonVisible;
            listIndexAndroid = -1;
            NavigationPage.SetHasNavigationBar(this, false);
            navBarLeftButton = new navigationBarLeftButton()
            {
                Image = Constants.backButtonIcon
            };
            navBarRightButton = new navigationBarRightButton()
            {
                Text = "Add",
            };
            pageTitle = new Label() { Text = AppResources.Favorites };
            var navigationBar = CustomNavigationBar.CreateNavigationBar(navBarLeftButton, navBarRightButton, pageTitle);
            navBarLeftButton.Clicked += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            navBarRightButton.Clicked += (sender, e) =>
            {
                // AddFavorite receives the static no-favourites row and the list view along with
                // the tube type of the tab currently shown.
                Navigation.PushAsync(new AddFavorite(noFavoritesRow, favouritesListView, Constants.favouritesTubeType));
            };
            if (!isAddButtonVisible)
            {
                navBarRightButton.IsVisible = false;
            }

            BackgroundColor = Color.White;
            btnCasing = TabsTemplate.CreateTabButton();
            btnCasing.Text = AppResources.Casing;
            btnCasing.Clicked += this.BtnCasing_Clicked;
            btnTubing = TabsTemplate.CreateTabButton();
            btnTubing.Text = AppResources.Tubing;
            btnTubing.Clicked += this.BtnTubing_Clicked;
            btnDp = TabsTemplate.CreateTabButton();
            btnDp.Text = AppResources.DP;
            btnDp.Clicked += this.BtnDp_Clicked;
            btnCt = TabsTemplate.CreateTabButton();
            btnCt.Text = AppResources.CT;
            btnCt.Clicked += this.BtnCt_Clicked;
            AbsoluteLayout tabLayout = TabsTemplate.CreateCustomTab(btnCasing, btnTubing, btnDp, btnCt);

            //page contents
            swipeLabel = new Label()
            {
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.Center
            };
            // The hint text matches the delete style chosen below: swipe on iOS, checkboxes
            // elsewhere.
            if (Device.OS == TargetPlatform.iOS)
            {
                swipeLabel.Text = AppResources.Swipe_to_delete_a_favorite;
            }
            else
            {
                swipeLabel.Text = AppResources.Check_rows_to_delete;
            }

            swipeLabelLayout = new StackLayout();
            swipeLabelLayout.VerticalOptions = LayoutOptions.EndAndExpand;
            swipeLabelLayout.Children.Add(swipeLabel);

            deleteFavoritesButton = ButtonsTemplate.ContentWidthbutton();
            deleteFavoritesButton.Text = AppResources.Delete_Selected_Favorite;
            deleteFavoritesButton.Clicked += this.DeleteFavoritesButton_Clicked;
            deleteFavoritesButtonLayout = ButtonsTemplate.FullWidthbuttonLayout(deleteFavoritesButton);
            deleteFavoritesButtonLayout.IsVisible = false;

            noFavoritesLabel = LabelWithRightTextTemplate.CreateLeftLabel();
            noFavoritesLabel.Text = "No Favorites";
            var noFavoritesLabelLayout = LabelWithRightTextTemplate.CreateLeftLabelLayout(noFavoritesLabel);
            noFavoritesRow = LabelWithRightTextTemplate.CreateLeftLabelWithRightText(noFavoritesLabelLayout, new Label());
            noFavoritesRow.BackgroundColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor);


            favouritesListView = new NonScrollableListView()
            {
                VerticalOptions = LayoutOptions.Start,
                SeparatorColor = Color.White,
                HasUnevenRows = true,
                Footer = "",
            };

            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS cells come from FavouritesListTemplate, whose Delete context action calls
                // the static DeleteFavoriteItem.
                favouritesListView.ItemTemplate = new DataTemplate(typeof(FavouritesListTemplate));
            }
            else
            {
                checkBox = new List<CustomCheckbox>();


                // On Android, each built cell gets a new checkbox placed beside the label.
                favouritesListView.ItemTemplate = new DataTemplate(() =>
                {
                    // Advances the counter for the cell being built, so the new checkbox is stored
                    // at checkBox[listIndexAndroid].
                    listIndexAndroid++;


                    CustomCheckbox oneCheckbox = new CustomCheckbox()
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        TextColor = Color.Black,
                        Text = Constants.checkBoxUnChecked
                    };
                    // A tap flips the box between the two states and marks the rows again.
                    oneCheckbox.Clicked += (sender, e) =>
                    {
                        // Flips between the checked and unchecked texts. The text itself is the
                        // state that checkBoxClicked reads.
                        oneCheckbox.Text = oneCheckbox.Text == Constants.checkBoxChecked ? Constants.checkBoxUnChecked : Constants.checkBoxChecked;
                        checkBoxClicked();
                    };
                    checkBox.Add(oneCheckbox);
                    var listLabel = new Label()
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        TextColor = Color.Black,
                        FontSize = Constants.generalFontSize,
                    };
                    listLabel.SetBinding(Label.TextProperty, "listLabel");
                    var mainLayout = new StackLayout
                    {
                        Children = {
                                   checkBox[listIndexAndroid],
                                   listLabel,
                                }
                        ,
                        Padding = Constants.favouritesPadding,
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                    };
                    mainLayout.SetBinding(VisualElement.BackgroundColorProperty, "backgroundColor");
                    var newViewCell = new ViewCell
                    {
                        View = mainLayout,
                    };
                    return newViewCell;
                });
            }
            // Runs the matching tab handler, which fills favouritesDisplayList, so this call must
            // come before the height line that reads its Count. If no case matches, nothing loads
            // and that line uses whatever the static field already holds.
            OpenSpecificTab(selectedTubeType);

            // Allows 40 units per row plus three rows of slack; for example, 5 favourites give 40
            // × 8 = 320. The list sits inside a ScrollView, so it needs an explicit height.
            favouritesListView.HeightRequest = 40 * (favouritesDisplayList.Count + 3);

            favouritesListView.ItemSelected += (sender, e) =>
            {
                // Clearing SelectedItem below raises ItemSelected again with null; this check
                // ignores that second event.
                if (e.SelectedItem != null)
                {
                    if (!isAddButtonVisible)
                    {
                        FavouriteObject selectedFavouriteObject = ((FavouritesListDataSourceTemplate)e.SelectedItem).favouriteObject;
                        // In the TubInCasing module the caller's tab is left unchanged; otherwise
                        // it is switched to match the favourite's tube type before the favourite
                        // is handed back.
                        if(Constants.selectedModule != Enums.targetPageIds.TubInCasing)
                        {
                            ChangeTabAsPerSelection(tabButtonDelegates);
                        }
                        getFavouritesDelegate.Invoke(selectedFavouriteObject);
                        Navigation.PopAsync();
                    }
                    // Deselecting lets the same row be tapped again, and in manage mode a tap does
                    // nothing else.
                    favouritesListView.SelectedItem = null; // de-select the row

                }
            };

            scrollView = new ScrollView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            scrollView.Content = new StackLayout()
            {
                Children = {
                    tabLayout,
                    noFavoritesRow,
                    favouritesListView
                },
                Spacing = Constants.zeroSpacing
            };

            Content = new StackLayout()
            {
                Children = {
                    navigationBar,
                    scrollView,
                    swipeLabelLayout,
                    deleteFavoritesButtonLayout,
                },
                Padding = Constants.contentBottomPadding,
                Spacing = Constants.zeroSpacing
            };
        }

        /// <summary>
        /// Each of the four tab handlers follows the same steps. It highlights its button, sets the
        /// shared tube type and reloads the list. It updates managerFavoritesTubeType only in
        /// manage mode, so a visit in pick mode does not change it.
        /// </summary>
        void BtnCasing_Clicked(object sender, EventArgs e)
        {
            Common.HighlightButton(btnCasing, btnCasing, btnTubing, btnDp,btnCt);
            Constants.favouritesTubeType = Constants.Casing_TubeType;
            if (isAddButtonVisible)
            {
                Constants.managerFavoritesTubeType = Constants.Casing_TubeType;
            }
            LoadNewFavourites(Constants.favouritesTubeType);
        }
        void BtnTubing_Clicked(object sender, EventArgs e)
        {
            Common.HighlightButton(btnTubing, btnCasing, btnTubing, btnDp,btnCt);
            Constants.favouritesTubeType = Constants.Tubing_TubeType;
            if (isAddButtonVisible)
            {
                Constants.managerFavoritesTubeType = Constants.Tubing_TubeType;
            }
            LoadNewFavourites(Constants.favouritesTubeType);
        }

        void BtnCt_Clicked(object sender, EventArgs e)
        {
            Common.HighlightButton(btnCt, btnCasing, btnTubing, btnDp,btnCt);
            Constants.favouritesTubeType = Constants.CT_TubeType;
            if (isAddButtonVisible)
            {
                Constants.managerFavoritesTubeType = Constants.CT_TubeType;
            }
            LoadNewFavourites(Constants.favouritesTubeType);
        }
        void BtnDp_Clicked(object sender, EventArgs e)
        {
            Common.HighlightButton(btnDp, btnCasing, btnTubing, btnDp,btnCt);
            Constants.favouritesTubeType = Constants.DP_TubeType;
            if (isAddButtonVisible)
            {
                Constants.managerFavoritesTubeType = Constants.DP_TubeType;
            }
            LoadNewFavourites(Constants.favouritesTubeType);
        }
       
        /// <summary>
        /// Fetches the favourites for tubeType, rebuilds the display rows, and switches between the
        /// "No Favorites" row and the list. It also resizes the list with the same formula as the
        /// constructor and rebinds ItemsSource.
        /// </summary>
        static void LoadNewFavourites(string tubeType)
        {
            favourites = Common.GetFavorites(tubeType);
            favouritesDisplayList = Common.CreateFavouritesDisplayList(favourites);

            if (favouritesDisplayList.Count == 0)
            {
                favouritesListView.IsVisible = false;
                noFavoritesRow.IsVisible = true;
            }
            else
            {
                noFavoritesRow.IsVisible = false;
                favouritesListView.IsVisible = true;
            }
            favouritesListView.HeightRequest = 40 * (favouritesDisplayList.Count + 3);

            // Clears the checkboxes and resets the counter before ItemsSource is assigned, so the
            // Android template rebuilds them from index 0 for the new rows.
            checkBox = new List<CustomCheckbox>();

            listIndexAndroid = -1;
            favouritesListView.ItemsSource = favouritesDisplayList;
            // New checkboxes start unchecked, so the delete button is hidden and the hint is shown
            // again.
            deleteFavoritesButtonLayout.IsVisible = false;
            swipeLabelLayout.IsVisible = true;
        }
        /// <summary>
        /// Deletes by the stored favourite's id, then reloads whichever tab
        /// Constants.favouritesTubeType names. The display list is therefore rebuilt after every
        /// single deletion.
        /// </summary>
        public static void DeleteFavoriteItem(FavouritesListDataSourceTemplate favouriteDisplayItem)
        {
            FavouriteObject selectedFavouriteObject = favouriteDisplayItem.favouriteObject;
            Common.DeleteFavoriteItem(selectedFavouriteObject.id);
            LoadNewFavourites(Constants.favouritesTubeType);
        }
        /// <summary>
        /// The switch is on the shared tube type, not on a parameter. If no case matches, no
        /// delegate runs.
        /// </summary>
        private void ChangeTabAsPerSelection(TabButtonDelegates[] tabButtonDelegates)
        {
            switch (Constants.favouritesTubeType)
            {
                case Constants.Casing_TubeType:
                    tabButtonDelegates[0](null, null);
                    break;

                case Constants.Tubing_TubeType:
                    tabButtonDelegates[1](null, null);
                    break;

                case Constants.DP_TubeType:
                    tabButtonDelegates[2](null, null);
                    break;

                case Constants.CT_TubeType:
                    tabButtonDelegates[3](null, null);
                    break;
            }
        }
        /// <summary>
        /// Copies each checkbox's state into checkedToDelete at the same index and counts the
        /// checked ones. Any checked box shows the delete button and hides the hint; none reverses
        /// that. For example, with boxes 0 and 2 checked out of 3, the count is 2 and the button
        /// shows.
        /// </summary>
        public static void checkBoxClicked()
        {
            var tempCount = 0;
            for (var i = 0; i < checkBox.Count; i++)
            {
                // Null entries are skipped, and their rows keep their previous checkedToDelete
                // value.
                if (checkBox[i] != null)
                {
                    if (checkBox[i].Text == Constants.checkBoxChecked)
                    {
                        favouritesDisplayList[i].checkedToDelete = true;
                        tempCount++;
                    }
                    else
                    {
                        favouritesDisplayList[i].checkedToDelete = false;
                    }
                }

            }

            if (tempCount > 0)
            {
                swipeLabelLayout.IsVisible = false;
                deleteFavoritesButtonLayout.IsVisible = true;
            }
            else
            {
                deleteFavoritesButtonLayout.IsVisible = false;
                swipeLabelLayout.IsVisible = true;
            }
        }
        /// <summary>
        /// Collects the marked rows before deleting. Each DeleteFavoriteItem call replaces
        /// favouritesDisplayList, so looping over the list while deleting would read a different
        /// list partway through. The collected row objects still hold their favouriteObject ids
        /// after the reload.
        /// </summary>
        void DeleteFavoritesButton_Clicked(object sender, EventArgs e)
        {
            List<FavouritesListDataSourceTemplate> deleteItems = new List<FavouritesListDataSourceTemplate>();
            for (var i = 0; i < favouritesDisplayList.Count; i++)
            {
                if (favouritesDisplayList[i].checkedToDelete)
                {
                    deleteItems.Add(favouritesDisplayList[i]);
                }
            }
            foreach (var deleteItem in deleteItems)
            {
                DeleteFavoriteItem(deleteItem);
            }
        }

        /// <summary>
        /// Called from the constructor with the caller's tube type. It reuses the tab handlers with
        /// null sender and args, which they never read.
        /// </summary>
        private void OpenSpecificTab(String selectedTab)
        {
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
