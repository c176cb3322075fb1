using Android.App;
using Android.Content;
using Xamarin.Forms;
using eRedbook.Droid;


[assembly: Dependency(typeof(Alert_Droid))]
namespace eRedbook.Droid
{
    public class Alert_Droid : IAlert
    {
        /// <summary>
        /// Common.isAlertVisible tracks whether a dialog is showing; it is cleared when the dialog
        /// is dismissed, by its button, the back key or a tap outside it.
        /// </summary>
        public void ShowAlert(string message, string buttonText)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Xamarin.Forms.Forms.Context);

            builder.SetMessage(message);


            builder.SetPositiveButton(buttonText, (senderAlert, args) => {
                Common.isAlertVisible = false;
            });
            Dialog dialog = builder.Create();
            dialog.DismissEvent += (sender, args) => Common.isAlertVisible = false;
            dialog.Show();
            Common.isAlertVisible = true;
        }
    }
}
