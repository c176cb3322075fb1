/*
 * Declares a contract for showing a message with one labelled button.
 */
namespace eRedbook
{
    public interface IAlert

    {
        void ShowAlert(string message, string buttonText);
    }
}
