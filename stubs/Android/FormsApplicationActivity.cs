// Stand-in of Xamarin.Forms' Android renderer (FormsApplicationActivity), done in text: it shows
// the page on top as numbered lines and takes the user's taps, picks and typing, as the native
// views would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Android.App;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Unlike Xamarin.Forms' activity, this one creates no native views: the page on top exists
    /// only as the text that Screen returns, and it is driven only through Run.
    /// </summary>
    public class FormsApplicationActivity : Activity
    {
        public static readonly List<string> OpenedAddresses = new List<string>();
        static FormsApplicationActivity current;

        class Rows { public object Source; public List<Cell> Cells = new List<Cell>(); }
        class Item { public string Line; public Element Element; public ListView List; public int Row; public Dialog Dialog; public int Button; }

        readonly ConditionalWeakTable<ListView, Rows> realized = new ConditionalWeakTable<ListView, Rows>();
        readonly List<Item> items = new List<Item>();
        Application application;
        Page shownPage;
        bool closed;

        /// <summary>What the Android system calls when it starts the activity.</summary>
        public void PerformCreate(global::Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);

        public void LoadApplication(Application app)
        {
            if (current != null) MessagingCenter.Unsubscribe<Page, AlertArguments>(current, Page.AlertSignalName);
            current = this;
            application = app;
            Dialog.Open.Clear();
            OpenedAddresses.Clear();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) =>
            {
                var buttons = new List<KeyValuePair<string, Action>>();
                if (args.Accept != null) buttons.Add(new KeyValuePair<string, Action>(args.Accept, () => args.SetResult(true)));
                buttons.Add(new KeyValuePair<string, Action>(args.Cancel, () => args.SetResult(false)));
                var dialog = Dialog.Create(args.Title, args.Message, buttons);
                dialog.Cancelled = () => args.SetResult(false);
                dialog.Show();
            });
            app.SendStart();
            Settle();
        }

        /// <summary>Runs the main thread's work, shows a newly pushed page and builds list rows until all is still.</summary>
        public void Settle()
        {
            for (int round = 0; round < 200; round++)
            {
                // Main-thread work runs only while Settle or Wait drain the queue, unlike on a
                // phone, whose looper runs on its own. A running animation counts as busy, so
                // Settle keeps going while one runs, but it stops after 200 rounds even if work
                // remains.
                bool busy = MainLooper.RunUntilQuiet(50) || AndroidTicker.Running;
                busy |= ShowTopPage();
                busy |= RealizeLists(shownPage);
                if (!busy) return;
            }
        }

        /// <summary>Lets the main thread run for a while, as time passes on the phone.</summary>
        public void Wait(TimeSpan time)
        {
            var end = DateTime.UtcNow + time;
            while (DateTime.UtcNow < end) MainLooper.RunUntilQuiet(20);
            Settle();
        }

        static Page TopPage(Page page)
        {
            while (page is IPageContainer<Page> container && container.CurrentPage != null) page = container.CurrentPage;
            return page;
        }

        bool ShowTopPage()
        {
            var top = TopPage(application.MainPage);
            if (top == shownPage) return false;
            shownPage?.SendDisappearing();
            shownPage = top;
            for (Element e = top; e != null; e = e.Parent)
            {
                if (e is Page page) page.IsPlatformEnabled = true;
            }
            top.SendAppearing();
            return true;
        }

        /// <summary>Builds each ListView's rows once, in order, as the list adapter does, and again when its items change.</summary>
        bool RealizeLists(Element root)
        {
            bool any = false;
            foreach (var list in Descendants(root).OfType<ListView>().ToList())
            {
                var rows = realized.GetOrCreateValue(list);
                var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                if (rows.Source == list.ItemsSource && rows.Cells.Count == templated.Count) continue;
                rows.Source = list.ItemsSource;
                rows.Cells = Enumerable.Range(0, templated.Count).Select(i => templated[i]).ToList();
                // Every row is built and sent its appearing call here at once, whereas the Android
                // list adapter builds only the rows scrolled into view.
                foreach (var cell in rows.Cells) list.SendCellAppearing(cell);
                any = true;
            }
            return any;
        }

        IEnumerable<Element> Children(Element element)
        {
            if (element is ListView list) return realized.TryGetValue(list, out var rows) ? rows.Cells : Enumerable.Empty<Element>();
            if (element is ViewCell cell) return cell.View == null ? Enumerable.Empty<Element>() : new Element[] { cell.View };
            return ((IElementController)element).LogicalChildren;
        }

        IEnumerable<Element> Descendants(Element element)
        {
            yield return element;
            foreach (var child in Children(element).ToList())
                foreach (var e in Descendants(child)) yield return e;
        }

        static bool Shown(Element element) => !(element is VisualElement v) || (v.IsVisible && v.Opacity > 0);

        static bool Enabled(Element element)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is VisualElement v && (!v.IsEnabled || v.InputTransparent)) return false;
            }
            return true;
        }

        /// <summary>The screen: the page on top, each element numbered, then the open dialog and any address opened.</summary>
        public string Screen()
        {
            Settle();
            items.Clear();
            if (closed) return "(the app is closed)\n";
            Collect(shownPage, null);
            var text = new StringBuilder("== " + shownPage.GetType().Name + " ==\n");
            for (int i = 0; i < items.Count; i++) text.AppendLine("[" + (i + 1) + "] " + items[i].Line);
            var dialog = Dialog.Open.LastOrDefault();
            if (dialog != null)
            {
                text.AppendLine("-- dialog" + (string.IsNullOrEmpty(dialog.Title) ? "" : ": " + dialog.Title) + " --");
                text.AppendLine(dialog.Message);
                for (int i = 0; i < dialog.Buttons.Count; i++)
                {
                    items.Add(new Item { Dialog = dialog, Button = i });
                    text.AppendLine("[" + items.Count + "] button: " + dialog.Buttons[i].Key);
                }
            }
            foreach (var address in OpenedAddresses) text.AppendLine("opened: " + address);
            OpenedAddresses.Clear();
            return text.ToString();
        }

        void Collect(Element element, ListView list)
        {
            if (!Shown(element)) return;
            switch (element)
            {
                case Label label when list == null:
                    if (!string.IsNullOrEmpty(label.Text)) items.Add(new Item { Line = "label: " + label.Text, Element = label });
                    return;
                case Button button:
                    var caption = string.IsNullOrEmpty(button.Text) ? (button.ImageSource as FileImageSource)?.File : button.Text;
                    items.Add(new Item { Line = "button: " + caption + (Enabled(button) ? "" : " (disabled)"), Element = button });
                    return;
                case Picker picker:
                    items.Add(new Item { Line = "picker " + RowLabel(picker) + ": " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "-") + (Enabled(picker) ? "" : " (disabled)"), Element = picker });
                    return;
                case Entry entry:
                    items.Add(new Item { Line = "entry: " + entry.Text, Element = entry });
                    return;
                case Switch toggle:
                    items.Add(new Item { Line = "switch: " + (toggle.IsToggled ? "on" : "off"), Element = toggle });
                    return;
                case ListView listView:
                    var cells = Children(listView).ToList();
                    for (int i = 0; i < cells.Count; i++)
                    {
                        var texts = Descendants(cells[i]).Where(e => Shown(e) && VisibleChain(e, cells[i])).OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t));
                        items.Add(new Item { Line = "row: " + string.Join(" | ", texts), Element = cells[i], List = listView, Row = i });
                        Collect(cells[i], listView);
                    }
                    return;
            }
            foreach (var child in Children(element).ToList()) Collect(child, list);
        }

        static bool VisibleChain(Element element, Element top)
        {
            for (var e = element; e != null && e != top; e = e.Parent) if (!Shown(e)) return false;
            return true;
        }

        static string RowLabel(Picker picker)
        {
            var label = picker.Parent == null ? null : ((IElementController)picker.Parent).LogicalChildren
                .SelectMany(c => c is Label l ? new[] { l } : ((IElementController)c).LogicalChildren.OfType<Label>()).FirstOrDefault();
            return label?.Text ?? "";
        }

        /// <summary>Runs one command (tap N, pick N ITEM, items N, type N TEXT, back, wait SECONDS) and returns the screen after it.</summary>
        public string Run(string command)
        {
            if (items.Count == 0) Screen();
            var parts = command.Trim().Split(new[] { ' ' }, 3);
            string message = null;
            try
            {
                switch (parts[0])
                {
                    case "back": Back(); break;
                    case "wait": Wait(TimeSpan.FromSeconds(double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture))); break;
                    case "tap": message = Tap(At(parts)); break;
                    case "items": message = ItemsOf(At(parts)); break;
                    case "pick": message = Pick(At(parts), parts.Length > 2 ? parts[2] : ""); break;
                    case "type":
                        if (At(parts).Element is Entry entry) entry.Text = parts.Length > 2 ? parts[2] : "";
                        else message = "not an entry";
                        break;
                    default: message = "commands: tap N, pick N ITEM, items N, type N TEXT, back, wait SECONDS"; break;
                }
            }
            catch (ArgumentException e) { message = e.Message; }
            return (message == null ? "" : "(" + message + ")\n") + Screen();
        }

        Item At(string[] parts)
        {
            if (parts.Length < 2 || !int.TryParse(parts[1], out var n) || n < 1 || n > items.Count) throw new ArgumentException("no element with that number");
            var item = items[n - 1];
            if (Dialog.Open.Count > 0 && item.Dialog == null) throw new ArgumentException("a dialog is open");
            return item;
        }

        string Tap(Item item)
        {
            if (item.Dialog != null) { item.Dialog.Tap(item.Button); return null; }
            if (!Enabled(item.Element)) return "disabled";
            switch (item.Element)
            {
                case Button button: ((IButtonController)button).SendClicked(); return null;
                case Switch toggle: toggle.IsToggled = !toggle.IsToggled; return null;
                case Picker picker: return ItemsOf(item);
            }
            if (item.Element is ViewCell cell)
            {
                if (cell.View == null || !SendTaps(cell.View)) item.List.NotifyRowTapped(item.Row, cell);
                return null;
            }
            for (var e = item.Element; e != null && !(e is Page); e = e.Parent)
            {
                if (e is View view && SendTaps(view)) return null;
            }
            return "nothing to tap there";
        }

        /// <summary>Sends a tap to each tap recognizer of the view; false when it has none.</summary>
        static bool SendTaps(View view)
        {
            var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            foreach (var tap in taps) tap.SendTapped(view);
            return taps.Count > 0;
        }

        static string ItemsOf(Item item) =>
            item.Element is Picker picker ? "items: " + string.Join(" ; ", picker.Items) : throw new ArgumentException("not a picker");

        static string Pick(Item item, string choice)
        {
            if (!(item.Element is Picker picker)) return "not a picker";
            if (!Enabled(picker)) return "disabled";
            int index = picker.Items.IndexOf(choice);
            if (index < 0) return "no item " + choice + "; " + ItemsOf(item);
            picker.SelectedIndex = index;
            return null;
        }

        /// <summary>The Android back button: closes an open dialog, else goes back a page, else closes the app.</summary>
        void Back()
        {
            // When no dialog is open and the page does not handle back, Android finishes the
            // activity; this stub only sets closed, so every later Screen returns the closed text.
            var dialog = Dialog.Open.LastOrDefault();
            if (dialog != null) dialog.Cancel();
            else if (!application.MainPage.SendBackButtonPressed()) closed = true;
        }
    }
}
