/*
 * Shared styling values and app-wide state for the Xamarin.Forms UI: colors as hex strings, font
 * sizes, row heights, paddings, image file names and number format patterns. Most members are
 * compile-time constants. The static fields are mutable and shared across the whole process: the
 * selected module, one tube-type selection per screen, and flags. Any code can change them, and
 * every later read sees the change.
 */
using System;
using Xamarin.Forms;

namespace eRedbook
{
	public static class Constants
	{
        // Backgournd Colors
        public const string headerColor                 = "ce3b3a";
        /// <summary>
        /// Colors are stored as six hex digits with no leading '#'.
        /// </summary>
        public const string resetButtonBackgroundColor  = "D3D3D3";
        public const string buttonBorderColor           = "ABABAB";
        public const string buttonRowBackgroundColor    = "fafafa";
        public const string resultRowBackgroundGreyColor    = "F4F4F4";
        public const string resultheaderBackgroundColor    = "D3D3D3";
        public const string homelistGreyBackgroundColor = "fafafa";
        public const string pickerRowGreyBackgroundColor = "fafafa";
        public const string pickeritemBlueColor         = "0099FF";
        public const string tabBackgroundColor          = "E8E8E8";
        public const string tabButtonSelectedColor      = "EDEDED";
        public const string emptyRowColor               = "B5B5B5";
        public const string listSelectionColor          = "D3D3D3";
        public const string contentColor                = "333333";
        public const string addFooterColor              = "999999";

        // Font Sizes
        public const double resultFontSize = 16;
        /// <summary>
        /// Font sizes are doubles because Xamarin.Forms FontSize properties take double.
        /// </summary>
        public const double generalFontSize = 18;
        public const double footerFontSize = 14;
        public const double contentFontSize = 16;
        public const double buttonFontSize = 16;


        // Layout Heights
        public const int homelistRowHeight = 80;
        public const int resultRowHeaderheight = 25;
        public const int resultRowheight = 23;
        public const int pickerRowHeight = 40;
        public const int footerHeight = 40;
        public const int emptyRowheight = 20;
        /// <summary>
        /// Two navigation bar heights exist for transparent and opaque status bars. This class does
        /// not pick between them, so callers must choose.
        /// </summary>
        public const double navBarHeight_transparentStatusBar = 55;
        public const double navBarHeight_opaqStatusBar = 40;
        public const int resetButtonHeight = 40;
        /// <summary>
        /// The button corner radius and border width are ints, unlike the double heights around
        /// them.
        /// </summary>
        public const int buttonBorderRadious = 5;
        public const int buttonBorderWidth = 1;
        public const double termsButtonHeight = 30;
        public const int tabButtonHeight = 55;


        //Padding
        public static Thickness homelistPadding   = new Thickness(0, 5, 10, 5);
        /// <summary>
        /// The Thickness arguments run left, top, right, bottom. For example, footerPadding puts 10
        /// on the left and right and nothing above or below.
        /// </summary>
        public static Thickness footerPadding     = new Thickness(10, 0, 10, 0);
        public static Thickness generalPadding    = new Thickness(10, 0, 10, 0);
        public static Thickness contentPagePadding = new Thickness(10,10, 10,10);
        public static Thickness tabButtonPadding = new Thickness(10, 4, 10, 4);
        public static Thickness pickerLeftLabelPadding = new Thickness(10, 8.5, 0, 0);
        public static Thickness pickerPadding         = new Thickness(0, 0, 10, 0);
        public static Thickness resultListPadding = new Thickness(10, 0, 10, 0);
        public static Thickness buttonRowPadding  = new Thickness(10, 5, 10, 5);
        public static Thickness contentBottomPadding = new Thickness(0, 0, 0, 10);
        public static Thickness rightPadding = new Thickness(0, 0, 10, 0);
        public static Thickness leftPadding = new Thickness(10, 0, 0, 0);

        public static Thickness rightLabelPadding
        {
            // A new Thickness is built on every read and chosen from Device.OS. Both cases have a
            // top inset of 8. iOS gets a right inset of 23, and every other platform gets 10.
            get
            {

                if (Device.OS == TargetPlatform.iOS)
                    return new Thickness(0, 8, 23, 0);

                return new Thickness(0, 8, 10, 0);
            }
        }


        /// <summary>
        /// These paddings are static fields that are not readonly. Assigning one changes the
        /// padding for all layouts built afterwards. Thickness is a struct, so each read hands out
        /// a copy.
        /// </summary>
        public static Thickness rightArrowPadding  = new Thickness(0, 13.5, 10, 0);
        public static Thickness resultGridPadding   = new Thickness(5, 5 , 5, 5);
        public static Thickness favouritesPadding   = new Thickness(10, 5, 10, 5);
        public static Thickness switchCellPadding = new Thickness(0, 4.5, 0, 0);
        public static Thickness resultButtonPadding = new Thickness(10, 20, 10 , 0);


        // Images
        public const string rightArrow             = "disclosureArrow.png";
        /// <summary>
        /// Images are referenced by bare file name, and the platform's resource lookup resolves
        /// them.
        /// </summary>
        public const string tabBackground          = "SegmentedControlBackground.png";
        public const string settingsIcon           = "settings.png";
        public const string quabetroLogo        = "hblogo.png";
        public const string unitOfMeasureIcon      = "uom.png";
        public const string backButtonIcon         = "backButton.png";
        public const string splashImagePortrait    = "splash.png";
        public const string splashImageLandscape   = "splashLandscape.png";
        public const string dimensionsImage        = "dns.png";
        public const string tubeInHoleImage        = "inhole.png";
        public const string tubeInCasingImage      = "incasing.png";
        public const string capacityImage          = "capacity.png";

        // Homepage buttons
        public const double homePageImageHeight = 60;
        /// <summary>
        /// The home page image is 60 high and 30 wide.
        /// </summary>
        public const double homePageImageWidth = 30;

        // resultitem spacing
        public const double resultitemsSpacing = 20;
        public const double zeroSpacing = 0;

        // Tube Types
        public const string Casing_TubeType = "Casing";
        /// <summary>
        /// Tube types are plain strings, so comparisons against them are exact and case-sensitive.
        /// </summary>
        public const string Tubing_TubeType = "Tubing";
        public const string DP_TubeType  = "Drill Pipe";
        public const string CT_TubeType = "Coil Tubing";

        // PI
        public const double pi = Math.PI;

        // Localization general

        public const string UnitOfMeasureGeneral = "UnitOfMeasureGeneral";
        /// <summary>
        /// These are string constants; nothing in this class gives them any meaning beyond their
        /// text.
        /// </summary>
        public const string showOnlyAPIparts     = "ShowOnlyAPIparts";
        public const string favouritesList       = "FavouritesList";
        public const string termsAgreed          = "TermsAgreed";

        public const string englishUnit = "English";
        /// <summary>
        /// The two unit names are the only unit values defined here.
        /// </summary>
        public const string metricUnit = "Metric";

        public const string checkBoxChecked   = "Checked";
        /// <summary>
        /// Checkbox states are kept as strings rather than bool.
        /// </summary>
        public const string checkBoxUnChecked = "UnChecked";


        /// <summary>
        /// The selected module starts at DimensionsStrengths and can be reassigned from anywhere in
        /// the app.
        /// </summary>
        public static Enums.targetPageIds selectedModule = Enums.targetPageIds.DimensionsStrengths;
        /// <summary>
        /// Each screen has its own tube-type field, and all of them start as Casing_TubeType. Each
        /// field holds its own string reference, so assigning one leaves the others unchanged.
        /// </summary>
        public static String tubeType           = Casing_TubeType;
        public static String favouritesTubeType = Casing_TubeType;
        public static String managerFavoritesTubeType = Casing_TubeType;
        public static String dimensionsTubeType = Casing_TubeType;
        public static String casingTubeType     = Casing_TubeType;
        public static String holeTubeType       = Casing_TubeType;
        public static String capacityTubeType   = Casing_TubeType;

        /// <summary>
        /// The API-only filter starts off, and code outside this class must set it.
        /// </summary>
        public static bool showOnlyAPIFlag        = false;


        /// <summary>
        /// In these patterns '#' is an optional digit, '0' a required digit and ',' a group
        /// separator. For example, 1234.5 formats as "1,234.5" here, as "1,234.50" with the
        /// two-decimal pattern and as "1,234.5000" with the four-decimal one. Zero formats as "0".
        /// The actual separators follow the current culture.
        /// </summary>
        public const string dimensionsOutPutFormat = "###,###,##0.###";
        public const string newEntryFormat = "###,###,##0.###";
        public const string OutPutFormat2Decimal = "###,###,##0.00";
        public const string OutPutFormat4Decimal = "###,###,##0.0000";

        /// <summary>
        /// This flag defaults to false and is an ordinary mutable static field, not a build
        /// setting.
        /// </summary>
        public static bool isDevelopment = false;

        // service calls
        public static string adsUrl = "http://www.quabetro.com/public/cem/contents/Mobile/ads.json";

    }
}
