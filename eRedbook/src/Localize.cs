/*
 * Sets AppResources to look up strings for the named culture; CultureInfo throws for a name it
 * does not recognise.
 */
using System.Resources;
using System.Globalization;
using Xamarin.Forms;

namespace eRedbook
{
    public static class Localize
    {
        public static void LoadNewCultureInfo(string lang)
        {
            AppResources.Culture = new CultureInfo(lang);
        }
    }
}
