/*
 * Declares a contract that returns the app's build version as a string.
 */
namespace eRedbook
{
    public interface IAppInformation
    {
        string GetBuildVersion();
    }
}
