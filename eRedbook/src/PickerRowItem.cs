/*
 * A form row that lays a Picker over a name label, shows the chosen value plus a unit in a
 * right-hand label, and shows or hides an arrow image and the picker depending on how many choices
 * are loaded. Callers fill it through LoadPickerData, which sets selection and enabled state from
 * the item count and then refreshes the text through UpdatePickerLabel. Showing a non-empty value
 * requires BindingContext to be a CustomPickerRowObject. The handler in PickerEventHandler is
 * attached by EnablePicker and detached by DisablePicker, so set it before enabling.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace eRedbook
{
	public class PickerRowItem : AbsoluteLayout
	{
		private EventHandler _pickerEventHandler;
		private Picker _picker;

		public Label PickerLabel { get; set; }

		public Image RightArrow { get; set; }

		public Label UnitLabel { get; set; }

		public Picker Picker
		{
			get
			{
				return _picker;
			}
			set
			{
				_picker = value;
			}

		}

		public EventHandler PickerEventHandler { 
			get { return _pickerEventHandler; }
			set { this._pickerEventHandler = value; }
		}

		public void RegisterSelectedIndexChangeEvent()
		{
			// Removing before adding keeps the handler attached at most once, even if EnablePicker
			// runs repeatedly.
			Picker.SelectedIndexChanged -= PickerEventHandler;
			Picker.SelectedIndexChanged += PickerEventHandler;
		}

		public void UnregisterSelectedIndexChangeEvent()
		{
			Picker.SelectedIndexChanged -= PickerEventHandler;
		}

		public string GetSelectedValue()
		{
			// No selection (-1) or an out-of-range index yields an empty string, which
			// UpdateUnitLabel shows as a blank label with the arrow hidden.
			if (!IsValidPickerIndex())
			{
				return "";
			}
			return Picker.Items[Picker.SelectedIndex];
		}

		public int GetSelectedIndex()
		{
			return Picker.SelectedIndex;
		}

		public Boolean IsValidPickerIndex()
		{
			return Common.IsValidIndexInCollection(Picker.Items, this.Picker.SelectedIndex);
		}

		/// <summary>
		/// Because Items is empty afterwards, shouldShowSelect decides whether the label shows the
		/// Select prompt or goes blank.
		/// </summary>
		public void ClearPickerData(Boolean disablePicker, Boolean shouldShowSelect = false)
		{
			Picker.SelectedIndex = -1;
			Picker.Items.Clear();
			if (disablePicker)
			{
				DisablePicker();
			}

			UpdatePickerLabel(shouldShowSelect);
		}

		/// <summary>
		/// Unlike EnablePicker, this does not attach the handler or change the text colour.
		/// </summary>
		public void ClearSelectedValue()
		{
			Picker.IsVisible = true;
			this.Picker.IsEnabled = true;
			RightArrow.Opacity = 1;
			Picker.SelectedIndex = -1;
			this.UnitLabel.Text = AppResources.Select;
		}

		public void LoadPickerData(String data)
		{
			LoadPickerData(new List<String> { data });
		}

		public void LoadPickerData(List<String> data, Boolean keepOldSelected = false, Boolean shouldEnablePicker = false)
		{

			// Captured before the list is rebuilt so that keepOldSelected can restore it.
			var oldSelected = this.Picker.SelectedIndex;

			Picker.Items.Clear();

			foreach (string item in data)
			{
				// Items hold formatted display strings, not the raw input values.
				Picker.Items.Add(Common.FormatNumber(item, Constants.dimensionsOutPutFormat));
			}

			// With no items the picker is hidden. For the row whose label is the OD text, the
			// selection is cleared and the text colour and arrow are left alone. Any other row
			// gets a blank label and a full disable.
			if (data.Count == 0)
			{
				if (AppResources.OD.Equals(PickerLabel.Text))
				{
					Picker.SelectedIndex = -1;
					DisablePicker(false);
				}
				else
				{
					UpdatePickerLabel();
					DisablePicker();
				}
			}
			else if (data.Count == 1)
			{
				// A single choice is selected automatically and shown as fixed text, because the
				// picker is disabled.
				Picker.SelectedIndex = 0;
				UpdatePickerLabel();
				DisablePicker();
			}
			else
			{
				if (shouldEnablePicker)
				{
					EnablePicker();
				}

				// For example, old index 2 with three new items restores index 2. With only two
				// new items the index is out of range, so it is not restored.
				if (keepOldSelected && Common.IsValidIndexInCollection(data, oldSelected))
				{
					Picker.SelectedIndex = oldSelected;
				}
				UpdatePickerLabel();
			}
		}

		public void EnablePicker()
		{
			this.Picker.IsVisible = true;
			this.Picker.IsEnabled = true;
			this.RightArrow.Opacity = 1;
			this.UnitLabel.TextColor = Color.FromHex(Constants.pickeritemBlueColor);
			RegisterSelectedIndexChangeEvent();
		}

		public void DisablePicker(Boolean shouldChangeTextColor = true)
		{
			// When shouldChangeTextColor is false, the text colour and arrow opacity keep their
			// current values.
			this.Picker.IsVisible = false;
			this.Picker.IsEnabled = false;
			if (shouldChangeTextColor)
			{
				this.UnitLabel.TextColor = Color.Black;
				this.RightArrow.Opacity = 0;
			}
			UnregisterSelectedIndexChangeEvent();
		}

		public void UpdatePickerLabel(Boolean shouldShowSelect = false)
		{
			this.UnitLabel.IsVisible = true;
			if (IsValidPickerIndex())
			{
				UpdateUnitLabel(this.GetSelectedValue());
			}
			else
			{
				// An empty list without shouldShowSelect blanks the label. Otherwise, such as when
				// items are loaded but none is selected, the Select prompt and the arrow are
				// shown.
				if (Picker.Items.Count == 0 && !shouldShowSelect)
				{
					UnitLabel.Text = "";
					RightArrow.Opacity = 0;
				}
				else
				{
					this.UnitLabel.Text = AppResources.Select;
					RightArrow.Opacity = 1;
				}
			}
		}

		public void UpdatePickerLabel(String value)
		{
			this.UnitLabel.IsVisible = true;
			this.UpdateUnitLabel(value);
		}

		private void UpdateUnitLabel(String value)
		{
			if (String.IsNullOrEmpty(value))
			{
				UnitLabel.Text = "";
				RightArrow.Opacity = 0;
			}
			else
			{
				var rowObject = this.BindingContext as CustomPickerRowObject;

				// This is reached only for non-empty values, so blank rows work without a
				// BindingContext.
				if (rowObject == null) { throw new Exception("Must set BindingContext to row item"); }

				// For example, the value "12" with uoM "m m" becomes "12 mm". An empty unit shows
				// the value alone.
				var tempUOM = rowObject.uoM.Replace(" ", "");

				value = Common.FormatNumber(value, Constants.dimensionsOutPutFormat);

				if (tempUOM == "")
				{
					UnitLabel.Text = value;
				}
				else
				{
					UnitLabel.Text = value + " " + tempUOM;
				}

				// An enabled picker leaves the arrow opacity unchanged.
				if (!Picker.IsEnabled)
				{
					RightArrow.Opacity = 0;
				}
			}
		}

		public PickerRowItem(Label pickerLabel, Image rightArrow, Label unitLabel, Picker picker)
		{
			this.PickerLabel = pickerLabel;
			this.RightArrow = rightArrow;
			this.UnitLabel = unitLabel;
			this.Picker = picker;

			var labelLayout = new StackLayout
			{
				Padding = Constants.pickerLeftLabelPadding,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				HeightRequest = Constants.pickerRowHeight,
				Children = {
						pickerLabel
					}
			};

            var arrowLayout = new StackLayout
            {
                Padding = Constants.rightArrowPadding,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Children = {
						rightArrow
					}
            };

            var unitLayout = new StackLayout
            {
                Padding = Constants.rightLabelPadding,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End,
				Children = {
						unitLabel
					}
            };

			this.HorizontalOptions = LayoutOptions.FillAndExpand;
			this.VerticalOptions = LayoutOptions.Center;
			this.HeightRequest = Constants.pickerRowHeight;
			this.Children.Add(labelLayout);
			this.Children.Add(unitLayout);
			// The arrow is added only on iOS, although its layout bounds are still set below.
			if (Device.OS == TargetPlatform.iOS)
			{
				this.Children.Add(arrowLayout);
			}
			// The picker is optional here, but the other methods dereference Picker, so one must
			// be set before they run.
			if (picker != null)
			{
				this.Children.Add(picker);
			}

			// The unit label is anchored at the right edge, 10% down, at its natural size. The
			// label layout fills the whole row.
			AbsoluteLayout.SetLayoutFlags(unitLayout, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
			AbsoluteLayout.SetLayoutBounds(unitLayout, new Rectangle(1.0, 0.1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(labelLayout, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(labelLayout, new Rectangle(0, 0, 1, 1));
			if (picker != null)
			{
				// The picker is added last and spans the whole row, so it lies above the label
				// layouts.
				AbsoluteLayout.SetLayoutFlags(picker, AbsoluteLayoutFlags.All);
				AbsoluteLayout.SetLayoutBounds(picker, new Rectangle(0, 0, 1, 1));
			}
			AbsoluteLayout.SetLayoutFlags(arrowLayout, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
			AbsoluteLayout.SetLayoutBounds(arrowLayout, new Rectangle(1.0, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
		}
	}
}
