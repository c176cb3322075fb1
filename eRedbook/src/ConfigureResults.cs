/*
 * Builds a settings page of nine on/off switches, three under a Totals header and six under a
 * Factors header. Each switch is tied by position to one entry of the shared
 * Common.configureResultsList. The constructor loads that list through ApplicationOptionsDAL,
 * picks label texts from the totals and factors dictionaries by the global unit preference, and
 * seeds each switch from its entry. Toggling a switch writes the new state into that entry and
 * then saves the entry through SwitchButtonToggled. The list must be loaded before any switch
 * reads it and must hold at least nine entries, or indexing throws.
 */
using Xamarin.Forms;
using System.Collections.Generic;

namespace eRedbook
{
	public class ConfigureResults : ContentPage
	{
		/// <summary>
		/// Totals row texts keyed by unit codes such as "bbl", "ft3" or "m3"; a key missing from
		/// the dictionary throws when the constructor looks it up.
		/// </summary>
		Dictionary<string, string> totalLabels;
		/// <summary>
		/// Factor row texts keyed by combined codes such as "bblft" or "bblpm"; the constructor
		/// reads six of them in either unit mode.
		/// </summary>
		Dictionary<string, string> factorsLabels;
		/// <summary>
		/// Compared with Constants.englishUnit; any other value, including null, selects the second
		/// key set.
		/// </summary>
		string globalUnitPreference;

		Button navBarLeftButton;
		Label pageTitle;

		Label bblLabel;
		Switch bblSwitch;

		/// <summary>
		/// The ft3, gal and per-ft fields keep their names in both modes; under the non-English
		/// preference they show the "m3", "liter", "bblpm" and related labels instead.
		/// </summary>
		Label ft3Label;
		Switch ft3Switch;

		Label galLabel;
		Switch galSwitch;


		Label bblPerFtLabel;
		Switch bblPerFtSwitch;

		Label ftPerBblLabel;
		Switch ftPerBblSwitch;

		Label ft3PerFtLabel;
		Switch ft3PerFtSwitch;

		Label ftPerFt3Label;
		Switch ftPerFt3Switch;

		Label galPerFtLabel;
		Switch galPerFtSwitch;

		Label ftPerGalLabel;
		Switch ftPerGalSwitch;

		/// <summary>
		/// Reads the stored switch states once in the constructor and saves one entry on each
		/// toggle.
		/// </summary>
		ApplicationOptionsDAL applicationOptionsDAL;
		public ConfigureResults ()
		{
			totalLabels = Common.GetTotalsLabels ();
			factorsLabels = Common.GetFactorsLabels ();
			globalUnitPreference = Common.GetUnitOfPreferenceFromApplicationproperties ();

			navBarLeftButton = new navigationBarLeftButton { Image=Constants.backButtonIcon };
			pageTitle = new Label { Text = AppResources.Configure_Results };


			bblLabel = new Label ();
			bblSwitch = new Switch ();

			ft3Label = new Label ();
			ft3Switch = new Switch ();

			galLabel = new Label ();
			galSwitch = new Switch ();

			bblPerFtLabel = new Label ();
			bblPerFtSwitch = new Switch ();

			ftPerBblLabel = new Label ();
			ftPerBblSwitch = new Switch ();

			ft3PerFtLabel = new Label ();
			ft3PerFtSwitch = new Switch ();

			ftPerFt3Label  = new Label ();
			ftPerFt3Switch = new Switch ();

			galPerFtLabel = new Label ();
			galPerFtSwitch = new Switch ();

			ftPerGalLabel = new Label ();
			ftPerGalSwitch = new Switch ();

			applicationOptionsDAL  = new ApplicationOptionsDAL ();

			NavigationPage.SetHasNavigationBar (this, false);
			var navigationBar = CustomNavigationBar.CreateNavigationBar (navBarLeftButton, null, pageTitle);

			SizeChanged += (sender, e) => {
				CustomNavigationBar.ChangeNavBarHeight(this, navigationBar, pageTitle);
			};

			navBarLeftButton.Clicked += (sender, e) => {
				Navigation.PopAsync ();
			};

			BackgroundColor = Color.White;

			// Loaded before the switches are built because each switch's start state and each
			// handler index into this list; kept on Common, so it is shared rather than owned by
			// this page.
			Common.configureResultsList = applicationOptionsDAL.GetConfigureResults ();


			// Only the label texts change with the preference; the switches and list indices are
			// the same in both branches.
			if (globalUnitPreference == Constants.englishUnit) {
				bblLabel.Text = totalLabels ["bbl"];
				ft3Label.Text = totalLabels ["ft3"];
				galLabel.Text = totalLabels ["gal"];

				bblPerFtLabel.Text = factorsLabels ["bblft"];
				ftPerBblLabel.Text = factorsLabels ["ftbbl"];
				ft3PerFtLabel.Text = factorsLabels ["ft3ft"];
				ftPerFt3Label.Text = factorsLabels ["ftft3"];
				galPerFtLabel.Text = factorsLabels ["galft"];
				ftPerGalLabel.Text = factorsLabels ["ftgal"];
			} else {
				// The barrel row uses the "bbl" key in both modes.
				bblLabel.Text = totalLabels ["bbl"];
				ft3Label.Text = totalLabels ["m3"];
				galLabel.Text = totalLabels ["liter"];

				bblPerFtLabel.Text = factorsLabels ["bblpm"];
				ftPerBblLabel.Text = factorsLabels ["mpbbl"];
				ft3PerFtLabel.Text = factorsLabels ["m3pm"];
				ftPerFt3Label.Text = factorsLabels ["mpm3"];
				galPerFtLabel.Text = factorsLabels ["lpm"];
				ftPerGalLabel.Text = factorsLabels ["mpl"];
			}

			var totalsHeader = new HeaderTemplate ();
			totalsHeader.header = AppResources.Totals;
			var totalsHeaderLayout = totalsHeader.CreateHeader ();
			totalsHeaderLayout.IsVisible = true;

			// Rows alternate grey and white backgrounds, and list indices follow row order: 0 to 2
			// are totals, 3 to 8 are factors.
			var bblSwitchCell = SwitchCellTemplate.CreateSwitchCellLayout (bblLabel, bblSwitch, Color.FromHex (Constants.pickerRowGreyBackgroundColor));
			// The start state is set before the Toggled handler is attached, so seeding the switch
			// does not trigger a save.
			bblSwitch.IsToggled = Common.configureResultsList [0].isToggled;
			bblSwitch.Toggled += (object sender, ToggledEventArgs e) => {
				// The shared entry is updated first so the object passed to SwitchButtonToggled
				// carries the new state.
				Common.configureResultsList[0].isToggled = bblSwitch.IsToggled;
				SwitchButtonToggled(Common.configureResultsList[0 ]);
			};

			var ft3SwitchCell = SwitchCellTemplate.CreateSwitchCellLayout (ft3Label, ft3Switch, Color.White);
			ft3Switch.IsToggled = Common.configureResultsList [1].isToggled;
			ft3Switch.Toggled += (object sender, ToggledEventArgs e) => {
				Common.configureResultsList[1].isToggled = ft3Switch.IsToggled;
				SwitchButtonToggled(Common.configureResultsList[1 ]);
			};

			var galSwitchCell = SwitchCellTemplate.CreateSwitchCellLayout (galLabel, galSwitch, Color.FromHex (Constants.pickerRowGreyBackgroundColor));
			galSwitch.IsToggled = Common.configureResultsList [2].isToggled;
			galSwitch.Toggled += (object sender, ToggledEventArgs e) => {
				Common.configureResultsList[2].isToggled = galSwitch.IsToggled;
				SwitchButtonToggled(Common.configureResultsList[2 ]);
			};


			var factorsHeader = new HeaderTemplate {header = AppResources.Factors};
			var factorsHeaderLayout = factorsHeader.CreateHeader ();
			factorsHeaderLayout.IsVisible = true;

			// Index 3 begins the factors section; this switch must stay paired with entry 3 in
			// both its seed and its handler.
			var bblPerFtSwitchCell = SwitchCellTemplate.CreateSwitchCellLayout (bblPerFtLabel, bblPerFtSwitch, Color.FromHex (Constants.pickerRowGreyBackgroundColor));
			bblPerFtSwitch.IsToggled = Common.configureResultsList [3].isToggled;
			bblPerFtSwitch.Toggled += (object sender, ToggledEventArgs e) => {
				Common.configureResultsList[3].isToggled = bblPerFtSwitch.IsToggled;
				SwitchButtonToggled(Common.configureResultsList[3 ]);
			};

			var ftPerBblSwitchCell = SwitchCellTemplate.CreateSwitchCellLayout (ftPerBblLabel, ftPerBblSwitch, Color.White);
			ftPerBblSwitch.IsToggled = Common.configureResultsList [4].isToggled;
			ftPerBblSwitch.Toggled += (object sender, ToggledEventArgs e) => {
				Common.configureResultsList[4].isToggled = ftPerBblSwitch.IsToggled;
				SwitchButtonToggled(Common.configureResultsList[4 ]);
			};

			var ft3PerFtSwitchCell = SwitchCellTemplate.CreateSwitchCellLayout (ft3PerFtLabel, ft3PerFtSwitch, Color.FromHex (Constants.pickerRowGreyBackgroundColor));
			ft3PerFtSwitch.IsToggled = Common.configureResultsList [5].isToggled;
			ft3PerFtSwitch.Toggled += (object sender, ToggledEventArgs e) => {
				Common.configureResultsList[5].isToggled = ft3PerFtSwitch.IsToggled;
				SwitchButtonToggled(Common.configureResultsList[5 ]);
			};

			var ftPerFt3SwitchCell = SwitchCellTemplate.CreateSwitchCellLayout (ftPerFt3Label, ftPerFt3Switch, Color.White);
			ftPerFt3Switch.IsToggled = Common.configureResultsList [6].isToggled;
			ftPerFt3Switch.Toggled += (object sender, ToggledEventArgs e) => {
				Common.configureResultsList[6].isToggled = ftPerFt3Switch.IsToggled;
				SwitchButtonToggled(Common.configureResultsList[6 ]);
			};

			var galPerFtSwitchCell = SwitchCellTemplate.CreateSwitchCellLayout (galPerFtLabel, galPerFtSwitch, Color.FromHex (Constants.pickerRowGreyBackgroundColor));
			galPerFtSwitch.IsToggled = Common.configureResultsList [7].isToggled;
			galPerFtSwitch.Toggled += (object sender, ToggledEventArgs e) => {
				Common.configureResultsList[7].isToggled = galPerFtSwitch.IsToggled;
				SwitchButtonToggled(Common.configureResultsList[7 ]);
			};

			var ftPerGalSwitchCell = SwitchCellTemplate.CreateSwitchCellLayout (ftPerGalLabel, ftPerGalSwitch, Color.White);
			ftPerGalSwitch.IsToggled = Common.configureResultsList [8].isToggled;
			ftPerGalSwitch.Toggled += (object sender, ToggledEventArgs e) => {
				Common.configureResultsList[8].isToggled = ftPerGalSwitch.IsToggled;
				SwitchButtonToggled(Common.configureResultsList[8 ]);
			};

			// The order of Children here must match the list indices used by the switches above,
			// or labels and stored states will not line up.
			var scrollView = new ScrollView {
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = Constants.contentBottomPadding,
				Content = new StackLayout {
					Spacing = Constants.zeroSpacing,
					Children = {
						totalsHeaderLayout,
						bblSwitchCell,
						ft3SwitchCell,
						galSwitchCell,

						factorsHeaderLayout,
						bblPerFtSwitchCell,
						ftPerBblSwitchCell,
						ft3PerFtSwitchCell,
						ftPerFt3SwitchCell,
						galPerFtSwitchCell,
						ftPerGalSwitchCell
					}
				}
			};

			// The navigation bar sits above the scroll view, so only the switch list scrolls.
			Content = new StackLayout {
				Spacing = Constants.zeroSpacing,
				Children = {
					navigationBar,
					scrollView
				}
			};
		}

		/// <summary>
		/// Saves only the single entry that changed, so each toggle makes one save call with that
		/// entry.
		/// </summary>
		void SwitchButtonToggled (ConfigureResultsObject configureResultsObject)
		{
			applicationOptionsDAL.SaveConfigureResults (configureResultsObject);
		}
	}
}
