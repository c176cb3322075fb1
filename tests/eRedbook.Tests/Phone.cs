using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eRedbook.Tests
{
    /// <summary>
    /// A phone with the app installed in its own home folder, started as the device launcher does,
    /// and worked through the screen's numbered elements. Each start loads the app afresh, as a new
    /// process would, so no static state carries over from an earlier start.
    /// </summary>
    public class Phone
    {
        class Process : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }

        public readonly string Home;
        Process process;
        object activity;
        public string Screen { get; private set; }

        public Phone(string locale = "en_US.UTF-8", Action<Phone> beforeLaunch = null)
        {
            Home = Path.Combine(Path.GetTempPath(), "eRedbook.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("LANG", locale);
            Start(beforeLaunch);
        }

        /// <summary>Launches the app again on the same install; beforeLaunch may set up the new process.</summary>
        public Phone Start(Action<Phone> beforeLaunch = null)
        {
            Environment.SetEnvironmentVariable("HOME", Home);
            process = new Process();
            beforeLaunch?.Invoke(this);
            activity = Type("Program").GetMethod("Launch").Invoke(null, null);
            Screen = (string)activity.GetType().GetMethod("Screen").Invoke(activity, null);
            return this;
        }

        /// <summary>A type of the running app, such as "eRedbook.Constants".</summary>
        public Type Type(string name) =>
            process.LoadFromAssemblyName(new AssemblyName(name == "Program" ? "Device" : name.StartsWith("eRedbook.") ? "eRedbook" : "Android")).GetType(name, true);

        public object Static(string type, string member) =>
            (object)Type(type).GetProperty(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null)
            ?? Type(type).GetField(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null);

        public void SetStatic(string type, string member, object value)
        {
            var property = Type(type).GetProperty(member, BindingFlags.Static | BindingFlags.Public);
            if (property != null) property.SetValue(null, value);
            else Type(type).GetField(member).SetValue(null, value);
        }

        public string Run(string command) => Screen = (string)activity.GetType().GetMethod("Run").Invoke(activity, new object[] { command });

        public string Wait(double seconds) => Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));

        /// <summary>The number of the first element whose line starts with the given text, after its number.</summary>
        public int Number(string line)
        {
            var match = Regex.Matches(Screen, @"^\[(\d+)\] (.*)$", RegexOptions.Multiline).FirstOrDefault(m => m.Groups[2].Value.StartsWith(line));
            Assert.True(match != null, "no \"" + line + "\" on the screen:\n" + Screen);
            return int.Parse(match.Groups[1].Value);
        }

        public string Tap(string line) => Run("tap " + Number(line));

        public string Pick(string picker, string item) => Run("pick " + Number("picker " + picker + ":") + " " + item);

        /// <summary>Taps a field, types the value on the entry page and saves it.</summary>
        public string Enter(string field, string value)
        {
            Tap(field);
            Run("type " + Number("entry:") + " " + value);
            return Tap("button: Save");
        }

        public Phone AcceptTerms()
        {
            Tap("button: Terms and Conditions");
            Tap("button: Agree");
            return this;
        }
    }
}
