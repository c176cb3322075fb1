/*
 * A Button subclass with no added members; it differs only by its type.
 */
using Xamarin.Forms;

namespace eRedbook
{
    public class MultiLineButton:Button
    {
        public MultiLineButton() { }

    }
}
