using System.Globalization;


namespace eRedbook
{
    public interface ILocalize
    {
        //Will get the cuurent culture info so we can debug in locale en, es etc...
        CultureInfo GetCurrentCultureInfo();
        /// <summary>
        /// Formats using the format string, e.g. "N2" gives two decimals.
        /// </summary>
        string FormatNumber(double number, string format);

    }
}
