/*
 * Builds settings-style rows: a coloured empty spacer row, and a horizontal row with a label on
 * the left and a switch pushed to the right. The switch row restyles the label passed in by the
 * caller and takes its background colour as an argument.
 */
using Xamarin.Forms;

namespace eRedbook
{
    public static class SwitchCellTemplate
    {
        public static StackLayout CreateEmptyRow()
        {
            return new StackLayout()
            {
                HeightRequest = Constants.emptyRowheight,
                BackgroundColor = Color.FromHex(Constants.emptyRowColor),
            };
        }
        public static StackLayout CreateSwitchCellLayout(Label leftLabel, Xamarin.Forms.Switch swtch, Color backgroundColor)
        {
            // These assignments change the caller's label directly and overwrite any alignment,
            // colour or font size it already had.
            leftLabel.VerticalOptions = LayoutOptions.Center;
            leftLabel.HorizontalOptions = LayoutOptions.Start;
            leftLabel.TextColor = Color.Black;
            leftLabel.FontSize = Constants.generalFontSize;

            var leftSL = new StackLayout
            {
                Padding = Constants.pickerLeftLabelPadding,
                Children = { leftLabel }
            };
            var rightSL = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = Constants.switchCellPadding,
                HeightRequest = Constants.pickerRowHeight,
                Children = { swtch }
            };

            // Horizontal orientation places the label stack and the switch stack side by side,
            // with the label stack first.
            var content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = Constants.rightPadding,
                BackgroundColor = backgroundColor,
                HeightRequest = Constants.pickerRowHeight,
                Children =
        {
            leftSL,
            rightSL
        }
            };
            return content;
        }
    }
}
