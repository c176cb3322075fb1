using System.Globalization;
using Xamarin.Forms;
using eRedbook.Droid;

[assembly: Dependency(typeof(Localize_Android))]
namespace eRedbook.Droid
{
    public class Localize_Android : ILocalize
    {
        /// <summary>
        /// The device's locale, such as "en_US", as a culture; it also becomes the current
        /// culture, which the pages parse numbers with.
        /// </summary>
        public CultureInfo GetCurrentCultureInfo()
        {
            var cultureInfo = new CultureInfo(Java.Util.Locale.Default.ToString().Replace("_", "-"));
            CultureInfo.CurrentCulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            return cultureInfo;
        }

        public string FormatNumber(double number, string format)
        {
            return number.ToString(format, CultureInfo.CurrentCulture);
        }
    }
}
