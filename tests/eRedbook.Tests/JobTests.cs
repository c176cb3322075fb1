/*
 * Drives the app end to end through Phone, each test on a fresh install that usually accepts the
 * terms first. Steps find elements by the start of their screen line; asserts look for substrings
 * in the printed screen: "== Name ==" page headers, "-- dialog ... --" markers and "row: label |
 * value" lines. Phone.Start relaunches on the same home folder, so tests call it to show that
 * agreed terms, options and favourites are saved. The banner test serves ads from a local
 * HttpListener and sets statics before launch. The locale test changes the process-wide LANG and
 * restores it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace eRedbook.Tests
{
    /// <summary>One test a job of the app, each on a new install, through the screens.</summary>
    public class JobTests
    {
        /// <summary>Opens Capacity on 7" 26 lbs/ft casing (ID 6.276 in).</summary>
        static void OpenCapacityOf7InchCasing(Phone phone)
        {
            phone.Tap("row: Capacity");
            phone.Tap("button: Casing");
            // OD is picked before Weight because the Weight list depends on the OD; the dimensions
            // test shows 7 leaves only 23 and 26.
            phone.Pick("OD", "7");
            phone.Pick("Weight", "26");
        }

        /// <summary>
        /// Keeps every line holding "] label: " and returns the text after the first "label: " (7
        /// characters), so "[12] label: Served ad one" gives "Served ad one". Every label on the
        /// screen is returned, not just the banner's; callers take Last() as the banner.
        /// </summary>
        static string[] BannerTitles(string screen) => screen.Split('\n').Where(l => l.Contains("] label: ")).Select(l => l.Substring(l.IndexOf("label: ") + 7)).ToArray();

        [Fact]
        public void Terms_are_shown_until_agreed_and_then_home_opens_directly()
        {
            // A new install has no agreement saved, so the terms page opens first.
            var phone = new Phone();
            Assert.Contains("== TermsAndConditionsAccept ==", phone.Screen);
            phone.Tap("button: Terms and Conditions");
            Assert.Contains("-- dialog: License Agreement --", phone.Screen);
            // Cancel saves nothing and returns to the terms page.
            phone.Tap("button: Cancel");
            Assert.Contains("== TermsAndConditionsAccept ==", phone.Screen);
            phone.Tap("button: Terms and Conditions");
            phone.Tap("button: Agree");
            Assert.Contains("== Home ==", phone.Screen);
            // Back from Home closes the app; the relaunch on the same home folder then skips the
            // terms because the agreement was saved.
            phone.Run("back");
            Assert.Contains("(the app is closed)", phone.Screen);
            Assert.Contains("== Home ==", phone.Start().Screen);
        }

        [Fact]
        public void Home_banner_shows_fetched_ads_online_and_bundled_ads_offline()
        {
            // Two ads: the first has an absolute address and the second only the relative "two".
            const string served = "{\"baseUrl\":\"http://127.0.0.1/\",\"ads\":[{\"title\":\"Served ad one\",\"url\":\"http://127.0.0.1/one\"},{\"title\":\"Served ad two\",\"url\":\"two\"}]}";
            // Binding port 0 lets the system choose a free port. The listener is stopped at once
            // so HttpListener can take that port.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var prefix = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            // Only the first request is answered, with the served body whatever the path.
            Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                var body = Encoding.UTF8.GetBytes(served);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            // beforeLaunch runs after the new load of the app and before Launch, so startup sees
            // the local ads address and the network flag set to true.
            var phone = new Phone(beforeLaunch: p =>
            {
                p.SetStatic("eRedbook.Constants", "adsUrl", prefix + "ads.json");
                p.SetStatic("Android.Net.ConnectivityManager", "NetworkOn", true);
            }).AcceptTerms();
            Assert.Contains("[5] row: Capacity", phone.Screen);
            // Gives the app 6.5 seconds so the fetch finishes before the saved copy is read.
            phone.Wait(6.5);
            listener.Stop();
            // The fetched body is stored unchanged in AdsJson.txt in the install's home folder.
            Assert.Equal(served, File.ReadAllText(Path.Combine(phone.Home, "AdsJson.txt")));
            // Waiting 0 reads the banner now; waiting 5 more seconds reads the next ad. Either way
            // the title must be a served ad.
            foreach (var seconds in new[] { 0, 5 })
            {
                var title = BannerTitles(phone.Wait(seconds)).Last();
                Assert.StartsWith("Served ad", title);
                var screen = phone.Tap("label: " + title);
                // Ad two's relative address opens nothing.
                if (title.EndsWith("one")) Assert.Contains("opened: http://127.0.0.1/one", screen);
                else Assert.DoesNotContain("opened:", screen);
            }
            // A relaunch without beforeLaunch loads the app afresh, so the ads address and network
            // flag set earlier do not carry over. The listener is also stopped, and the banner
            // must come from the bundled Assets/ads.json.
            phone.Start().Wait(6.5);
            var first = BannerTitles(phone.Screen).Last();
            var bundled = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "ads.json"));
            Assert.Contains("\"" + first + "\"", bundled);
            // After 5 seconds the banner must have moved to another ad.
            phone.Wait(5);
            Assert.NotEqual(first, BannerTitles(phone.Screen).Last());
        }

        [Fact]
        public void Dimensions_and_strengths_narrow_the_pickers_and_list_the_picked_pipe()
        {
            var phone = new Phone().AcceptTerms();
            phone.Tap("row: Dimensions and Strengths");
            phone.Tap("button: Casing");
            phone.Pick("OD", "7");
            // "items N" prints the picker's list as "(items: 23 ; 26)" on its first line. The
            // parentheses are trimmed before comparing.
            Assert.Equal("items: 23 ; 26", phone.Run("items " + phone.Number("picker Weight:")).Split('\n')[0].Trim('(', ')'));
            phone.Pick("Weight", "26");
            // The ID row appears once OD and Weight are set. The drift and pressure rows need a
            // Grade as well.
            Assert.Contains("row: ID | 6.276 in", phone.Screen);
            phone.Pick("Grade", "N-80");
            Assert.Contains("row: Drift Diameter (in) | 6.151", phone.Screen);
            Assert.Contains("row: Collapse Pressure (psi) | 5,410", phone.Screen);
            Assert.Contains("row: Internal Yield Pressure (psi) | 7,240", phone.Screen);
        }

        [Fact]
        public void Pipe_in_hole_gives_the_annular_volume_with_excess()
        {
            var phone = new Phone().AcceptTerms();
            phone.Tap("row: Pipe in Hole");
            phone.Tap("button: Casing");
            // Hole Diameter is a label line here, not a row.
            phone.Enter("label: Hole Diameter", "8.5");
            phone.Pick("OD", "7");
            phone.Enter("row: Depth", "1000");
            phone.Enter("row: Excess", "10");
            phone.Tap("button: Get Results");
            Assert.Contains("== Results ==", phone.Screen);
            Assert.Contains("label: 8.5 in", phone.Screen);
            // Consistent with (8.5² − 7²) / 1029.4 = 0.022586 bbl/ft. Over 1000 ft with 10% excess
            // this is 24.845 bbl, and its inverse gives 40.25 ft/bbl.
            Assert.Contains("row: bbl | 24.84", phone.Screen);
            Assert.Contains("row: ft/bbl | 40.2508", phone.Screen);
        }

        [Fact]
        public void Pipe_in_casing_gives_the_annular_volume_labelled_by_casing_id_and_string_od()
        {
            var phone = new Phone().AcceptTerms();
            phone.Tap("row: Pipe in Casing");
            phone.Pick("OD", "7");
            phone.Pick("Weight", "26");
            phone.Pick("Grade", "J-55");
            phone.Tap("button: Tubing");
            // The tubing OD picker is found by its "-" (nothing picked), which tells it apart from
            // the casing OD picker already set to 7.
            phone.Run("pick " + phone.Number("picker OD: -") + " 2 3/8");
            phone.Enter("row: Depth", "1000");
            phone.Tap("button: Get Results");
            // Each value is the element numbered right after its label.
            Assert.Contains("label: ID\n[5] label: 6.276 in", phone.Screen);
            Assert.Contains("label: OD\n[9] label: 2.375 in", phone.Screen);
            // Consistent with (6.276² − 2.375²) / 1029.4 × 1000 = 32.78 bbl.
            Assert.Contains("row: bbl | 32.78", phone.Screen);
        }

        [Fact]
        public void Capacity_gives_the_internal_volume_of_the_picked_pipe()
        {
            var phone = new Phone().AcceptTerms();
            OpenCapacityOf7InchCasing(phone);
            phone.Enter("label: Depth", "1000");
            phone.Tap("button: Get Results");
            // 6.276² / 1029.4 × 1000 = 38.26 bbl, and 38.26 × 42 is about 1,607 gal.
            Assert.Contains("row: bbl | 38.26", phone.Screen);
            Assert.Contains("row: gal | 1,607.03", phone.Screen);
        }

        [Fact]
        public void Results_copy_puts_the_results_on_the_clipboard_and_says_so()
        {
            var phone = new Phone().AcceptTerms();
            OpenCapacityOf7InchCasing(phone);
            // No depth is entered, so the copied text shows a depth of 1 ft and totals of one
            // foot: 0.0383 bbl/ft rounds to 0.04 bbl.
            phone.Tap("button: Get Results");
            Assert.DoesNotContain("copied", phone.Screen);
            phone.Tap("button: Copy");
            Assert.Contains("label: Results copied to the clipboard", phone.Screen);
            // The clipboard is read by reflection because the app's types live in Phone's own load
            // of the app.
            var context = phone.Static("Android.App.Application", "Context");
            var clipboardManager = context.GetType().GetMethod("GetSystemService").Invoke(context, new object[] { "clipboard" });
            var clipboard = (string)clipboardManager.GetType().GetProperty("Text").GetValue(clipboardManager);
            Assert.StartsWith("OD: 7 in\nWeight: 26 lbs/ft\nID: 6.276 in\nDepth: 1 ft\nTotals\n", clipboard);
            Assert.Contains("\t\t\t\t\tbbl: 0.04\n", clipboard);
            Assert.Contains("Factors\n\t\t\t\t\tbbl/ft: 0.0383\n", clipboard);
        }

        [Fact]
        public void Entry_checks_refuse_a_value_outside_the_field_limits()
        {
            var phone = new Phone().AcceptTerms();
            phone.Tap("row: Pipe in Hole");
            // A refused value leaves the entry page open with the limits message.
            phone.Enter("row: Depth", "0");
            Assert.Contains("Depth must be between 1 and 328080.71.", phone.Screen);
            Assert.Contains("== NewEntry ==", phone.Screen);
        }

        [Fact]
        public void Units_button_converts_the_capacity_depth_and_its_results()
        {
            var phone = new Phone().AcceptTerms();
            OpenCapacityOf7InchCasing(phone);
            phone.Enter("label: Depth", "1000");
            // Switching Depth to metres converts the 1000 ft already entered to 304.8 m. The
            // results stay 38.26 bbl because the length is the same.
            phone.Tap("button: UoM");
            phone.Pick("Depth", "m");
            phone.Tap("button: Save");
            Assert.Contains("label: 304.8 m", phone.Screen);
            Assert.Contains("row: Grade | Select", phone.Screen);
            phone.Tap("button: Get Results");
            Assert.Contains("label: 304.8 m", phone.Screen);
            Assert.Contains("row: bbl | 38.26", phone.Screen);
        }

        [Fact]
        public void Options_unit_and_api_switch_are_saved_and_change_the_od_lists()
        {
            var phone = new Phone().AcceptTerms();
            phone.Tap("button: settings.png");
            // The version is the element right after the Version label.
            Assert.Contains("label: Version\n[13] label: 1.0", phone.Screen);
            Assert.Contains("[3] label: This application gives reference figures", phone.Tap("label: Terms and Conditions"));
            phone.Run("back");
            Assert.Contains("[3] label: eRedbook is a pocket reference", phone.Tap("label: About"));
            phone.Run("back");
            // Metric units and the switch are set, then the relaunch at 254 shows both were saved.
            phone.Pick("Unit of Measure", "Metric");
            phone.Tap("switch: on");
            phone.Start();
            phone.Tap("row: Dimensions and Strengths");
            phone.Tap("button: Casing");
            var items = phone.Run("items " + phone.Number("picker OD:"));
            // Metric OD items in millimetres, e.g. 7 in × 25.4 = 177.8.
            Assert.Contains("(items: 114.3 ; 139.7 ; 177.8 ; 193.675 ; 244.475)", items);
            phone.Pick("OD", "193.675");
            Assert.Contains("The selected part is not an API part.", phone.Screen);
            // After back and picking another OD, picking 193.675 again brings the message back.
            phone.Run("back");
            phone.Pick("OD", "177.8");
            Assert.Contains("The selected part is not an API part.", phone.Pick("OD", "193.675"));
        }

        [Fact]
        public void Options_results_configuration_is_saved_and_filters_the_results()
        {
            var phone = new Phone().AcceptTerms();
            phone.Tap("button: settings.png");
            phone.Tap("label: Configure Results");
            // Taps the element after the bbl label, its toggle. The relaunch proves the choice was
            // saved, and ft³ stays listed.
            phone.Run("tap " + (phone.Number("label: bbl") + 1));
            phone.Start();
            OpenCapacityOf7InchCasing(phone);
            phone.Tap("button: Get Results");
            Assert.DoesNotContain("row: bbl |", phone.Screen);
            Assert.Contains("row: ft³ |", phone.Screen);
        }

        [Fact]
        public void Favourites_are_added_once_filled_back_and_deleted_when_ticked()
        {
            var phone = new Phone().AcceptTerms();
            phone.Tap("row: Dimensions and Strengths");
            phone.Tap("button: Casing");
            phone.Pick("OD", "7");
            phone.Pick("Weight", "26");
            phone.Pick("Grade", "J-55");
            // A second add of the same pipe raises the duplicate dialog instead of a second
            // favourite.
            phone.Tap("button: Add to Favorites");
            Assert.Contains("-- dialog: Favorite Added --", phone.Screen);
            phone.Tap("button: OK");
            phone.Tap("button: Add to Favorites");
            Assert.Contains("-- dialog: Already a Favorite --", phone.Screen);
            phone.Tap("button: OK");
            phone.Tap("button: Reset Selections");
            phone.Tap("button: Get from Favorites");
            // Filling back from the favourite restores the grade as well. Its collapse value,
            // 4,320, differs from N-80's 5,410.
            phone.Tap("row: 7\" | 26 lbs/ft | 6.276\"");
            Assert.Contains("row: Grade | J-55", phone.Screen);
            Assert.Contains("row: Collapse Pressure (psi) | 4,320", phone.Screen);

            phone.Run("back");
            phone.Tap("button: settings.png");
            phone.Tap("label: Manage Favorites");
            phone.Tap("button: Add");
            phone.Tap("button: Casing");
            phone.Pick("OD", "9 5/8");
            phone.Pick("Weight", "40");
            phone.Tap("button: Add Favorite");
            phone.Tap("button: OK");
            phone.Run("back");
            // The element after the 7" row is its tick. The delete button appears only once a
            // favourite is ticked.
            phone.Run("tap " + (phone.Number("row: 7\" | 26") + 1));
            Assert.Contains("button: Delete Selected Favorites", phone.Screen);
            phone.Tap("button: Delete Selected Favorites");
            // The relaunch shows the deletion was saved and the 9 5/8" favourite kept.
            phone.Start();
            phone.Tap("button: settings.png");
            phone.Tap("label: Manage Favorites");
            phone.Tap("button: Casing");
            Assert.DoesNotContain("row: 7\"", phone.Screen);
            Assert.Contains("row: 9 5/8\" | 40 lbs/ft | 8.835\"", phone.Screen);
        }

        [Fact]
        public void Locale_sets_the_resource_culture_and_the_number_format()
        {
            try
            {
                var phone = new Phone("de_DE.UTF-8").AcceptTerms();
                Assert.Equal("de-DE", ((System.Globalization.CultureInfo)phone.Static("eRedbook.AppResources", "Culture")).Name);
                phone.Tap("row: Capacity");
                phone.Tap("button: Casing");
                phone.Pick("OD", "7");
                phone.Pick("Weight", "26");
                // German number format uses a decimal comma.
                Assert.Contains("row: ID | 6,276 in", phone.Screen);
                phone.Enter("label: Depth", "1000");
                phone.Tap("button: Get Results");
                Assert.Contains("row: bbl | 38,26", phone.Screen);
            }
            finally
            {
                // LANG is process-wide, so it is restored for later tests even when an assert
                // fails.
                Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
            }
        }
    }
}
