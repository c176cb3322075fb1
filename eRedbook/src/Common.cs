/*
 * Provides static helpers and app-wide state shared by the pages: click flashes, tab highlighting,
 * orientation checks, labels, favourites, terms acceptance and number formatting. The unit
 * preference is read from Application.Current.Properties, and English is stored there on the first
 * read when no value exists. That preference then decides which unit names, label dictionaries and
 * picker caches the other helpers use. The picker caches are static English and metric string
 * lists filled elsewhere. They are matched by position, so a value found in one list is read back
 * from the same index in its partner. Favourites are loaded, checked for duplicates and saved
 * through ApplicationOptionsDAL. Numbers are formatted through the ILocalize service resolved by
 * DependencyService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Globalization;
using System.Threading.Tasks;
using System.Resources;

namespace eRedbook
{
    /// <summary>
    /// All members are static, so every field below acts as a global shared by every page that
    /// touches it.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// Starts false; nothing in this class reads or changes it.
        /// </summary>
        public static bool isAlertVisible = false;

        /// <summary>
        /// Nine result entries keyed by short names, each starting with isToggled true. Because the
        /// list is static, a toggle changed on one page is seen everywhere else.
        /// </summary>
        public static List<ConfigureResultsObject> configureResultsList = new List<ConfigureResultsObject>()
        {
            new ConfigureResultsObject(){ name = "bbl" , isToggled = true},
            new ConfigureResultsObject(){ name = "ft3" , isToggled = true},
            new ConfigureResultsObject(){ name = "gal" , isToggled = true},
            new ConfigureResultsObject(){ name = "bblft" , isToggled = true},
            new ConfigureResultsObject(){ name = "ftbbl" , isToggled = true},
            new ConfigureResultsObject(){ name = "ft3ft" , isToggled = true},
            new ConfigureResultsObject(){ name = "ftft3" , isToggled = true},
            new ConfigureResultsObject(){ name = "galft" , isToggled = true},
            new ConfigureResultsObject(){ name = "ftgal" , isToggled = true},
        };

        /// <summary>
        /// Nothing in this class assigns or reads this value.
        /// </summary>
        public static DateTime sleepTime;
        public static AdsJsonTemplate adTemplate = new AdsJsonTemplate();
        /// <summary>
        /// A fixed en-US culture that stays the same whatever the device culture is; FormatNumber
        /// below formats through ILocalize rather than this field.
        /// </summary>
        public static System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US");

        /// <summary>
        /// These picker caches are filled elsewhere. The lookups below treat each English list and
        /// its metric partner as parallel: an index found in one is used to read the other. Both
        /// lists must therefore hold the same items in the same order and count.
        /// </summary>
        public static List<string> odPickerValuesEnglishForPageLaunch = new List<string>();
        public static List<string> odPickerValuesMetricForPageLaunch = new List<string>();
        public static List<string> odPickerValuesEnglish = new List<string>();
        public static List<string> wtPickerValuesEnglish = new List<string>();
        public static List<string> idPickerValuesEnglish = new List<string>();
        public static List<string> odPickerValuesMetric = new List<string>();
        public static List<string> wtPickerValuesMetric = new List<string>();
        public static List<string> idPickerValuesMetric = new List<string>();
        public static List<string> innerOdPickerValuesEnglish = new List<string>();
        public static List<string> innerOdPickerValuesMetric = new List<string>();

        /// <summary>
        /// Flashes the view with the list selection color for 300 ms, then puts the old color back.
        /// As an async void method it returns to the caller at its first await, so the flash cannot
        /// be awaited. Any exception is swallowed and the view keeps whatever color it had at that
        /// point.
        /// </summary>
        public static async void CreateClickEffect(View view)
        {
            try
            {
                // The original color is captured before the change so that it can be restored
                // after the delay.
                Color bgColor = view.BackgroundColor;
                view.BackgroundColor = Color.FromHex(Constants.listSelectionColor);
                await Task.Delay(300);
                view.BackgroundColor = bgColor;
            }
            catch
            {
            }

        }

        /// <summary>
        /// Same 300 ms flash and restore as CreateClickEffect, but with a fixed blue highlight
        /// instead of the configured selection color.
        /// </summary>
        public static async void CreateBannerClickEffect(View view)
        {
            try
            {
                Color bgColor = view.BackgroundColor;
                view.BackgroundColor = Color.Blue;
                await Task.Delay(300);
                view.BackgroundColor = bgColor;
            }
            catch
            {
            }

        }

        /// <summary>
        /// Compares the page's current Width and Height. Taller than wide is Portrait and wider
        /// than tall is Landscape.
        /// </summary>
        public static Enums.deviceOrientation CheckDeviceOrientation(Page page)
        {
            double width = page.Width;
            double height = page.Height;
            // Portrait is the default, so a page whose width equals its height reports Portrait
            // because neither branch below changes it.
            Enums.deviceOrientation orientation = Enums.deviceOrientation.Portrait;

            try
            {
                if (height > width)
                {
                    orientation = Enums.deviceOrientation.Portrait;
                }

                if (height < width)
                {
                    orientation = Enums.deviceOrientation.Landscape;
                }

            }
            catch
            {
            }

            return orientation;
        }

        /// <summary>
        /// Builds twenty output rows in a fixed order. The labels are built on each call, so they
        /// reflect the unit preference at that moment. Unit suffixes are passed as English names
        /// and GetGloballyPreferedUnit swaps in the mapped metric name when metric is set. Rows
        /// without a suffix carry only the resource text.
        /// </summary>
        public static List<OutputObject> CreateOutPutTableRows()
        {

            var outPutTableRows = new List<OutputObject>()
            {
                new OutputObject(){ labelText = AppResources.Drift_Dia + " (" + GetGloballyPreferedUnit("in") + ")"},
                new OutputObject(){ labelText = AppResources.Coupling_Type_Code },
                new OutputObject(){ labelText = AppResources.Thread_Type_Code },
                new OutputObject(){ labelText = AppResources.clpg_od + " (" + GetGloballyPreferedUnit("in") + ")"},
                new OutputObject(){ labelText = AppResources.clpg_id + " (" + GetGloballyPreferedUnit("in") + ")"},
                new OutputObject(){ labelText = AppResources.Coupling_Length + " (" + GetGloballyPreferedUnit("in") + ")"},
                new OutputObject(){ labelText = AppResources.Collapse_Pressure + " (" + GetGloballyPreferedUnit("psi") + ")"},
                new OutputObject(){ labelText = AppResources.Internal_Yield_Pressure + " (" + GetGloballyPreferedUnit("psi") +")"},
                new OutputObject(){ labelText = AppResources.Tension_Strength + " (" + GetGloballyPreferedUnit("lbs/ft") +")"},
                new OutputObject(){ labelText = AppResources.Pre_Expansion_Diameter + " (" + GetGloballyPreferedUnit("in") +")"},
                new OutputObject(){ labelText = AppResources.Obsolete_date},
                new OutputObject(){ labelText = AppResources.Joint_Yield_Strength +  " (" + GetGloballyPreferedUnit("lbs/ft") +")"},
                new OutputObject(){ labelText = AppResources.Aly_Code  },
                new OutputObject(){ labelText = AppResources.Upstate_Dia + " (" + GetGloballyPreferedUnit("in") +")"},
                new OutputObject(){ labelText = AppResources.Markup_Torque_Max},
                new OutputObject(){ labelText = AppResources.Markup_Torque_Min},
                new OutputObject(){ labelText = AppResources.Torsion_Strength + " (" + GetGloballyPreferedUnit("lbs/ft") +")"},
                new OutputObject(){ labelText = AppResources.Hydrostatic_Test_Pressure + " (" + GetGloballyPreferedUnit("psi") +")"},
                new OutputObject(){ labelText = AppResources.Body_Yield_Strength + " (" + GetGloballyPreferedUnit("lbs/ft") +")"},
                new OutputObject(){ labelText = AppResources.Plain_End_Wt + " (" + GetGloballyPreferedUnit("lb") +")"},
            };

            return outPutTableRows;
        }


        /// <summary>
        /// Any preference other than the English constant, including an unexpected stored value,
        /// selects the metric totals dictionary.
        /// </summary>
        public static Dictionary<string, string> GetTotalsLabels()
        {
            string unitPref = GetUnitOfPreferenceFromApplicationproperties();

            if (unitPref == Constants.englishUnit)
            {
                return UnitConversions.TotalsEnglish;
            }
            else
            {
                return UnitConversions.TotalsMetric;
            }
        }

        /// <summary>
        /// Same choice as GetTotalsLabels: English gives the English factors and anything else
        /// gives the metric factors.
        /// </summary>
        public static Dictionary<string, string> GetFactorsLabels()
        {
            string unitPref = GetUnitOfPreferenceFromApplicationproperties();

            if (unitPref == Constants.englishUnit)
            {
                return UnitConversions.FactorsEnglish;
            }
            else
            {
                return UnitConversions.FactorsMetric;
            }
        }

        /// <summary>
        /// Writes the object into the Xamarin.Forms Properties dictionary and starts a save to
        /// storage. The return value is true whatever happens, even when the write throws.
        /// </summary>
        public static bool SaveToApplicationProperties(string key, object customObject)
        {
            try
            {
                Application.Current.Properties[key] = customObject;
                Application.Current.SavePropertiesAsync();
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Returns null both for a missing key and when the access throws, so a null result does
        /// not tell those cases apart.
        /// </summary>
        public static object GetFromApplicationProperties(string key)
        {
            object obj = null;

            try
            {
                if (Application.Current.Properties.ContainsKey(key))
                {
                    obj = Application.Current.Properties[key];
                }
            }
            catch
            {
            }

            return obj;
        }

        /// <summary>
        /// Ensures each of the four tube types has a favourites entry under the key favouritesList
        /// plus the tube type name. A key that already exists is left untouched, so stored
        /// favourites are never replaced by an empty list.
        /// </summary>
        public static void CreateEmptyFavourites()
        {
            try
            {
                string key = "";

                key = Constants.favouritesList + Constants.Casing_TubeType;
                if (!Application.Current.Properties.ContainsKey(key))
                {
                    List<FavouriteObject> list = new List<FavouriteObject>();
                    Application.Current.Properties[key] = list;
                }

                key = Constants.favouritesList + Constants.Tubing_TubeType;
                if (!Application.Current.Properties.ContainsKey(key))
                {
                    List<FavouriteObject> list = new List<FavouriteObject>();
                    Application.Current.Properties[key] = list;
                }

                key = Constants.favouritesList + Constants.DP_TubeType;
                if (!Application.Current.Properties.ContainsKey(key))
                {
                    List<FavouriteObject> list = new List<FavouriteObject>();
                    Application.Current.Properties[key] = list;
                }

                key = Constants.favouritesList + Constants.CT_TubeType;
                if (!Application.Current.Properties.ContainsKey(key))
                {
                    List<FavouriteObject> list = new List<FavouriteObject>();
                    Application.Current.Properties[key] = list;
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Each favourite gets a label from CreateFavoriteDisplayString and keeps a reference to
        /// its source object in the row. A null input yields an empty list.
        /// </summary>
        public static List<FavouritesListDataSourceTemplate> CreateFavouritesDisplayList(List<FavouriteObject> favouritesList)
        {
            List<FavouritesListDataSourceTemplate> displayList = new List<FavouritesListDataSourceTemplate>();
            try
            {
                string displayString = "";

                if (favouritesList != null)
                {
                    foreach (var fo in favouritesList)
                    {
                        displayString = CreateFavoriteDisplayString(fo);
                        displayList.Add(new FavouritesListDataSourceTemplate() { listLabel = displayString, favouriteObject = fo });
                    }
                }

                // Rows are striped by position, with even indexes grey and odd indexes white. With
                // three favourites, rows 0 and 2 are grey and row 1 is white.
                for (int i = 0; i < displayList.Count; i = i + 2)
                {
                    displayList[i].backgroundColor = Color.FromHex(Constants.pickerRowGreyBackgroundColor);
                }

                for (int i = 1; i < displayList.Count; i = i + 2)
                {
                    displayList[i].backgroundColor = Color.White;
                }

            }
            catch
            {
            }

            return displayList;
        }

        /// <summary>
        /// Builds the one-line summary of OD, weight and ID for a favourite in the current unit
        /// preference. A null favourite or any failure returns an empty string, because the result
        /// is only assigned once the whole string is built.
        /// </summary>
        public static string CreateFavoriteDisplayString(FavouriteObject favouriteObject)
        {
            string unitOfMeasurePreference = GetUnitOfPreferenceFromApplicationproperties();
            string favoriteDisplayString = "";

            try
            {

                // English values are shown as stored, with a double-quote inch mark after the OD
                // and the ID.
                if (unitOfMeasurePreference == Constants.englishUnit)
                {
                    favoriteDisplayString = favouriteObject.odValueEnglish + "\" | " + favouriteObject.weightValueEnglish + " " + favouriteObject.weightUnit + " | " + favouriteObject.idValueEnglish + "\"";
                }
                else
                {
                    // The OD is held as an English string, so the DAL first turns it into a double
                    // before metric conversion. Weight and ID are passed straight to
                    // ConvertToMetric.
                    eRedbookDAL eRedContext = new  eRedbookDAL();
                    double rdoutdiaValue = eRedContext.GetDoubleOutDia(favouriteObject.odValueEnglish);

                    double odInMetric = UnitConversions.ConvertToMetric(rdoutdiaValue, favouriteObject.odUnit);
                    double weightInMetric = UnitConversions.ConvertToMetric(favouriteObject.weightValueEnglish, favouriteObject.weightUnit);
                    double idInMetric = UnitConversions.ConvertToMetric(favouriteObject.idValueEnglish, favouriteObject.idUnit);

                    // Each part becomes the formatted number, a space and the metric unit name,
                    // and the parts are joined by " | ".
                    favoriteDisplayString = Common.FormatNumber(odInMetric, Constants.dimensionsOutPutFormat) + " " + GetGloballyPreferedUnit(favouriteObject.odUnit) + " | " + Common.FormatNumber(weightInMetric, Constants.dimensionsOutPutFormat) + " " + GetGloballyPreferedUnit(favouriteObject.weightUnit) + " | " + Common.FormatNumber(idInMetric, Constants.dimensionsOutPutFormat) + " " + GetGloballyPreferedUnit(favouriteObject.idUnit);
                }
            }
            catch
            {
            }

            return favoriteDisplayString;
        }

        /// <summary>
        /// Matches on the English OD, weight, ID and grade values. The loop has no break, so when
        /// several entries match, the last index wins: matches at 1 and 4 return 4. The result is
        /// -1 when there is no match or the list is null. A null newFavourite with a non-empty list
        /// throws at index 0, and the catch leaves -1.
        /// </summary>
        public static int CheckFavouriteExists(List<FavouriteObject> favouriteList, FavouriteObject newFavourite)
        {
            int indexFound = -1;
            try
            {

                if (favouriteList != null)
                {
                    for (int i = 0; i < favouriteList.Count; i++)
                    {
                        if (favouriteList[i].odValueEnglish == newFavourite.odValueEnglish && favouriteList[i].weightValueEnglish == newFavourite.weightValueEnglish 
                            && favouriteList[i].idValueEnglish == newFavourite.idValueEnglish && favouriteList[i].gradeValueEnglish == newFavourite.gradeValueEnglish)
                        {
                            indexFound = i;
                        }
                    }
                }

            }
            catch
            {
            }

            return indexFound;
        }

        /// <summary>
        /// Buttons are matched to the selection by Text, not by reference, so any button with the
        /// same text as the selected one is styled as selected. The selected button gets a border,
        /// black text and the selected tab color; the others lose their border and background and
        /// turn gray. A null selectedButton throws on the first comparison and leaves all buttons
        /// unchanged.
        /// </summary>
        public static void HighlightButton(Button selectedButton, params Button[] allTabButtons)
        {
            try
            {
                foreach (var button in allTabButtons)
                {
					if (selectedButton.Text == button.Text)
					{
						button.BorderWidth = 1;
						button.TextColor = Color.Black;
						button.BackgroundColor = Color.FromHex(Constants.tabButtonSelectedColor);
					}
					else
					{
						button.BorderWidth = 0;
						button.TextColor = Color.Gray;
						button.BackgroundColor = Color.Transparent;
					}
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the "gal" total is checked. If that key is missing, the lookup throws and the
        /// result stays false.
        /// </summary>
        public static bool CheckNegativeResults(Dictionary<string, double> results)
        {
            bool result = false;

            try
            {
                double galTotalValue = results["gal"];

                if(galTotalValue < 0)
                {
                    result = true;
                }

            }
            catch
            {
            }

            return result;

        }

        /// <summary>
        /// Both diameters are converted to inches so inputs in different units compare correctly.
        /// For example, a 7 in container with a 200 mm inner tubular gives about 7.87 in for the
        /// inner one, which is larger, so the message is Neg_larger_container. Equal or smaller
        /// inner sizes give Neg_manystrings_container. A failed conversion returns an empty string.
        /// </summary>
        public static string CheckValidationError(double containerDia, string containerDia_unit, double innerTubularDia, string innerTubularDia_unit)
        {
            string message = "";

            try
            {
                double containerDia_inches = UnitConversions.ConvertUnit(Enums.unitType.Length, containerDia, containerDia_unit, "in");
                double innerTubularDia_inches = UnitConversions.ConvertUnit(Enums.unitType.Length, innerTubularDia, innerTubularDia_unit, "in");

                if (innerTubularDia_inches > containerDia_inches)
                {
                    message = AppResources.Neg_larger_container;
                }
                else
                {
                    message = AppResources.Neg_manystrings_container;
                }
            }
            catch
            {
            }

            return message;
        }

        /// <summary>
        /// Used search picker on dimConfiguration page
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="localUnitPreference"></param>
        /// <returns></returns>
        public static List<string> unitOfMeasurePickerList(string unit, string localUnitPreference)
        {
            // The returned pair is always ordered English first and metric second, whichever
            // preference is passed.
            List<string> unitList = new List<string>();

            try
            {

                string metricUnit;
                string englishUnit;

                // A preference matching neither constant leaves the list empty. So does a unit
                // missing from the lookup dictionary, because the lookup throws before anything is
                // added.
                switch (localUnitPreference)
                {
                    case Constants.englishUnit:

                        metricUnit = UnitConversions.englishUnitNamesToMetricUnitNames[unit];
                        unitList.Add(unit);
                        unitList.Add(metricUnit);

                        break;

                    case Constants.metricUnit:

                        englishUnit = UnitConversions.metricUnitNamesToEnglishUnitNames[unit];
                        unitList.Add(englishUnit);
                        unitList.Add(unit);

                        break;
                }

            }
            catch
            {
            }

            return unitList;
        }
        

        /// <summary>
        /// The first read with no stored value writes English back, so from then on every unit
        /// helper sees a set preference.
        /// </summary>
        public static string GetUnitOfPreferenceFromApplicationproperties()
        {
            // Convert.ToString turns a null object into an empty string, so the null check below
            // is an extra guard.
            string unit = Convert.ToString(GetFromApplicationProperties(Constants.UnitOfMeasureGeneral)); // if null returns empty string

            if (unit == "" || unit == null)
            {
                unit = Constants.englishUnit;
                SaveToApplicationProperties(Constants.UnitOfMeasureGeneral, unit);
            }

            return unit;
        }

        /// <summary>
        /// The input is returned unchanged under English preference, under an unrecognised
        /// preference, or when metric is set but the unit has no metric mapping.
        /// </summary>
        public static string GetGloballyPreferedUnit(string unitInEnglish)
        {
            string unitOfMeasurePreference = GetUnitOfPreferenceFromApplicationproperties();
            string unit = unitInEnglish;

            switch (unitOfMeasurePreference)
            {
                case Constants.englishUnit:
                    unit = unitInEnglish;
                    break;

                case Constants.metricUnit:
                    if (UnitConversions.englishUnitNamesToMetricUnitNames.ContainsKey(unitInEnglish))
                    {
                        unit = UnitConversions.englishUnitNamesToMetricUnitNames[unitInEnglish];
                    }
                    break;
            }

            return unit;
        }

        /// <summary>
        /// Maps a metric picker value to the English item at the same index. Under English
        /// preference the value passes through, and an empty or null value gives an empty string.
        /// </summary>
        public static string GetEnglishPickerValue(string value, string unitPreference, string pickerName) // only for  ID, OD, WT
        {
            if(string.IsNullOrEmpty(value))
            {
                return "";
            }

            int index = 0;
            string stringValue = "";

            if (unitPreference == Constants.metricUnit)
            {
                try
                {
                    switch (pickerName)
                    {
                        case "OD":
                            index = findIndexInMetrix(value, odPickerValuesMetric);
                            // The metric lookup compares formatted numbers, so a rounded display
                            // value still finds its unrounded cache entry. A miss gives index -1,
                            // which makes this list access throw, and the catch leaves the empty
                            // string. An unknown picker name also returns an empty string.
                            stringValue = odPickerValuesEnglish[index];
                            break;

                        case "Weight":
                            index = findIndexInMetrix(value, wtPickerValuesMetric);
                            stringValue = wtPickerValuesEnglish[index];
                            break;

                        case "ID":
                            index = findIndexInMetrix(value, idPickerValuesMetric);
                            stringValue = idPickerValuesEnglish[index];
                            break;
                    }
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                stringValue = value;
            }

            return stringValue;
        }

        /// <summary>
        /// Returns the first index whose entry formats the same as value under
        /// dimensionsOutPutFormat, or -1 when nothing matches. Non-numeric strings come back from
        /// FormatNumber unchanged, so they are compared as raw text.
        /// </summary>
        public static int findIndexInMetrix(string value, IList<string> metrix)
        {
            for (var i = 0; i < metrix.Count; i++)
            {
                var dictionaryValue = Common.FormatNumber(metrix[i], Constants.dimensionsOutPutFormat);

                var formattedValue = Common.FormatNumber(value, Constants.dimensionsOutPutFormat);

                if (dictionaryValue.Equals(formattedValue))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Uses the same matching as findIndexInMetrix but returns the cached string itself, which
        /// keeps the full unrounded value behind a rounded display. An empty string means no match.
        /// </summary>
        public static string findUnroundValueInMetrix(string value, List<string> metrix)
        {
            for (var i = 0; i < metrix.Count; i++)
            {
                var dictionaryValue = Common.FormatNumber(metrix[i], Constants.dimensionsOutPutFormat);

                var formattedValue = Common.FormatNumber(value, Constants.dimensionsOutPutFormat);

                if (dictionaryValue.Equals(formattedValue))
                {
                    return metrix[i];
                }
            }

            return "";
        }

        /// <summary>
        /// Counterpart of GetEnglishPickerValue. Here IndexOf needs an exact string match in the
        /// English cache rather than a formatted comparison. A miss gives -1, the partner list
        /// access throws, and the result stays empty.
        /// </summary>
        public static string GetMetricPickerValue(string value, string unitPreference, string pickerName) // only for  ID, OD, WT
        {
            int index = 0;
            string stringValue = "";

            if (unitPreference == Constants.englishUnit)
            {
                try
                {
                    switch (pickerName)
                    {
                        case "OD":
                            index = odPickerValuesEnglish.IndexOf(value);
                            stringValue = odPickerValuesMetric[index];
                            break;

                        case "Weight":
                            index = wtPickerValuesEnglish.IndexOf(value);
                            stringValue = wtPickerValuesMetric[index];
                            break;

                        case "ID":
                            index = idPickerValuesEnglish.IndexOf(value);
                            stringValue = idPickerValuesMetric[index];
                            break;
                    }
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                stringValue = value;
            }

            return stringValue;
        }

        /// <summary>
        /// Searches the English cache first and then the metric cache, and returns the index from
        /// whichever list matched. That index serves for either list only because the lists run in
        /// parallel. A miss or an unrecognised picker name, including InnerOD, gives -1.
        /// </summary>
        public static int GetNewPickerIndex(string value, string pickerName) // only in DimConfiguration page where Global Unit Pref has been changed such that dim config page will show picker items in new units // NOTE non rounded numbers of english to metric will be foolw by metrix rounded value.
        {
            int index = -1;

            switch (pickerName)
            {
                case "OD":
                     index = findIndexInMetrix(value, odPickerValuesEnglish);
                    if (index < 0)
                    {
                        index = findIndexInMetrix(value, odPickerValuesMetric);
                    }
                    break;

                case "Weight":
                    index = findIndexInMetrix(value, wtPickerValuesEnglish);
                    if (index < 0)
                    {
                        index = findIndexInMetrix(value, wtPickerValuesMetric);
                    }
                    break;

                case "ID":
                    index = findIndexInMetrix(value, idPickerValuesEnglish);
                    if (index < 0)
                    {
                        index = findIndexInMetrix(value, idPickerValuesMetric);
                    }
                    break;
            }

            return index;
        }

        /// <summary>
        /// Uses the same English-then-metric search as GetNewPickerIndex but returns the stored
        /// unrounded string. The result is empty when no list matches or the picker name is
        /// unknown.
        /// </summary>
        public static string GetUnroundValue(string value, string pickerName) // only in DimConfiguration page where Global Unit Pref has been changed such that dim config page will show picker items in new units // NOTE non rounded numbers of english to metric will be foolw by metrix rounded value.
        {
            string unRoundValue = "";

            switch (pickerName)
            {
                case "OD":
                    unRoundValue = findUnroundValueInMetrix(value, odPickerValuesEnglish);
                    if (string.IsNullOrEmpty(unRoundValue))
                    {
                        unRoundValue = findUnroundValueInMetrix(value, odPickerValuesMetric);
                    }
                    break;

                case "Weight":
                    unRoundValue = findUnroundValueInMetrix(value, wtPickerValuesEnglish);
                    if (string.IsNullOrEmpty(unRoundValue))
                    {
                        unRoundValue = findUnroundValueInMetrix(value, wtPickerValuesMetric);
                    }
                    break;

                case "ID":
                    unRoundValue = findUnroundValueInMetrix(value, idPickerValuesEnglish);
                    if (string.IsNullOrEmpty(unRoundValue))
                    {
                        unRoundValue = findUnroundValueInMetrix(value, idPickerValuesMetric);
                    }
                    break;
            }

            return unRoundValue;
        }

        /// <summary>
        /// Only the weight and ID caches are emptied; the OD and inner OD lists keep their items.
        /// </summary>
        public static void ClearSavedPickerValues()
        {
            if (wtPickerValuesEnglish != null)
            {
                wtPickerValuesEnglish.Clear();
            }

            if (wtPickerValuesMetric != null)
            {
                wtPickerValuesMetric.Clear();
            }

            if (idPickerValuesEnglish != null)
            {
                idPickerValuesEnglish.Clear();
            }

            if (idPickerValuesMetric != null)
            {
                idPickerValuesMetric.Clear();
            }

        }

        /// <summary>
        /// Returns the shared static list itself, not a copy, so anything the caller adds or clears
        /// changes the cache for every page. Any preference other than English selects the metric
        /// list, and an unknown picker name returns a new empty list.
        /// </summary>
        public static List<string> GetSavedPickerValues(string pickerName, string unitPreference)
        {
            List<string> values = new List<string>();
            try
            {

                switch (pickerName)
                {
                    case "OD":

                        if (unitPreference == Constants.englishUnit)
                        {
                            values = odPickerValuesEnglish;
                        }
                        else
                        {
                            values = odPickerValuesMetric;
                        }

                        break;

                    case "Weight":

                        if (unitPreference == Constants.englishUnit)
                        {
                            values = wtPickerValuesEnglish;
                        }
                        else
                        {
                            values = wtPickerValuesMetric;
                        }
                        break;

                    case "ID":

                        if (unitPreference == Constants.englishUnit)
                        {
                            values = idPickerValuesEnglish;
                        }
                        else
                        {
                            values = idPickerValuesMetric;
                        }
                        break;

                    case "InnerOD":
                        if (unitPreference == Constants.englishUnit)
                        {
                            values = innerOdPickerValuesEnglish;
                        }
                        else
                        {
                            values = innerOdPickerValuesMetric;
                        }
                        break;
                }

            }
            catch
            {
            }
            return values;
        }

        /// <summary>
        /// The picker is reset and made visible and enabled, then every item is added in its
        /// formatted form, so the picker text can differ from the raw cached string. A null item
        /// list throws in the loop and leaves the picker empty.
        /// </summary>
        public static void LoadPicker(Picker picker, List<string> pickerItems) // used all, data source is entered as list ex. dimset for od, weight and grade.
        {
            try
            {

                Common.ClearPicker(picker);
                foreach (string item in pickerItems)
                {
                    var formattedValue = Common.FormatNumber(item, Constants.dimensionsOutPutFormat);
                    picker.Items.Add(formattedValue);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Makes the picker visible and enabled before removing its items, so a picker that was
        /// hidden or disabled becomes usable again once it is loaded.
        /// </summary>
        public static void ClearPicker(Picker picker)
        {
            try
            {

                picker.SetValue(Picker.IsVisibleProperty, true);
                picker.IsEnabled = true;
                picker.Items.Clear();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes its arguments unchanged to UnitConversions.ConvertUnit and returns that result.
        /// </summary>
        public static double ConvertUnitOnUOMChange(Enums.unitType unitType, double sourceValue, string sourceUnit, string destUnit)  // Used on DimConfiguration page only while converting the old unit to the new set unit of preference
        {
            double result = UnitConversions.ConvertUnit(unitType, sourceValue, sourceUnit, destUnit);

            return result;
        }

        /// <summary>
        /// Used toDisplay the new values in the label on Top of Entry on DimConfiguration Page 
        /// Values to display are derived from the picker Entry
        /// </summary>
        /// <param name="value"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static string CreateUnitLabelForNewEntryFields(double value, string unit)
        {
            // A null or empty unit gives the formatted number alone; otherwise the result is the
            // number, one space and the unit.
            string stringValue = Common.FormatNumber(value, Constants.newEntryFormat);
            string stringCombined = "";

            if (unit == "" || unit == null)
            {   
                stringCombined = stringValue;
            }
            else
            {   
                stringCombined = stringValue + " " + unit;
            }

            return stringCombined;
        }


        /// <summary>
        /// In this string overload, text that does not parse comes back from FormatNumber unchanged
        /// and still gets the unit appended.
        /// </summary>
        public static string CreateUnitLabelForNewEntryFields(string value, string unit)
        {
            value = Common.FormatNumber(value, Constants.newEntryFormat);

            string stringCombined = "";

            if (unit == "" || unit == null)
            {
                stringCombined = value;
            }
            else
            {
                stringCombined = value + " " + unit;
            }

            return stringCombined;
        }

        /// <summary>
        /// Loads the stored favourites for the tube type and saves the new one only when no entry
        /// has the same OD, weight, ID and grade. The result is true only when a save happened; a
        /// duplicate or any exception gives false.
        /// </summary>
        public static bool AddFavoriteItem(FavouriteObject favouriteObject, string tubeType)
        {
            bool valueAdded = false;

            try
            {
                ApplicationOptionsDAL dal = new ApplicationOptionsDAL();
                List<FavouriteObject> favouritesList = dal.GetFavorites(tubeType);

                if (favouritesList == null)
                {
                    favouritesList = new List<FavouriteObject>();
                }

                int index = Common.CheckFavouriteExists(favouritesList, favouriteObject);

                if (index == -1) // if it does't exist, save to favorites
                {
                    dal.SaveFavorites(favouriteObject);

                    valueAdded = true;
                }
                else
                {
                    valueAdded = false;
                }
            }
            catch
            {
            }

            return valueAdded;
        }

        /// <summary>
        /// There is no try block here, so DAL exceptions reach the caller; when the call succeeds
        /// the result is always true.
        /// </summary>
        public static bool DeleteFavoriteItem(int primaryKey)
        {
            ApplicationOptionsDAL dal = new ApplicationOptionsDAL();
            dal.DeleteFavorite(primaryKey);

            return true;
        }

        /// <summary>
        /// The empty list made here is replaced by the DAL result, so the caller gets exactly what
        /// the DAL returns.
        /// </summary>
        public static List<FavouriteObject> GetFavorites(string tubeType)
        {
            ApplicationOptionsDAL dal = new ApplicationOptionsDAL();
            
            List<FavouriteObject> favouritesList = new List<FavouriteObject>();

            favouritesList = dal.GetFavorites(tubeType);

            return favouritesList;
        }

        /// <summary>
        /// returns true if terms and conditions are accepted, false otherwise
        /// </summary>
        /// <returns></returns>
        public static bool CheckTermsAndConditionsAccept()
        {
            // Acceptance holds only when the protected value under "TermsAgreed" reads back as
            // exactly "true". Calling Equals on the literal means a null response gives false
            // instead of throwing.
            bool accepted = false;

            IProtectedData dataServiceEncryption = DependencyService.Get<IProtectedData>();
            String responseDecryption = dataServiceEncryption.Unprotect("TermsAgreed");
            
            if ("true".Equals(responseDecryption))
            {
                accepted = true;
            }

            return accepted;
        }

        /// <summary>
        /// Stores the accept status of terms and conditions
        /// </summary>
        public static void SaveTermsAndConditionsAccept()
        {
            // Writes "true" under the same key that CheckTermsAndConditionsAccept reads.
            IProtectedData dataServiceEncryption = DependencyService.Get<IProtectedData>();            
            dataServiceEncryption.Protect("TermsAgreed", "true");
           
        }

        /// <summary>
        /// Get double and format as string
        /// </summary>
        /// <param name="number"></param>
        /// <param name="format"></param>
        public static string FormatNumber(double number, string format)
        {
            // Formatting goes through the ILocalize service, which DependencyService resolves on
            // every call.
            string formattedValue = DependencyService.Get<ILocalize>().FormatNumber(number, format);
            return formattedValue;
        }

        /// <summary>
        /// Get String and format
        /// </summary>
        /// <param name="number"></param>
        /// <param name="format"></param>
        public static string FormatNumber(string number, string format)
        {
            try
            {
                // Double.Parse uses the current culture. Text that fails to parse, and null input,
                // is returned unchanged instead of formatted.
                double value = Double.Parse(number);
                string formattedValue = DependencyService.Get<ILocalize>().FormatNumber(value, format);
                return formattedValue;
            }
            catch (Exception e)
            {
                return number;
            }
        }

        /// <summary>
        /// Convert English Tube Type Names to Local Tube Type Names [User can save DimConig in English. EX: "Coil Tubing" will show up in Dim Config, 
        /// and dimConfig will pass "Coil Tubing" to Dimension Strength page to get correct dimconfig. Note, Dimension string page header always shows in English.
        /// Also user can see FavouritesPage Header is also in English. It shows tubeType as header.]
        /// </summary>
        /// <param name="tubeTypeEnglish"></param>
        /// <returns></returns>
        public static string GetLocalizedTubeTypeName(string tubeTypeEnglish)
        {
            // Maps the four English tube type constants to localized resource names; any other
            // input returns an empty string.
            string localizedTubeTypeName = "";

            switch (tubeTypeEnglish)
            {
                case Constants.Casing_TubeType:
                localizedTubeTypeName = AppResources.Casing;
                break;

                case Constants.Tubing_TubeType:
                localizedTubeTypeName = AppResources.Tubing;
                break;

                case Constants.DP_TubeType:
                localizedTubeTypeName = AppResources.Drill_Pipe;
                break;

                case Constants.CT_TubeType:
                localizedTubeTypeName = AppResources.Coil_Tubing;
                break;
            }

            return localizedTubeTypeName;
        }

        public static bool IsiOSTargetPlatform()
        {
            // Device.OS reports the running platform, so the result is true only on iOS.
            switch (Device.OS)
            {
                case TargetPlatform.iOS:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True when index lies between 0 and Count - 1; a null collection or a negative index
        /// gives false. For example, with Count 3 only 0, 1 and 2 pass.
        /// </summary>
        public static bool IsValidIndexInCollection(ICollection<object> collection, int index)
        {
            if (index >= 0 && collection != null && index < collection.Count)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The same bounds check as the overload above, for string collections.
        /// </summary>
        public static bool IsValidIndexInCollection(ICollection<string> collection, int index)
        {
            if (index >= 0 && collection != null && index < collection.Count)
            {
                return true;
            }

            return false;
        }
    }



}
