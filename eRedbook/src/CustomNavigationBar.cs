/*
 * Builds a colored header bar for pages from an optional left button, a title view and an optional
 * right button, each wrapped in its own StackLayout and placed by proportional position in an
 * AbsoluteLayout. CreateNavigationBar styles and sizes the buttons per platform and fixes their
 * slots. ChangeNavBarHeight is meant to be called again on a bar it built, for example after the
 * page size or orientation changes. It finds the three parts only by child index (0 left, 1 title,
 * 2 right), so the child order set at creation must be kept.
 */
using Xamarin.Forms;
using static eRedbook.Enums;

namespace eRedbook
{
    public static class CustomNavigationBar
    {
        /// <summary>
        /// Mutates the passed buttons and title in place, then returns a new bar; pageTitle is
        /// dynamic so any View can serve as the title, but only a Label gets text styling.
        /// </summary>
        public static AbsoluteLayout CreateNavigationBar(Button leftButton, Button rightButton, dynamic pageTitle)
        {
            // Empty placeholders stay in the bar when a button is null, so the title always sits
            // at child index 1 for ChangeNavBarHeight.
            StackLayout leftButtonStackLayout = new StackLayout();
            StackLayout rightButtonStackLayout = new StackLayout();
            if (leftButton != null)
            {
                // A button without text is treated as an icon button and gets a fixed size on both
                // platforms; a button with text is only sized on iOS and keeps its natural size
                // elsewhere.
                if (string.IsNullOrEmpty(leftButton.Text) || leftButton.Text == null)
                {
                    if(Device.OS == TargetPlatform.iOS)
                    {
                        leftButton.WidthRequest = 60;
                        leftButton.HeightRequest = 40;
                    }
                    else
                    {
                        leftButton.WidthRequest = 50;
                        leftButton.HeightRequest = 40;
                    }
                }
                else if (Device.OS == TargetPlatform.iOS)
                {
                    leftButton.WidthRequest = 70;
                    leftButton.HeightRequest = 40;
                }
                leftButton.HorizontalOptions = LayoutOptions.Start;
                leftButton.BackgroundColor = Color.Transparent;
                leftButton.TextColor = Color.White;
                leftButton.FontSize = Constants.buttonFontSize;
                leftButtonStackLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    Children = { leftButton }
                };
            }
            if (rightButton != null)
            {
                if (string.IsNullOrEmpty(rightButton.Text) || rightButton.Text == null)
                {
                    if(Device.OS == TargetPlatform.iOS)
                    {
                        rightButton.WidthRequest = 60;
                        rightButton.HeightRequest = 40;
                    }
                    else
                    {
                        rightButton.WidthRequest = 70;
                        rightButton.HeightRequest = 40;
                    }
                }
                else if (Device.OS == TargetPlatform.iOS)
                {
                    rightButton.WidthRequest = 60;
                    rightButton.HeightRequest = 40;
                }
                rightButton.BackgroundColor = Color.Transparent;
                rightButton.TextColor = Color.White;
                rightButton.FontSize = Constants.buttonFontSize;
                rightButtonStackLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    Children = { rightButton }
                };
            }
            // An exact type match, so a subclass of Label passed as the title is not restyled.
            if (pageTitle.GetType() == typeof(Xamarin.Forms.Label))
            {
                pageTitle.TextColor = Color.White;
                pageTitle.FontAttributes = FontAttributes.Bold;
                pageTitle.FontSize = 16;
                // Tail truncation lets ChangeNavBarHeight shorten a long title by narrowing its
                // width.
                pageTitle.LineBreakMode = LineBreakMode.TailTruncation;
            }
            StackLayout titleStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { pageTitle }
            };
            // Children order here (left, title, right) is what ChangeNavBarHeight relies on when
            // it indexes 0, 1 and 2.
            var navigationBar = new AbsoluteLayout()
            {
                BackgroundColor = Color.FromHex(Constants.headerColor),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,

                Children = { leftButtonStackLayout, titleStackLayout, rightButtonStackLayout }
            };
            // iOS uses the taller height, which includes the status bar area, so items sit lower
            // (Y .8 for buttons, .7 for the title) than on other platforms (Y .45 and .5), where
            // the bar is shorter.
            if (Device.OS == TargetPlatform.iOS)
            {
                navigationBar.HeightRequest = Constants.navBarHeight_transparentStatusBar;
                navigationBar.MinimumHeightRequest = Constants.navBarHeight_transparentStatusBar;

                //Position
                AbsoluteLayout.SetLayoutFlags(leftButtonStackLayout,
                                             AbsoluteLayoutFlags.YProportional
                                               | AbsoluteLayoutFlags.XProportional);
                // With proportional X and AutoSize, X 0 pins the slot to the left edge, X 1 to the
                // right edge and X .5 centers it; for a 320 wide bar and a 100 wide title, .5
                // gives a left edge of (320 - 100) * .5 = 110.
                AbsoluteLayout.SetLayoutBounds(leftButtonStackLayout,
                                              new Rectangle(.0, .8, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

                //Position
                AbsoluteLayout.SetLayoutFlags(titleStackLayout,
                                             AbsoluteLayoutFlags.YProportional
                                               | AbsoluteLayoutFlags.XProportional);
                AbsoluteLayout.SetLayoutBounds(titleStackLayout,
                                              new Rectangle(.5, .7, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

                //Position
                AbsoluteLayout.SetLayoutFlags(rightButtonStackLayout,
                                             AbsoluteLayoutFlags.YProportional
                                               | AbsoluteLayoutFlags.XProportional);
                AbsoluteLayout.SetLayoutBounds(rightButtonStackLayout,
                                              new Rectangle(1, .8, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            }
            else
            {
                navigationBar.HeightRequest = Constants.navBarHeight_opaqStatusBar;
                navigationBar.MinimumHeightRequest = Constants.navBarHeight_opaqStatusBar;
                //Position
                AbsoluteLayout.SetLayoutFlags(leftButtonStackLayout,
                                             AbsoluteLayoutFlags.YProportional
                                             | AbsoluteLayoutFlags.XProportional);
                AbsoluteLayout.SetLayoutBounds(leftButtonStackLayout,
                                              new Rectangle(.0, .45, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                //Position
                AbsoluteLayout.SetLayoutFlags(titleStackLayout,
                                             AbsoluteLayoutFlags.YProportional
                                             | AbsoluteLayoutFlags.XProportional);
                AbsoluteLayout.SetLayoutBounds(titleStackLayout,
                                              new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

                //Position
                AbsoluteLayout.SetLayoutFlags(rightButtonStackLayout,
                                             AbsoluteLayoutFlags.YProportional
                                             | AbsoluteLayoutFlags.XProportional);
                AbsoluteLayout.SetLayoutBounds(rightButtonStackLayout,
                                              new Rectangle(1, .45, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            }
            return navigationBar;
        }

        /// <summary>
        /// Does nothing to the height on other platforms or on iOS tablets in landscape; the title
        /// width check below runs on every platform.
        /// </summary>
        public static void ChangeNavBarHeight(Page currentPage, AbsoluteLayout navBar, dynamic pageTitle)
        {
            var deviceOrientation = Common.CheckDeviceOrientation(currentPage);
            var navBarItems = navBar.Children;
            // On iOS phones the bar shrinks to the opaque-status-bar height in landscape and
            // returns to the taller height in portrait; the small TranslationY values nudge the
            // three slots to line up vertically at each height.
            if (Device.OS == TargetPlatform.iOS)
            {
                if (deviceOrientation == Enums.deviceOrientation.Portrait)
                {
                    navBar.HeightRequest = Constants.navBarHeight_transparentStatusBar;
                    navBarItems[0].TranslationY = 3;
                    navBarItems[1].TranslationY = 0;
                    navBarItems[2].TranslationY = 3;
                }
                // Tablets keep whatever height they had, since the status bar stays shown on them
                // in landscape.
                if (deviceOrientation == Enums.deviceOrientation.Landscape && Device.Idiom != TargetIdiom.Tablet)
                {
                    navBar.HeightRequest = Constants.navBarHeight_opaqStatusBar;
                    navBarItems[0].TranslationY = -.5;
                    navBarItems[1].TranslationY = -5;
                    navBarItems[2].TranslationY = -.5;
                }
            }
            if (pageTitle.GetType() == typeof(Xamarin.Forms.Label))
            {
                // Keeps 120 units of the page width free for the two button slots. Example: page
                // width 375 and title width 300 gives a limit of 255, so both the title and its
                // slot get WidthRequest 255 and the text is tail-truncated.
                if (pageTitle.Width > currentPage.Width - 120)
                {
                    pageTitle.WidthRequest = currentPage.Width - 120;
                    navBarItems[1].WidthRequest = currentPage.Width - 120;
                }
                else
                {
                    // -1 is the Xamarin.Forms default for WidthRequest, so a title that fits goes
                    // back to its natural width.
                    pageTitle.WidthRequest = -1;
                    navBarItems[1].WidthRequest = -1;
                }
            }
        }
    }
}
