/*
 * Builds a four-tab strip. CreateTabBackGround makes a separate aspect-filled background image,
 * and CreateTabButton makes transparent gray-text MultiLineButtons. CreateCustomTab places four
 * caller-made buttons in a grid of equal columns on the tab background colour. The grid is wrapped
 * in an AbsoluteLayout that it fills completely.
 */
using System.Linq;
using Xamarin.Forms;

namespace eRedbook
{
    public static class TabsTemplate
    {
        public static Image CreateTabBackGround()
        {
            return new Image()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill,
                Source = Constants.tabBackground
            };
        }

        public static MultiLineButton CreateTabButton()
        {
            return new MultiLineButton()
            {
                TextColor = Color.Gray,
                BorderColor = Color.FromHex(Constants.buttonBorderColor),
                BackgroundColor = Color.Transparent,
                HeightRequest = Constants.tabButtonHeight,
                FontSize = Constants.buttonFontSize
            };
        }

        public static AbsoluteLayout CreateCustomTab(Button btnCasing, Button btnTubing, Button btnDp, Button btnCt)
        {
            // Four equal star columns give each tab a quarter of the width, and the single Auto
            // row takes the height of the tallest button.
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
                        new ColumnDefinition{Width=new GridLength(1, GridUnitType.Star)},
                  }
            };
            // Arguments map to columns in order: btnCasing goes in column 0, btnTubing in 1, btnDp
            // in 2 and btnCt in 3.
            grid.Children.Add(btnCasing, 0, 0);
            grid.Children.Add(btnTubing, 1, 0);
            grid.Children.Add(btnDp, 2, 0);
            grid.Children.Add(btnCt, 3, 0);
            grid.Padding = Constants.tabButtonPadding;
            grid.BackgroundColor = Color.FromHex(Constants.tabBackgroundColor);
            var tabLayout = new AbsoluteLayout
            {
                Children = { grid }
            };
            // Proportional bounds (0,0,1,1) with the All flag stretch the grid over the whole
            // AbsoluteLayout.
            AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.All);
            return tabLayout;
        }
    }
}
