/*
 * Builds a one-row, four-column table in which each cell stacks a name label over a value label,
 * all centered, gray and bold. Each column is a white StackLayout placed in a Grid of equal star
 * widths. The Grid's colored background shows only through its 1-unit column spacing, so the gaps
 * appear as thin divider lines between cells. Each call returns a new Grid, and every caption and
 * value is passed in as text.
 */
using Xamarin.Forms;

namespace eRedbook
{
	public static class OutputTableTemplate
	{
		/// <summary>
		/// Arguments come in name/value pairs for columns one to four in order. Nothing is keyed by
		/// name, so swapping two pairs swaps where their text appears.
		/// </summary>
		public static Grid CreateOutputTable(string column1Name, string column1Value, string column2Name, string column2Value, string column3Name, string column3Value, string column4Name, string column4Value)
		{
			// Column 1
			Label column1Label = new Label
			{
				Text = column1Name,
				XAlign = TextAlignment.Center,
				TextColor = Color.Gray,
				FontSize = Constants.resultFontSize, FontAttributes = FontAttributes.Bold
			};

			// Spacing and padding come from Constants and are shared by all four columns, so
			// changing either one resizes every cell the same way.
			var column1 = new StackLayout
			{
				BackgroundColor = Color.White,
				Spacing = Constants.resultitemsSpacing,
				Padding = Constants.resultGridPadding,
				Orientation = StackOrientation.Vertical,
				Children =
				{
					column1Label,
					new Label
						{
							Text = column1Value,
							XAlign = TextAlignment.Center,
							TextColor = Color.Gray,
							FontSize = Constants.resultFontSize, FontAttributes = FontAttributes.Bold
						}
				}
			};

			// Column 2
			var column2 = new StackLayout
			{
				BackgroundColor = Color.White,
				Spacing = Constants.resultitemsSpacing,
				Padding = Constants.resultGridPadding,
				Orientation = StackOrientation.Vertical,
				Children =
				{
					new Label
						{
							Text = column2Name,
							XAlign = TextAlignment.Center,
							TextColor = Color.Gray,
							FontSize = Constants.resultFontSize, FontAttributes = FontAttributes.Bold
						},
					new Label
						{
							Text = column2Value,
							XAlign = TextAlignment.Center,
							TextColor = Color.Gray,
							FontSize = Constants.resultFontSize, FontAttributes = FontAttributes.Bold
						}
				}
			};

			// Column 3
			var column3 = new StackLayout
			{
				BackgroundColor = Color.White,
				Spacing = Constants.resultitemsSpacing,
				Padding = Constants.resultGridPadding,
				Orientation = StackOrientation.Vertical,
				Children =
				{
					new Label
						{
							Text = column3Name,
							XAlign = TextAlignment.Center,
							TextColor = Color.Gray,
							FontSize = Constants.resultFontSize, FontAttributes = FontAttributes.Bold
						},
					new Label
						{
							Text = column3Value,
							XAlign = TextAlignment.Center,
							TextColor = Color.Gray,
							FontSize = Constants.resultFontSize, FontAttributes = FontAttributes.Bold
						}
				}
			};

			// Column 4
			var column4 = new StackLayout
			{
				BackgroundColor = Color.White,
				Spacing = Constants.resultitemsSpacing,
				Padding = Constants.resultGridPadding,
				Orientation = StackOrientation.Vertical,
				Children =
				{
					new Label
						{
							Text = column4Name,
							XAlign = TextAlignment.Center,
							TextColor = Color.Gray,
							FontSize = Constants.resultFontSize, FontAttributes = FontAttributes.Bold
						},
					new Label
						{
							Text = column4Value,
							XAlign = TextAlignment.Center,
							TextColor = Color.Gray,
							FontSize = Constants.resultFontSize, FontAttributes = FontAttributes.Bold
						}
				}
			};

			// The white columns cover the cells, so this background color is visible only in the
			// 1-unit gaps between them.
			var outputTable = new Grid
			{
				ColumnSpacing = 1,
				BackgroundColor = Color.FromHex(Constants.resultheaderBackgroundColor)
			};
			// An Auto row takes the height of its tallest column, and the other columns stretch to
			// match. A name that wraps in one column therefore makes all four cells that tall.
			outputTable.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			// Each of the four weight-1 star columns gets a quarter of the width left after the
			// three 1-unit gaps; for example, 403 units gives 100 per column.
			outputTable.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			outputTable.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			outputTable.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			outputTable.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			// Children.Add takes the column before the row, so column1 sits at the left and
			// column4 at index 3 on the right.
			outputTable.Children.Add(column1, 0, 0);
			outputTable.Children.Add(column2, 1, 0);
			outputTable.Children.Add(column3, 2, 0);
			outputTable.Children.Add(column4, 3, 0);

			return outputTable;
		}
	}
}
