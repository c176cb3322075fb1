// Stand-in of Xamarin.Forms' Android platform start-up (Forms.Init): the platform services that
// the shared Forms code needs at run time, on a main thread whose queue the device runs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Android.Content.Context Context { get; private set; }

        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            // The idiom is always Phone in this stub, whereas Xamarin.Forms on Android picks
            // Tablet on large screens.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, Deserializer>();
        }
    }

    /// <summary>
    /// The app's main thread: work posted from timers, animations and awaits runs here, in order,
    /// when the device runs the queue.
    /// </summary>
    public sealed class MainLooper : SynchronizationContext
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public static int ThreadId { get; private set; } = -1;

        /// <summary>Makes the calling thread the main thread.</summary>
        public static void Prepare()
        {
            ThreadId = Environment.CurrentManagedThreadId;
            SetSynchronizationContext(new MainLooper());
        }

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        internal static void Add(Action action) => queue.Add(action);

        /// <summary>Runs queued work until nothing new arrives for quietMs; returns whether any ran.</summary>
        public static bool RunUntilQuiet(int quietMs)
        {
            bool ran = false;
            while (queue.TryTake(out var action, quietMs))
            {
                action();
                ran = true;
            }
            return ran;
        }
    }

    class AndroidPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != MainLooper.ThreadId;

        /// <summary>
        /// Always Light in this stub; Xamarin.Forms on Android reports Dark when the device is in
        /// night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => MainLooper.Add(action);

        public Ticker CreateTicker() => new AndroidTicker();

        public Assembly[] GetAssemblies() => System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(GetType().Assembly).Assemblies.ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Large: return 22;
                default: return 18;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("Application properties are kept by the Deserializer");

        /// <summary>The opened address is shown on the screen.</summary>
        public void OpenUriAction(Uri uri) => Xamarin.Forms.Platform.Android.FormsApplicationActivity.OpenedAddresses.Add(uri.ToString());

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => MainLooper.Add(() =>
            {
                if (!callback()) timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() => Environment.Exit(0);

        /// <summary>A rough text size: 8 units a character, 20 a line.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Xamarin.Forms measures the native view; here only Label and Button text counts, so
            // any other view, or one with no text, gets width 0 and height 20.
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? "";
            return new SizeRequest(new Size(Math.Min(text.Length * 8, double.IsInfinity(widthConstraint) ? double.MaxValue : widthConstraint), 20));
        }
    }

    /// <summary>The animation clock: ticks every 16 ms on the main thread while animations run.</summary>
    class AndroidTicker : Ticker
    {
        static Timer timer;

        /// <summary>Whether an animation is running.</summary>
        public static bool Running => timer != null;

        protected override void EnableTimer() => timer = new Timer(_ => MainLooper.Add(() => SendSignals()), null, 0, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    class AndroidDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// These sizes and the scale are fixed in this stub; Xamarin.Forms reads them from the
        /// device's display metrics.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Keeps Application.Properties in a file of the personal folder, as the platform does.</summary>
    class Deserializer : IDeserializer
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PropertyStore.forms");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            if (File.Exists(FilePath))
            {
                using (var stream = File.OpenRead(FilePath))
                    properties = (IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream);
            }
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            using (var stream = File.Create(FilePath))
                new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, new Dictionary<string, object>(properties));
            return Task.CompletedTask;
        }
    }
}
