/*
 * Builds a row with a left label stretched across an AbsoluteLayout and a gray text label pinned
 * to the right edge. Unlike the arrow row, both children are always added on every platform, and
 * the left label's stack is also centred vertically.
 */
using System.Linq;
using Xamarin.Forms;

namespace eRedbook
{
    public static class LabelWithRightTextTemplate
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
                VerticalOptions = LayoutOptions.Center,
                Children = { leftLabel },
            };
            return leftLableLayout;
        }

        public static Label CreateRightText()
        {
            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.Gray,
                FontSize = 16
            };
            return label;
        }
        public static AbsoluteLayout CreateLeftLabelWithRightText(StackLayout leftLabel, Label rightText)
        {
            AbsoluteLayout absLabelWithRightText = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = Constants.pickerRowHeight,
                VerticalOptions = LayoutOptions.Center,
                Padding = Constants.pickerPadding,
            };
            absLabelWithRightText.Children.Add(leftLabel);
            absLabelWithRightText.Children.Add(rightText);
            AbsoluteLayout.SetLayoutFlags(leftLabel, AbsoluteLayoutFlags.All);
            // The left label layout fills the row, and the right text is layered over its right
            // end because it is added after it.
            AbsoluteLayout.SetLayoutBounds(leftLabel, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(rightText, AbsoluteLayoutFlags.PositionProportional);
            // X = 1 puts the text's right edge at the right edge of the area inside the padding; a
            // Y of 0.48 puts its top at (h−th)×0.48. For a 50-unit area and 20-unit text, that is
            // 14.4.
            AbsoluteLayout.SetLayoutBounds(rightText, new Rectangle(1, 0.48, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            return absLabelWithRightText;
        }
    }
}
