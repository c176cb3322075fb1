/*
 * Reports the installed app's version name, which the Android package manager gives for the
 * current Forms context's package.
 */
using Xamarin.Forms;
using eRedbook.Droid;

[assembly: Dependency(typeof(AppInformation_Droid))]
namespace eRedbook.Droid
{
    public class AppInformation_Droid : IAppInformation
    {
        public string GetBuildVersion()
        {
			var context = Xamarin.Forms.Forms.Context;
			return context.PackageManager.GetPackageInfo(context.PackageName,0).VersionName;
        }
    }
}
