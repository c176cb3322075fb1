/*
 * Builds the app's home screen: a four-row menu that opens one of four pages, a custom navigation
 * bar whose settings button opens the options page, and a footer that rotates ad titles and opens
 * the current ad's url when tapped. The constructor loads the outside-diameter picker options once
 * and passes that same list to whichever page a row opens. Ad data lives in Common.adTemplate,
 * filled by CheckforNewAdsJson on a background task. A static timer calls ChangeBanner every five
 * seconds to advance the index the tap handler reads. The timer runs while the page is shown, and
 * on Android the navigation bar is added on the first OnAppearing rather than in the constructor.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;


using eRedbook;
using System.Linq;
using System.Threading.Tasks;

namespace eRedbook
{
    /// <summary>
    /// Most state is static, so every Home instance shares the footer, banner index, timer and
    /// picker list, and the last constructed page owns the footer that ChangeBanner updates.
    /// </summary>
    public class Home : ContentPage
    {
        static eRedbookDAL eredbookDAL = new eRedbookDAL();
        /// <summary>
        /// Replaced, not mutated, by SetOdPickerValues; the list is handed by reference to each
        /// page opened from the menu.
        /// </summary>
        static List<string> odPicker = new List<string>();
        Button navBarLeftButton;
        Image pageTitle;
        /// <summary>
        /// Index into Common.adTemplate.ads of the ad whose title is in the footer; the tap handler
        /// uses it to choose which url to open.
        /// </summary>
        static int bannerIndex;
        static Label footerLabel;
        static View footerLayout;

        /// <summary>
        /// Null whenever no timer is running; OnAppearing relies on this to decide whether to
        /// restart it.
        /// </summary>
        static CancellableTimer bannerTimer;
        /// <summary>
        /// Guards the Android branch of OnAppearing so the bar is inserted and its event handlers
        /// attached only once, however often the page reappears.
        /// </summary>
        bool IsInitializedNavigationBar;

        public Home()
        {
            navBarLeftButton = new navigationBarLeftButton
            {
                Image = Constants.settingsIcon,
            };

            pageTitle = new Image
            {
                Source = Constants.quabetroLogo
            };

            // Row colors alternate white and grey; targetPageId selects the page in the
            // ItemSelected switch below.
            var homeListItems = new List<HomeListItem>
            {
                new HomeListItem
                {
                    imagePath = Constants.dimensionsImage,
                    rowText = AppResources.Dimensions_and_Strengths,
                    rowColor = Color.White,
                    targetPageId = Enums.targetPageIds.DimensionsStrengths,

                },
                 new HomeListItem
                {
                    imagePath = Constants.tubeInHoleImage,
                    rowText = AppResources.Tub_Cas_Pipe_in_Hole,
                    rowColor = Color.FromHex(Constants.homelistGreyBackgroundColor),
                    targetPageId = Enums.targetPageIds.TubInHole,

                },
                  new HomeListItem
                {
                    imagePath = Constants.tubeInCasingImage,
                    rowText = AppResources.Tub_Cas_Pipe_in_Casing,
                    rowColor = Color.White,
                    targetPageId = Enums.targetPageIds.TubInCasing,

                },
                 new HomeListItem
                {
                    imagePath = Constants.capacityImage,
                    rowText = AppResources.Capacity,
                    rowColor = Color.FromHex(Constants.homelistGreyBackgroundColor),
                    targetPageId = Enums.targetPageIds.Capacity,
                }
        };

            NavigationPage.SetHasNavigationBar(this, false); // Hides default navbar
            AbsoluteLayout navigationBar = null;

            // On iOS the bar is built here and placed above the list; on Android navigationBar
            // stays null and OnAppearing inserts the bar later.
            if (Device.OS == TargetPlatform.iOS)
            {
                navigationBar =CustomNavigationBar.CreateNavigationBar(this.navBarLeftButton, null, this.pageTitle);
                this.SizeChanged += (sender, e) =>
                {
                    CustomNavigationBar.ChangeNavBarHeight(this, navigationBar, pageTitle);
                };
                this.navBarLeftButton.Clicked += (object sender, EventArgs e) =>
               {
                   Navigation.PushAsync(new ApplicationOptions());
               };
            }


            BackgroundColor = Color.White;
            
            // Must run before any row can be tapped, since the pages receive odPicker as it stands
            // at that moment.
            SetOdPickerValues();

            // Define ListView
            var listView = new ListView
            {
                ItemsSource = homeListItems,
                ItemTemplate = new DataTemplate(() =>
                {
                    var rowImage = new Image
                    {
                        HorizontalOptions = LayoutOptions.Start
                    };
                    rowImage.SetBinding(Image.SourceProperty, "imagePath");
                    rowImage.HeightRequest = Constants.homePageImageHeight;

                    var rowText = new Label
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Start,
                        TextColor = Color.FromHex(Constants.contentColor)
                    };
                    rowText.SetBinding(Label.TextProperty, "rowText");
                    rowText.FontSize = Constants.generalFontSize;

                    var image = new Image { HorizontalOptions = LayoutOptions.EndAndExpand };
                    image.Source = Constants.rightArrow;
                    // Starts as an empty StackLayout so a platform other than iOS or Android still
                    // gets a cell with no content instead of a null view.
                    View rowContentStackLayout= new StackLayout();
                    if (Device.OS == TargetPlatform.iOS)
                    {
                         rowContentStackLayout = new StackLayout
                        {
                            Padding = Constants.homelistPadding,
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                rowImage,
                                rowText,
                                image,
                            }
                        };

                    }
                    else if (Device.OS == TargetPlatform.Android)
                    {
                        // The Android row leaves out the right-arrow image created above; only the
                        // iOS row shows it.
                        rowContentStackLayout = new StackLayout
                        {
                            Padding = Constants.homelistPadding,
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            Children =
                            {
                                rowImage,
                                rowText,
                            }
                        };
                    }

                    // Binds to the row item's rowColor, which produces the alternating row
                    // backgrounds.
                    rowContentStackLayout.SetBinding(VisualElement.BackgroundColorProperty, "rowColor");

                    return new ViewCell
                    {
                        View = rowContentStackLayout
                    };
                })
            };
            listView.SeparatorColor = Color.White;
            listView.RowHeight = Constants.homelistRowHeight;

            footerLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontSize = Constants.footerFontSize,
                Text =""
            };

            // Shows the first ad's title at once, before the timer's first change; without ads the
            // label stays empty.
            if (Common.adTemplate != null)
            {
                if (Common.adTemplate.ads != null && Common.adTemplate.ads.Length > 0)
                {
                    footerLabel.Text = Common.adTemplate.ads[0].title ?? "";
                }
            }
            
            footerLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.White,
                HeightRequest = Constants.footerHeight,
                Padding = Constants.footerPadding,
                Children =
                {
                    footerLabel
                }
            };

            var footerLabelTapGestureRecognizer = new TapGestureRecognizer();
            footerLabelTapGestureRecognizer.Tapped += (object sender, EventArgs e) =>
            {
                // Every level of the ad data is rechecked on each tap, because CheckforNewAdsJson
                // can replace Common.adTemplate and a new ads array may be shorter than
                // bannerIndex.
                if (bannerIndex >= 0)
                {
                    if (Common.adTemplate != null)
                    {
                        if (Common.adTemplate.ads != null)
                        {
                            if (bannerIndex < Common.adTemplate.ads.Length)
                            {
                                var url = Common.adTemplate.ads[bannerIndex].url;
                                // A malformed or relative url opens nothing.
                                if (url != null && Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
                                {
                                    Device.OpenUri(uri);
                                }
                            }
                        }
                    }
                }
            };
            footerLayout.GestureRecognizers.Add(footerLabelTapGestureRecognizer);

            // Starts the rotation for the first appearance; OnAppearing only starts it again when
            // bannerTimer is null.
            StartBannerTimer();

            // Initialize
            if (navigationBar != null)
            {
                // With zero spacing the bar, list and footer sit flush; the footer's End option
                // keeps it at the bottom.
                var topLayout = new StackLayout
                {
                    Spacing = Constants.zeroSpacing
                };
                topLayout.Children.Add(navigationBar);
                topLayout.Children.Add(listView);
                topLayout.Children.Add(footerLayout);
                Content = topLayout;
            }
            else
            {
                // Same layout without the bar; on Android OnAppearing later inserts the bar at
                // index 0 of this StackLayout.
                var topLayout = new StackLayout
                {
                    Spacing = Constants.zeroSpacing
                };
                topLayout.Children.Add(listView);
                topLayout.Children.Add(footerLayout);
                Content = topLayout;
            }

            // Define tap action
            listView.ItemSelected += (object sender, SelectedItemChangedEventArgs e) =>
            {
                // Clearing SelectedItem at the end of this handler raises ItemSelected again with
                // a null item, which this check ignores.
                if (e.SelectedItem != null)
                {
                    // Each module starts with no picker values left from an earlier visit, and the
                    // tube type is reset to casing before the page is built.
                    Common.ClearSavedPickerValues();
                    // Get Selected Item
                    var itemSelected = (HomeListItem)e.SelectedItem;
                    Constants.selectedModule = itemSelected.targetPageId;
                    Constants.tubeType = Constants.Casing_TubeType;
                    // Redirect to target page
                    switch (itemSelected.targetPageId)
                    {
                        case Enums.targetPageIds.DimensionsStrengths:
                            Navigation.PushAsync(new DimensionsAndStrengths(odPicker));
                            break;
                        case Enums.targetPageIds.TubInHole:
                            Navigation.PushAsync(new TubInHole(odPicker));
                            break;
                        case Enums.targetPageIds.TubInCasing:
                            Navigation.PushAsync(new TubInCasing(odPicker));
                            break;
                        case Enums.targetPageIds.Capacity:
                            Navigation.PushAsync(new Capacity(odPicker));
                            break;
                    }

                    // Clearing the selection lets the same row be tapped again after returning to
                    // this page.
                    listView.SelectedItem = null;
                }
            };
        }


        #region Ad Banner

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The constructor has already started the timer on the first appearance; it is
            // restarted here after OnDisappearing stopped it.
            if (bannerTimer == null)
                StartBannerTimer();
            // On the first appearance the constructor's content is already set, so the bar can be
            // inserted into it; the cast assumes Content is still the StackLayout built there.
            if (Device.OS == TargetPlatform.Android)
            {
                if (!IsInitializedNavigationBar)
                {
                    NavigationPage.SetHasNavigationBar(this, false); // Hides default navbar
                    var navigationBar = CustomNavigationBar.CreateNavigationBar(this.navBarLeftButton, null, this.pageTitle);

                    this.SizeChanged += (sender, e) =>
                    {
                        CustomNavigationBar.ChangeNavBarHeight(this, navigationBar, pageTitle);
                    };
                    this.navBarLeftButton.Clicked += (object sender, EventArgs e) =>
                    {
                        this.Navigation.PushAsync(new ApplicationOptions());
                    };
                    var mainContent = this.Content as StackLayout;
                    mainContent.Children.Insert(0, navigationBar);
                    this.IsInitializedNavigationBar = true;
                }

            }
            
        }

        /// <summary>
        /// Stopping the timer here sets bannerTimer to null, which is what makes OnAppearing
        /// restart it.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            StopBannerTimer();
        }


        /// <summary>
        /// Any exception is swallowed, leaving odPicker and the page-launch lists as they were
        /// before the call.
        /// </summary>
        public static void SetOdPickerValues()
        {
            try
            {
                // Options are loaded for the casing tube type in the unit system from the
                // application properties.
                odPicker = eredbookDAL.GetODpickerOptions(Constants.Casing_TubeType, Common.GetUnitOfPreferenceFromApplicationproperties());
                // ToList copies the current English and metric picker values into the page-launch
                // lists.
                Common.odPickerValuesEnglishForPageLaunch = Common.odPickerValuesEnglish.ToList();
                Common.odPickerValuesMetricForPageLaunch = Common.odPickerValuesMetric.ToList();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// The fetch runs on a thread-pool task; the new template replaces Common.adTemplate and
        /// the next banner tick or tap reads it.
        /// </summary>
        public static Task CheckforNewAdsJson()
        {
            return Task.Run(() =>
            {
                WebRequestDAL webRequestDAL = new WebRequestDAL();
                Common.adTemplate = webRequestDAL.getJsonData();
            });
        }

        public static void StartBannerTimer()
        {
            // Stopping first means a repeated call leaves only one timer referenced by
            // bannerTimer.
            StopBannerTimer();

            // Advances the banner at once instead of waiting for the first five-second tick.
            ChangeBanner();
           
            bannerTimer = new CancellableTimer(new TimeSpan(0, 0, 5), ChangeBanner);
            bannerTimer.Start();
        }

        public static void StopBannerTimer()
        {
            if (bannerTimer != null)
            {
                bannerTimer.Stop();
                bannerTimer = null;
            }
        }

        /// <summary>
        /// Every exception, including one from the fades, is caught inside, so a failed banner
        /// change never reaches the timer.
        /// </summary>
        async static void ChangeBanner() // void must be here for call to cross thread context
        {
            try
            {
                // footerLabel is null until a Home has been constructed; with no ads the footer
                // keeps its white background and the index is unchanged.
                if (footerLabel != null && Common.adTemplate != null)
                {
                    if (Common.adTemplate.ads != null)
                    {
                        if (Common.adTemplate.ads.Length > 0)
                        {
                            footerLayout.BackgroundColor = Color.FromHex(Constants.addFooterColor);
                            // Wraps around: with three ads the index goes 0, 1, 2, 0; with one ad
                            // it stays 0.
                            if (bannerIndex < (Common.adTemplate.ads.Length - 1))
                            {
                                bannerIndex++;
                            }
                            else
                            {
                                bannerIndex = 0;
                            }

                            // The label fades out over 250 ms, takes the new title and fades back
                            // in over 250 ms, so the text never changes while visible.
                            await footerLabel.FadeTo(0, 250);
                            footerLabel.Text = Common.adTemplate.ads[bannerIndex].title ?? "";

                            await footerLabel.FadeTo(1, 250);
                        }
                    }
                }
            }
            catch(Exception) {}
        }

        #endregion
    }


    /// <summary>
    /// Row model for the home list; the ItemTemplate bindings refer to these property names as
    /// strings, so renaming one breaks the binding without a compile error.
    /// </summary>
    class HomeListItem
    {
        public string imagePath { get; set; }
        public string rowText { get; set; }
        public Color rowColor { get; set; }
        public Enums.targetPageIds targetPageId { get; set; }
    } // class HomeListItem
}
