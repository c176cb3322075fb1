/*
 * Builds a row with a padded left label stretched across an AbsoluteLayout and an arrow image
 * pinned to the right edge. The label and its layout are made separately and passed in, so the
 * caller owns and can restyle them. CreateRightArrow sets no Source, so the caller supplies the
 * image. On iOS the arrow is added to the row; on other platforms only the label is added, so the
 * arrow does not appear there.
 */
using System.Linq;
using Xamarin.Forms;

namespace eRedbook
{
    public static class LabelWithArrowTemplate
    {
        public static Label CreateLeftLabel()
        {
            return new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.Black,
                FontSize = Constants.generalFontSize
            };
        }
        public static StackLayout CreateLeftLabelLayout(Label leftLabel)
        {
            StackLayout leftLableLayout = new StackLayout()
            {
                Padding = Constants.pickerLeftLabelPadding,
                Children = { leftLabel },

            };
            return leftLableLayout;
        }
        public static Image CreateRightArrow()
        {
            return new Image()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
            };
        }
        public static AbsoluteLayout CreateLeftLabelWithRightArrow(StackLayout leftLabel, Image rightArrow)
        {
            AbsoluteLayout absLabelWithRightArrow = new AbsoluteLayout();
            // Both branches build the same AbsoluteLayout; they differ only in whether rightArrow
            // is added as a child.
            if (Device.OS == TargetPlatform.iOS)
            {
                absLabelWithRightArrow = new AbsoluteLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = Constants.pickerRowHeight,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = Constants.pickerPadding
                };
                absLabelWithRightArrow.Children.Add(leftLabel);
                absLabelWithRightArrow.Children.Add(rightArrow);
            }
            else
            {
                absLabelWithRightArrow = new AbsoluteLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = Constants.pickerRowHeight,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = Constants.pickerPadding
                };
                absLabelWithRightArrow.Children.Add(leftLabel);
            }
            AbsoluteLayout.SetLayoutFlags(leftLabel, AbsoluteLayoutFlags.All);
            // The label layout covers the whole row, and the arrow, added later, is drawn on top
            // of it at the right.
            AbsoluteLayout.SetLayoutBounds(leftLabel, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(rightArrow, AbsoluteLayoutFlags.PositionProportional);
            // Proportional X of 1 aligns the arrow's right edge with the right edge of the area
            // inside the padding; a Y of 0.45 sits the arrow slightly above centre. For a 50-unit
            // area and a 20-unit arrow, top = (50−20)×0.45 = 13.5 instead of 15.
            AbsoluteLayout.SetLayoutBounds(rightArrow, new Rectangle(1, 0.45, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            return absLabelWithRightArrow;
        }
    }
}
