/*
 * Android launcher entry point: on creation it starts Xamarin.Forms with this activity as its
 * context, then loads the shared App.
 */
using Android.App;
using Android.OS;

namespace eRedbook.Droid
{
    [Activity(Label = "eRedbook", MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());
        }
    }
}
