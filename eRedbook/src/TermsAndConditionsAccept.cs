/*
 * Shows a full-screen splash background with one button that opens the license alert. Agreeing
 * records acceptance through Common, pushes Home and removes this page from the navigation stack,
 * so Back cannot return to it. Cancelling leaves the page as it is. The background image is
 * re-chosen for the device orientation each time the page size changes.
 */
using System;
using System.Reflection;
using Xamarin.Forms;

namespace eRedbook
{
    public class TermsAndConditionsAccept : ContentPage
    {
        Image backgroundImg;
        Button TnCButton;

        public TermsAndConditionsAccept()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            // SizeChanged fires on the first layout and again on rotation, so the matching
            // background is picked at each of those points.
            SizeChanged += (sender, e) =>
            {
                changeBackgroundImage(this);
            };

            backgroundImg = new Image
            {
                Source = "splash.png",
                Aspect = Aspect.AspectFill
            };

            TnCButton = new MultiLineButton
            {
                Text = AppResources.Terms_and_Conditions,
                TextColor = Color.Black,
                BackgroundColor = Color.FromHex("E8E8E8"),
                BorderRadius = 5,
                BorderWidth = 1,
                BorderColor = Color.FromHex("ABABAB"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                HeightRequest = 30
            };

            RelativeLayout layout = new RelativeLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            layout.Children.Add(backgroundImg,
              Constraint.Constant(0),
              Constraint.Constant(0),
              Constraint.RelativeToParent((parent) =>
              {
                  return parent.Width;
              }),
              Constraint.RelativeToParent((parent) =>
              {
                  return parent.Height;
              })
            );

            var AlertText = "";

            Assembly assembly = typeof(TermsAndConditionsAccept).GetTypeInfo().Assembly;
            System.IO.Stream stream = assembly.GetManifestResourceStream("eRedbook.Templates.TermsAndConditionsText.txt");
            stream?.Dispose();

            AlertText = AppResources.Terms_iOS;

            layout.Children.Add(TnCButton,
              Constraint.Constant(10),
              Constraint.RelativeToParent((parent) =>
              {
                  // Centres the button vertically using its 30-unit height request. For example, a
                  // parent height of 600 gives Y = (600 - 30) / 2 = 285.
                  return (parent.Height - 30) / 2;
              }),
              Constraint.RelativeToParent((parent) =>
              {
                  // The button starts at X = 10 and is 20 narrower than the parent, which leaves a
                  // 10-unit margin on each side.
                  return parent.Width - 20;
              })
            );

            Content = layout;

            TnCButton.Clicked += async(sender, e) =>
            {
                if (await DisplayAlert(AppResources.License_Agreement,
                    AlertText, AppResources.Agree, AppResources.Cancel))
                {

                    Common.SaveTermsAndConditionsAccept();
                    // Home is pushed before this page is removed, so the stack never becomes empty
                    // in between.
                    await Navigation.PushAsync(new Home());
                    Navigation.RemovePage(this);
                }
            };
        }

        /// <summary>
        /// When the orientation is neither Portrait nor Landscape, the current image source is
        /// kept.
        /// </summary>
        private void changeBackgroundImage(Page page)
        {
            var deviceOrientation = Common.CheckDeviceOrientation(page);

            if (deviceOrientation == Enums.deviceOrientation.Portrait)
                backgroundImg.Source = "splash.png";

            if (deviceOrientation == Enums.deviceOrientation.Landscape)
                backgroundImg.Source = "splashLandscape.png";
        }
    }
}
