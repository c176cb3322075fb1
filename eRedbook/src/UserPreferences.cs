/*
 * Holds the user's global unit choice as a single settable string.
 */
namespace eRedbook
{
    public class UserPreferences
    {
        public string GlobalUnit { get; set; }
    }
}
