/*
 * Defines the list cell for result rows. A title label is bound to labelText, a value label to
 * outputValue, and the row background to rowColor. The layout is chosen in the constructor from
 * Constants.selectedModule, so the module must be set before the list creates its cells.
 */
using Xamarin.Forms;

namespace eRedbook
{
	public class OutputListTemplate : ViewCell
	{
		public OutputListTemplate ()
		{
			var labelTitle = new Label
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				FontSize=Constants.resultFontSize,
				TextColor=Color.Black,
			};
			// The binding path is only a string, so renaming labelText on the bound item leaves
			// the label empty without any error.
			labelTitle.SetBinding (Label.TextProperty, "labelText");

			var labelValue = new Label
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center,
				FontSize=Constants.resultFontSize,
				TextColor=Color.Black
			};
			labelValue.SetBinding(Label.TextProperty, "outputValue");

			// Dimensions and Strengths gets a 60/40 grid so values line up in a column; other modules use a
			// horizontal stack where widths follow the text.
			if (Constants.selectedModule == Enums.targetPageIds.DimensionsStrengths) {
				// The star columns split the width that is left after padding and the 4-unit
				// column spacing in a 0.6 to 0.4 ratio; for example, 296 units gives 177.6 and
				// 118.4.
				var grid = new Grid {
					RowDefinitions = {
						new RowDefinition{ Height=GridLength.Auto}
					},
					ColumnDefinitions = {
						new ColumnDefinition{ Width = new GridLength(0.6,GridUnitType.Star) },
						new ColumnDefinition{ Width = new GridLength(0.4,GridUnitType.Star) }
					}
				};

				grid.Children.Add (labelTitle, 0, 0);
				grid.Children.Add (labelValue, 1, 0);
				grid.Padding = Constants.resultListPadding;
				grid.ColumnSpacing = 4;
				grid.SetBinding (Grid.BackgroundColorProperty, "rowColor");
				View = grid;
			} else {
				View = new StackLayout {
					Children = { labelTitle, labelValue},
					Orientation = StackOrientation.Horizontal,
					Padding = Constants.resultListPadding,
					HorizontalOptions = LayoutOptions.Fill,
					Spacing=10,
				};
				// The binding is set after View is assigned, so it targets this StackLayout. This
				// matches the grid branch, where rowColor also drives the background.
				View.SetBinding (StackLayout.BackgroundColorProperty, "rowColor");
			}
		}
	}
}
