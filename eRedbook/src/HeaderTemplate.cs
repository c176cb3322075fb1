/*
 * Builds a hidden horizontal header strip whose black label shows the header text. The strip uses
 * result font, padding, height and background color from Constants.
 */
using Xamarin.Forms;

namespace eRedbook
{
	public class HeaderTemplate
	{
		
		public HeaderTemplate()
		{
		}

		/// <summary>
		/// CreateHeader copies this value into the label once, so set it before calling; later
		/// changes do not update a strip that is already built.
		/// </summary>
		public string header { get; set; }

		/// <summary>
		/// Creates the header.
		/// </summary>
		/// <returns>The header.</returns>
		public StackLayout CreateHeader()
		{
			var headerTitle = new Label
			{
				Text = header,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				FontSize=Constants.resultFontSize,
				TextColor=Color.Black,
			};

			// IsVisible starts false, so the strip stays hidden until a caller sets it visible.
			var headerLayout = new StackLayout
			{
				Children = { headerTitle},
				Orientation = StackOrientation.Horizontal,
				Padding = Constants.resultListPadding,
				BackgroundColor=Color.FromHex(Constants.resultheaderBackgroundColor),
				HeightRequest=Constants.resultRowHeaderheight,
				IsVisible=false
			};

			return headerLayout;
		}
	}
}
