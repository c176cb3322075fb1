/*
 * Empty subclasses of Xamarin.Forms controls; each adds only a parameterless constructor and no
 * behaviour, so each differs from its base control only by its type.
 */
using Xamarin.Forms;

namespace eRedbook
{
    public class CustomPicker:Picker
    {
        public CustomPicker() { }
    }

    public class CustomTable : TableView
    {
        public CustomTable() { }
    }

    public class CustomToolbarItem : ToolbarItem
    {
        public CustomToolbarItem() { }
    }

    public class NonCapsButton:Button
    {
        public NonCapsButton() { }
    }

    public class NonScrollableListView : ListView
    {
        public NonScrollableListView() { }
    }

    public class CustomEntry:Entry
    {
        public CustomEntry() { }
    }

    public class CustomDecimalEntry : Entry
    {
        public CustomDecimalEntry() { }
    }

    /// <summary>
    /// CustomCheckbox derives from Button rather than Switch, so it exposes Button's members such
    /// as Text and Clicked, and it has no checked state of its own.
    /// </summary>
    public class CustomCheckbox : Button
    {
        public CustomCheckbox() { }
    }

    public class navigationBarLeftButton : Button
    {
        public navigationBarLeftButton() { }
    }

    public class navigationBarRightButton : Button
    {
        public navigationBarRightButton() { }
    }
}
