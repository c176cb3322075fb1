/*
 * Builds a read-only results page under a custom navigation bar. The constructor formats four
 * input values into a summary grid and turns a results dictionary into a Totals list and a Factors
 * list, each filtered by the toggles in Common.configureResultsList. The formatted names and
 * values stay in fields so the Copy button can rebuild the same content as plain text.
 * CopyResultsToClipBoard reads the rows back from the lists' ItemsSource, passes the text to a
 * platform ICopy service, and briefly fades in a confirmation banner, which OnItemAppearing also
 * hides.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace eRedbook
{
	public class Results : ContentPage
	{
        private Button navBarLeftButton;
        private Button navBarRightButton;
        private Label pageTitle;

        /// <summary>
        /// Display strings and names for the four summary rows. They are set once in the
        /// constructor and read again by CopyResultsToClipBoard, so the copied text matches the
        /// grid.
        /// </summary>
        private string value1 = "";
        private string value2 = "";
        private string value3 = "";
        private string value4 = "";
        private string name1 = "";
        private string name2 = "";
        private string name3 = "";
        private string name4 = "";

        /// <summary>
        /// Replaced in the constructor by the grid that OutputTableTemplate.CreateOutputTable
        /// returns.
        /// </summary>
        Grid tableGrid = new Grid();
        ListView totals_outputList;
        StackLayout totals_outputlistHeader;
        ListView factors_outputList;
        StackLayout factors_outputlistHeader;
        /// <summary>
        /// The confirmation banner starts hidden and fully transparent and is shown only while a
        /// copy's fade animation runs.
        /// </summary>
        Label copiedToClipboardLabel;
        StackLayout copiedToClipboardLayout;

        /// <summary>
        /// The column 2 arguments come last and are optional, so callers with only three inputs get
        /// a row that shows "n/a".
        /// </summary>
        public Results(string column1Name, string column1Unit, double column1Value, string column3Name, string column3Unit, double column3Value, string column4Name, string column4Unit, double column4Value, Dictionary<string, double> results,
            string column2Name, string column2Unit = "", double column2Value = 0)
		{
            // The system bar is hidden because navigationBar below replaces it.
            NavigationPage.SetHasNavigationBar(this, false);

            navBarLeftButton = new navigationBarLeftButton() { Image = Constants.backButtonIcon };
            navBarRightButton = new navigationBarRightButton() { Text = "Copy" };
            pageTitle = new Label { Text = AppResources.Results };

            AbsoluteLayout navigationBar = CustomNavigationBar.CreateNavigationBar(navBarLeftButton, navBarRightButton, pageTitle);
            // The bar height is recomputed on every size change, such as a rotation, rather than
            // fixed once.
            this.SizeChanged += (sender, e) => CustomNavigationBar.ChangeNavBarHeight(this, navigationBar, pageTitle);
            navBarLeftButton.Clicked += (sender, e) => Navigation.PopAsync();
            navBarRightButton.Clicked += (sender, e) => CopyResultsToClipBoard();

            value1 = Common.FormatNumber(column1Value, "###,###,##0.###")  + " " + column1Unit;
            // Any value exactly equal to zero, including the default when the argument is omitted,
            // shows as "n/a" with no unit. Any nonzero value is formatted and gets its unit
            // appended.
            value2 = (column2Value != 0) ? Common.FormatNumber(column2Value, "###,###,##0.###") + " " + column2Unit : "n/a";
            value3 = Common.FormatNumber(column3Value, "###,###,##0.###") + " " + column3Unit;
            value4 = Common.FormatNumber(column4Value, "###,###,##0.###") + " " + column4Unit;

            name1 = column1Name;
            name2 = column2Name;
            name3 = column3Name;
            name4 = column4Name;

            tableGrid = OutputTableTemplate.CreateOutputTable(name1, value1, 
                                                              name2, value2, 
                                                              name3, value3,
                                                              name4, value4);

            // The list is created hidden and disabled, then filled and made visible.
            // InputTransparent stops its rows from taking taps, so the page stays read-only.
            totals_outputList = new NonScrollableListView
            {
                RowHeight = Constants.resultRowheight,
                SeparatorColor = Color.White,
                InputTransparent = true,
                IsVisible = false,
                IsEnabled = false
            };

            totals_outputlistHeader = (new HeaderTemplate { header = AppResources.Totals }).CreateHeader();

            totals_outputList.ItemsSource = CreateOutputList(results, Enums.resultType.Totals);

            totals_outputList.Footer = "";
            totals_outputList.ItemTemplate = new DataTemplate(typeof(OutputListTemplate));
            totals_outputList.IsVisible = true;
            // Only the totals list raises this handler, and the handler removes itself on its
            // first call.
            totals_outputList.ItemAppearing += OnItemAppearing;

            totals_outputlistHeader.IsVisible = true;

            // Same settings as the totals list, but with no footer and no ItemAppearing handler.
            factors_outputList = new NonScrollableListView
            {
                RowHeight = Constants.resultRowheight,
                SeparatorColor = Color.White,
                InputTransparent = true,
                IsVisible = false,
                IsEnabled = false
            };

            factors_outputlistHeader = (new HeaderTemplate { header = AppResources.Factors }).CreateHeader();

            factors_outputList.ItemsSource = CreateOutputList(results, Enums.resultType.Factors);
            factors_outputList.ItemTemplate = new DataTemplate(typeof(OutputListTemplate));
            factors_outputList.IsVisible = true;

            factors_outputlistHeader.IsVisible = true;

            copiedToClipboardLabel = new Label
            {
                Text = AppResources.Copied_to_ClipBoard,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14
            };

            copiedToClipboardLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("D3D3D3"),
                IsVisible = false,
                Opacity = 0,
                Padding = Constants.contentPagePadding,
                Children =
                {
                    copiedToClipboardLabel
                }
            };

            // The grid, headers and lists scroll together. The banner sits outside the ScrollView,
            // so it stays at the bottom of the page.
            this.Content = new StackLayout
            {
                Spacing = Constants.zeroSpacing,
                Children = {
					navigationBar,

					new ScrollView{
                        Padding = Constants.contentBottomPadding,
						Content = 
							new StackLayout {
                            Spacing = Constants.zeroSpacing,
								Children = {
									tableGrid, 

                                    totals_outputlistHeader,
                                    totals_outputList,
                                    factors_outputlistHeader,
                                    factors_outputList
									}
							}
					},

                    copiedToClipboardLayout
                }
            };
        }

        /// <summary>
        /// Runs once, on the first totals row that appears, then detaches itself and hides the
        /// banner.
        /// </summary>
        protected void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            totals_outputList.ItemAppearing -= OnItemAppearing;
            copiedToClipboardLayout.IsVisible = false;
        }

        /// <summary>
        /// Returns one row for each label whose toggle is on, in the labels dictionary's
        /// enumeration order. Rows alternate between white and grey.
        /// </summary>
        private List<OutputObject> CreateOutputList(Dictionary<string, double> resultsSet, Enums.resultType resultType)
        {
            var outputList = new List<OutputObject>();

            Dictionary<string, string> labels = (resultType == Enums.resultType.Totals) ? Common.GetTotalsLabels() : Common.GetFactorsLabels();
            string format = (resultType == Enums.resultType.Totals) ? Constants.OutPutFormat2Decimal : Constants.OutPutFormat4Decimal;

            // Toggles 0 upward belong to totals and toggles from 3 upward belong to factors. The
            // index advances for every label, shown or not, so the third factor label checks
            // toggle 5.
            int indexToStartFrom = (resultType == Enums.resultType.Totals) ? 0 : 3;
            foreach (var outputEntry in labels)
            {
                if (Common.configureResultsList[indexToStartFrom].isToggled)
                {
                    // Every label key must exist in resultsSet, or the dictionary indexer throws
                    // KeyNotFoundException.
                    outputList.Add(new OutputObject { labelText = outputEntry.Value, outputValue = Common.FormatNumber(resultsSet[outputEntry.Key], format) });
                }

                indexToStartFrom++;
            }

            // Striping follows the position among shown rows. For three rows, rows 0 and 2 are
            // white and row 1 is grey.
            for (int i = 0; i < outputList.Count; i = i + 2)
            {
                outputList[i].rowColor = Color.White;
            }

            for (int i = 1; i < outputList.Count; i = i + 2)
            {
                outputList[i].rowColor = Color.FromHex(Constants.resultRowBackgroundGreyColor);
            }

            return outputList;
        }

        private async void CopyResultsToClipBoard()
        {
            var outputString = new StringBuilder("");
            string whiteSpaces = "";
            // Label lines are indented with one tab on iOS and five tabs on other platforms.
            if (Device.OS == TargetPlatform.iOS)
            {
                whiteSpaces = "\t";
            }
            else
            {
                whiteSpaces = "\t\t\t\t\t";
            }

            // These casts hold because the constructor assigned List<OutputObject> instances from
            // CreateOutputList.
            var totalsList = (List<OutputObject>)totals_outputList.ItemsSource;
            var factorsList = (List<OutputObject>)factors_outputList.ItemsSource;

            // The summary rows come first, then each section heading followed by its indented
            // rows. Every line ends with "\n".
            outputString.Append(name1 + ": " + value1 + "\n");
            outputString.Append(name2+ ": " + value2 + "\n");
            outputString.Append(name3 + ": " + value3 + "\n");
            outputString.Append(name4 + ": " + value4 + "\n");
            outputString.Append(AppResources.Totals + "\n");
            foreach (var output in totalsList)
            {
                outputString.Append(whiteSpaces + output.labelText + ": " + output.outputValue + "\n");
            }

            outputString.Append(AppResources.Factors + "\n");
            foreach (var output in factorsList)
            {
                outputString.Append(whiteSpaces + output.labelText + ": " + output.outputValue + "\n");
            }

            // The platform implementation of ICopy is resolved through DependencyService at each
            // copy.
            DependencyService.Get<ICopy>().CopyToClipBoard(outputString.ToString());

            // The banner fades in over 250 ms, holds for 1.2 s, and fades out over 250 ms. It is
            // then hidden so it no longer takes space.
            copiedToClipboardLayout.IsVisible = true;
            await copiedToClipboardLayout.FadeTo(1, 250);
            await Task.Delay(TimeSpan.FromSeconds(1.2));
            await copiedToClipboardLayout.FadeTo(0, 250);
            copiedToClipboardLayout.IsVisible = false;
        }
	}
}
