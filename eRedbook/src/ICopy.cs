/*
 * Declares a contract to copy text to the clipboard, reporting the outcome as a bool.
 */
namespace eRedbook
{
    public interface ICopy
    {
        bool CopyToClipBoard(string text);

    }
}
