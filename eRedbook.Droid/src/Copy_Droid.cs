/*
 * Puts the given text on the Android system clipboard, replacing what was there, and returns true
 * once the text is assigned.
 */
using Xamarin.Forms;
using eRedbook.Droid;

[assembly: Dependency(typeof(Copy_Droid))]
namespace eRedbook.Droid
{
    public class Copy_Droid : ICopy
    {
        public bool CopyToClipBoard(string text)
        {
            var clipboardManager = (Android.Text.ClipboardManager)Xamarin.Forms.Forms.Context.GetSystemService(Android.Content.Context.ClipboardService);
            clipboardManager.Text = text;
            return true;
        }
    }
}
