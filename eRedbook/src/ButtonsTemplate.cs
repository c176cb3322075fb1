/*
 * Static factories that build styled Xamarin.Forms buttons and lay them out in rows. The three
 * button factories share the colour, font and border settings read from Constants, and differ in
 * button subclass, horizontal sizing and platform height. The layout helpers take buttons the
 * caller has already made and place them either in a three-column grid wrapped in an
 * AbsoluteLayout or in a padded stack. DisableButton and EnableButton change IsEnabled together
 * with Opacity, so a button re-enabled through EnableButton always returns to full opacity.
 */
using System.Linq;
using Xamarin.Forms;

namespace eRedbook
{
    public static class ButtonsTemplate
    {
        public static Button CreateButton()
        {
            Button button = new MultiLineButton()
            {
                TextColor = Color.Black,
                BackgroundColor = Color.FromHex(Constants.resetButtonBackgroundColor),
                FontSize = Constants.buttonFontSize,
                BorderColor = Color.FromHex(Constants.buttonBorderColor),
                BorderWidth = Constants.buttonBorderWidth

            };
            // Height is set only on iOS and Android; on any other platform HeightRequest keeps its
            // default of -1 and the button sizes itself to its content.
            if (Device.OS == TargetPlatform.iOS)
            {
                button.HeightRequest = 45;
            }
            else if (Device.OS == TargetPlatform.Android)
            {
                button.HeightRequest = 60;
            }

            return button;
        }

        public static AbsoluteLayout ButtonsLayout(Button btn1, Button btn2, Button btn3)
        {
            // A single Auto row takes the height of the tallest button, and three equal star
            // columns give each button a third of the width.
            var grid = new Grid
            {
                RowDefinitions =
                  {
                        new RowDefinition { Height = GridLength.Auto },
                  },
                ColumnDefinitions =
                  {
                        new ColumnDefinition { Width=new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(1, GridUnitType.Star)},
                  }
            };
            // Arguments map to columns in order: btn1 goes left, btn2 goes in the middle and btn3
            // goes right, all in row 0.
            grid.Children.Add(btn1, 0, 0);
            grid.Children.Add(btn2, 1, 0);
            grid.Children.Add(btn3, 2, 0);
            grid.Padding = Constants.buttonRowPadding;
            var layout = new AbsoluteLayout
            {
                Children = { grid }
            };
            // Bounds (0,0,1,1) with the All flag stretch the grid over the whole AbsoluteLayout;
            // without the flag the width and height of 1 would be read as one device unit.
            AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.All);
            return layout;
        }

        public static Button FullWidthbutton()
        {
            // Same styling as CreateButton but built as a NonCapsButton, with a lower height of 25
            // on iOS and 30 on Android.
            Button button = new NonCapsButton()
            {
                TextColor = Color.Black,
                BackgroundColor = Color.FromHex(Constants.resetButtonBackgroundColor),
                FontSize = Constants.buttonFontSize,
                BorderColor = Color.FromHex(Constants.buttonBorderColor),
                BorderWidth = Constants.buttonBorderWidth
            };
            if (Device.OS == TargetPlatform.iOS)
            {
                button.HeightRequest = 25;
            }
            else if (Device.OS == TargetPlatform.Android)
            {
                button.HeightRequest = 30;
            }

            return button;
        }

        public static StackLayout FullWidthbuttonLayout(Button button)
        {
            // FillAndExpand lets the padded row take all the horizontal space, and the button
            // inside keeps its default Fill, so it stretches across the row.
            return new StackLayout
            {
                Children = { button },
                Padding = Constants.resultButtonPadding,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        public static Button ContentWidthbutton()
{
            // Center makes the button only as wide as its text, which is the difference from
            // FullWidthbutton.
            Button button = new NonCapsButton()
            {
                TextColor = Color.Black,
                BackgroundColor = Color.FromHex(Constants.resetButtonBackgroundColor),
                FontSize = Constants.buttonFontSize,
                BorderColor = Color.FromHex(Constants.buttonBorderColor),
                BorderWidth = Constants.buttonBorderWidth,
                HorizontalOptions = LayoutOptions.Center
            };
            if (Device.OS == TargetPlatform.iOS)
            {
                button.HeightRequest = 25;
            }
            else if (Device.OS == TargetPlatform.Android)
            {
                button.HeightRequest = 30;
            }

            return button;
        }

        public static void DisableButton(Button button)
        {
            button.IsEnabled = false;
            // The disabled look differs by platform: opacity 0.7 on iOS and 0.30 everywhere else,
            // including platforms other than Android.
            if (Device.OS == TargetPlatform.iOS)
            {
                button.Opacity = 0.7;
            }
            else
            {
                button.Opacity = 0.30;
            }
        }

        public static void EnableButton(Button button)
        {
            // Resetting Opacity to 1 undoes either dimming value set by DisableButton.
            button.IsEnabled = true;
            button.Opacity = 1;
        }
    }
}
