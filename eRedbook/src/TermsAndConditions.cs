/*
 * Shows the localized terms text in a scroll view under a custom navigation bar, whose back button
 * pops the page. Size changes resize the bar. Every size change after the first also scrolls to
 * half the height gap between the scroll view's content and the page content.
 */
using System;
using Xamarin.Forms;

namespace eRedbook
{
	public class TermsAndConditions : ContentPage
	{
		Button navBarLeftButton;
		Label pageTitle;
		ScrollView scrollView;
		/// <summary>
		/// Keeps the first SizeChanged from scrolling.
		/// </summary>
		bool isFirst;
		public TermsAndConditions ()
		{
			navBarLeftButton = new navigationBarLeftButton { Image=Constants.backButtonIcon };
			pageTitle = new Label { Text = AppResources.Terms_and_Conditions };
			isFirst = true;

			NavigationPage.SetHasNavigationBar (this, false);
			var navigationBar = CustomNavigationBar.CreateNavigationBar (navBarLeftButton, null, pageTitle);

			SizeChanged += (sender, e) => {
				CustomNavigationBar.ChangeNavBarHeight(this, navigationBar, pageTitle);

				if (!isFirst && Content != null && scrollView != null) {
					// Example: content 1200 tall on an 800 page scrolls to 200; Math.Abs keeps the
					// offset non-negative when the text is shorter than the page.
					scrollView.ScrollToAsync (0, Math.Abs (scrollView.Content.Height - Content.Height) / 2, true);
				}

				isFirst = false;
			};

			navBarLeftButton.Clicked += (sender, e) => {
				Navigation.PopAsync ();
			};

			BackgroundColor = Color.White;


			var groupContent = AppResources.Terms_iOS;
			var groupLabel = new Label { Text = groupContent, FontSize = Constants.contentFontSize };

			scrollView = new ScrollView {
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = Constants.contentPagePadding,
				Content = new StackLayout {
					Spacing = Constants.zeroSpacing,
					Children = {
						groupLabel
					}
				}
			};

			Content = new StackLayout {
				Spacing = Constants.zeroSpacing,
				Children = {
					navigationBar,
					scrollView
				}
			};
		}
	}
}
