// Stand-in of the Android API: only the types and members the Droid head calls, doing their work
// on this machine. The personal folder is $HOME; assets and the manifest are read from beside the
// built app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;

namespace Android.OS
{
    /// <summary>Saved instance state; the launcher always starts fresh and passes null.</summary>
    public class Bundle { }
}

namespace Android.Views
{
    /// <summary>ProtectedData_Android imports this namespace but calls nothing in it.</summary>
    public class View { }
}

namespace Android.Widget
{
    /// <summary>ProtectedData_Android imports this namespace but calls nothing in it.</summary>
    public class Toast { }
}

namespace Java.Util
{
    /// <summary>The device locale, taken from the LC_ALL or LANG setting ("de_DE.UTF-8" gives de_DE).</summary>
    public class Locale
    {
        readonly string name;
        Locale(string name) { this.name = name; }

        public static Locale Default
        {
            get
            {
                var setting = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(setting)) setting = Environment.GetEnvironmentVariable("LANG");
                var name = (setting ?? "").Split('.', '@')[0];
                return new Locale(name == "" || name == "C" || name == "POSIX" ? "en_US" : name);
            }
        }

        public override string ToString() => name;
    }
}

namespace Android.Content.Res
{
    /// <summary>Opens the files of the app's Assets folder, copied beside the built app.</summary>
    public class AssetManager
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }
}

namespace Android.Content.PM
{
    public class PackageInfo
    {
        public string VersionName { get; internal set; }
    }

    /// <summary>Reads the package's details from the AndroidManifest.xml beside the built app.</summary>
    public class PackageManager
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        internal static XElement Manifest => XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            var manifest = Manifest;
            if ((string)manifest.Attribute("package") != packageName) throw new ArgumentException("Package not installed: " + packageName);
            return new PackageInfo { VersionName = (string)manifest.Attribute(android + "versionName") };
        }
    }
}

namespace Android.Content
{
    public interface ISharedPreferences
    {
        bool Contains(string key);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
    }

    public class Context
    {
        public const string ClipboardService = "clipboard";
        public const string ConnectivityService = "connectivity";

        static readonly Android.Text.ClipboardManager clipboard = new Android.Text.ClipboardManager();

        public Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();
        public string PackageName => (string)Android.Content.PM.PackageManager.Manifest.Attribute("package");
        public Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();

        public object GetSystemService(string name)
        {
            switch (name)
            {
                case ClipboardService: return clipboard;
                case ConnectivityService: return new Android.Net.ConnectivityManager();
                default: return null;
            }
        }
    }

    /// <summary>Shared preferences kept as a JSON file in the personal folder; the editor writes on Commit.</summary>
    class FileSharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        readonly Dictionary<string, string> pending = new Dictionary<string, string>();
        readonly List<string> removed = new List<string>();

        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "shared_prefs.json");

        static Dictionary<string, string> Load() =>
            File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        public bool Contains(string key) => Load().ContainsKey(key);

        public string GetString(string key, string defValue) => Load().TryGetValue(key, out var value) ? value : defValue;

        public ISharedPreferencesEditor Edit() => new FileSharedPreferences();

        public ISharedPreferencesEditor PutString(string key, string value) { pending[key] = value; return this; }

        public ISharedPreferencesEditor Remove(string key) { removed.Add(key); return this; }

        public bool Commit()
        {
            var values = Load();
            foreach (var key in removed) values.Remove(key);
            foreach (var entry in pending) values[entry.Key] = entry.Value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            return true;
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context) => new Android.Content.FileSharedPreferences();
    }
}

namespace Android.Net
{
    public class NetworkInfo
    {
        public bool IsConnected { get; internal set; }
    }

    /// <summary>Reports no network unless a test turns it on, so no run reaches an outside host.</summary>
    public class ConnectivityManager
    {
        public static bool NetworkOn { get; set; }

        public NetworkInfo ActiveNetworkInfo => NetworkOn ? new NetworkInfo { IsConnected = true } : null;
    }
}

namespace Android.Text
{
    /// <summary>The device clipboard.</summary>
    public class ClipboardManager
    {
        public string Text { get; set; }
    }
}

namespace Android.App
{
    public class Application
    {
        public static Android.Content.Context Context { get; } = new Android.Content.Context();
    }

    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public int Which { get; internal set; }
    }

    /// <summary>A dialog on the screen: its message and buttons; tapping a button closes it and runs the button's handler.</summary>
    public class Dialog
    {
        public static readonly List<Dialog> Open = new List<Dialog>();

        public string Title { get; protected set; }
        public string Message { get; protected set; }
        public readonly List<KeyValuePair<string, Action>> Buttons = new List<KeyValuePair<string, Action>>();

        public void Show() => Open.Add(this);

        public void Tap(int button)
        {
            Open.Remove(this);
            Buttons[button].Value?.Invoke();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Run when the Android back button closes the dialog; an AlertDialog runs nothing then.</summary>
        public Action Cancelled;

        /// <summary>Raised whenever the dialog closes, by a button or by the back button.</summary>
        public event EventHandler DismissEvent;

        public void Cancel()
        {
            Open.Remove(this);
            Cancelled?.Invoke();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        internal static Dialog Create(string title, string message, IEnumerable<KeyValuePair<string, Action>> buttons)
        {
            var dialog = new Dialog { Title = title, Message = message };
            dialog.Buttons.AddRange(buttons);
            return dialog;
        }
    }

    public class AlertDialog : Dialog
    {
        public class Builder
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Android.Content.Context context) { }

            public Builder SetMessage(string message) { dialog.Message = message; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Buttons.Add(new KeyValuePair<string, Action>(text, () => handler?.Invoke(dialog, new DialogClickEventArgs { Which = -1 })));
                return this;
            }

            public AlertDialog Create() => dialog;
        }
    }
}
