/*
 * Builds picker rows from a label, a unit label, a picker and an arrow image, each made by its own
 * factory and handed to PickerRowItem. The first overload passes caller-made parts through
 * unchanged. The second overload creates every part, binds each one to a property name of
 * CustomPickerRowObject and sets the row object as the binding context. CustomPickerRowObject
 * raises no change notifications, so changing its properties after binding does not refresh the
 * row unless the binding context is set again.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace eRedbook
{
    public static class CustomPickerRowTemplate
    {
        public static Label CreateCustomPickerLabel()
        {
            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = Constants.pickerRowHeight,
                FontSize = Constants.generalFontSize,
                TextColor = Color.Black
            };
            return label;
        }

        public static StackLayout GetPickerLeftLabelLayout(Label pickerLabel)
        {

            return new StackLayout
            {
                Padding = Constants.pickerLeftLabelPadding,
                VerticalOptions = LayoutOptions.Center,
                Children = { pickerLabel }
            };
        }

        public static Label CreateCustomPickerUnitLabel()
        {
            return new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                TextColor = Color.FromHex(Constants.pickeritemBlueColor),
                FontSize = 16,
            };
        }

        public static CustomPicker CreateCustomPicker()
        {
            return new CustomPicker()
            {
                Title = ""
            };
        }

        public static Image CreateRightArrow()
        {
            return new Image()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = Constants.rightArrow
            };
        }

        public static PickerRowItem CreateCustomPickerRowLayout(Label pickerLabel, Image rightArrow, Label unitLabel, Picker picker)
        {
            var absLayoutContent = new PickerRowItem(pickerLabel, rightArrow, unitLabel, picker);
            return absLayoutContent;
        }

        public static PickerRowItem CreateCustomPickerRowLayout(CustomPickerRowObject rowObject)
        {
            var pickerLeftLabel = CreateCustomPickerLabel();
            // Binding paths are plain strings that must match CustomPickerRowObject's property
            // names exactly, including case; a misspelt path fails silently and leaves the default
            // value.
            pickerLeftLabel.SetBinding(Label.TextProperty, "leftLabel");

            var pickerUoMLabel = CreateCustomPickerUnitLabel();
            pickerUoMLabel.SetBinding(Label.TextProperty, "rightLabel");
            pickerUoMLabel.SetBinding(Label.IsVisibleProperty, "isUnitVisible");

            var picker = CreateCustomPicker();
            picker.SetBinding(Picker.IsVisibleProperty, "isPickerVisible");
            // Picker.SelectedIndexProperty binds two-way by default, so a user's choice is written
            // back to pickerSelectedIndex on the row object.
            picker.SetBinding(Picker.SelectedIndexProperty, "pickerSelectedIndex");

            var arrowImage = CreateRightArrow();
            // rightArrowOpacity defaults to 0.0, so the arrow stays invisible until the row object
            // sets the property to a positive value.
            arrowImage.SetBinding(Image.OpacityProperty, "rightArrowOpacity");

            var retVal = new PickerRowItem(pickerLeftLabel, arrowImage, pickerUoMLabel, picker);
            // BackgroundColorProperty is inherited from VisualElement, so this binding colours the
            // whole row item from rowColor.
            retVal.SetBinding(PickerRowItem.BackgroundColorProperty, "rowColor");
            // Setting the context applies every binding set above at once, all resolved against
            // this one row object.
            retVal.BindingContext = rowObject;

            return retVal;

        }
    }

    /// <summary>
    /// Plain data holder for a single picker row; its properties are auto-properties with no change
    /// notification.
    /// </summary>
    public class CustomPickerRowObject
    {
        public string leftLabel { get; set; }
        public string rightLabel { get; set; }
        public double rightArrowOpacity { get; set; }
        public Color rowColor { get; set; }
        public bool isPickerVisible { get; set; }
        public List<string> pickerList { get; set; }
        /// <summary>
        /// The default of 0 selects the first picker item, not "no selection", which a picker
        /// expresses as -1.
        /// </summary>
        public int pickerSelectedIndex { get; set; }
        public string uoM { get; set; }
        public bool isUnitVisible { get; set; }
        public double value { get; set; }

        public CustomPickerRowObject()
        {
        }
    }
}
