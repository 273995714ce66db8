// Stand-in for the platform part of Xamarin.Forms.Platform.Android, which exists only with
// Xamarin.Android: it does an Android platform's work for Xamarin.Forms, headless. The thread that
// calls Forms.Init becomes the UI thread, whose Looper runs the queued work; Device's services,
// the phone's screen and the registrar's assemblies are set up; and the activity's Platform shows
// the application's pages (see Platform).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using SkiaSharp;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Looper.Prepare();
            foreach (var name in activity.GetType().Assembly.GetReferencedAssemblies())
                Assembly.Load(name);
            Assembly.Load(typeof(Xamarin.Forms.Xaml.Extensions).Assembly.GetName());
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneDeviceInfo();
            // Always a phone, where Xamarin.Forms on Android reports Tablet for a wide enough
            // screen.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<SystemResourcesProvider>();
            // Only ExportRenderer attributes are registered, so exported cells and image source
            // handlers are not looked up, as they are by Xamarin.Forms on Android.
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class PhoneDeviceInfo : DeviceInfo
        {
            static global::Android.Util.DisplayMetrics Metrics => Resources.System.DisplayMetrics;

            public override Size PixelScreenSize => new Size(Metrics.WidthPixels, Metrics.HeightPixels);
            public override Size ScaledScreenSize => new Size(Metrics.WidthPixels / Metrics.Density, Metrics.HeightPixels / Metrics.Density);
            public override double ScalingFactor => Metrics.Density;
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// Empty, so Device.Styles keys such as BodyStyle find no style here, where
            /// Xamarin.Forms on Android supplies them.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class LooperTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer()
            {
                // Frames come every 16 ms from a timer thread and are posted to the looper, so
                // animations advance only while the looper is run, not with Android's display
                // frames.
                timer = new Timer(s => Looper.Main.Post(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        class PlatformServices : IPlatformServices
        {
            static readonly HttpClient http = new HttpClient();

            public bool IsInvokeRequired => !Looper.Main.IsCurrentThread;
            /// <summary>
            /// Always Light, where Xamarin.Forms on Android follows the system's dark mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Looper.Main.Post(action);
            public Ticker CreateTicker() => new LooperTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            public Color GetNamedColor(string name) => Color.Default;
            /// <summary>
            /// The cancellation token is ignored, so a download here goes on after it is cancelled,
            /// where Xamarin.Forms on Android passes the token to its request.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri);
            public IIsolatedStorageFile GetUserStoreForApplication() => new UserStore();
            public void OpenUriAction(Uri uri) => global::Android.App.Application.Context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));
            public void QuitApplication() => Looper.Main.Quit();

            /// <summary>
            /// Android's sizes in dp.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    default: return targetElementType == typeof(Entry) || targetElementType == typeof(Editor) ? 18 : 14;
                }
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(s => Looper.Main.Post(() =>
                {
                    if (!callback())
                        timer.Dispose();
                }), null, interval, interval);
            }

            /// <summary>
            /// Text views are as large as their text drawn with SkiaSharp, wrapped to the width
            /// given; other views have no size of their own.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                string text;
                double fontSize, padding = 0, minimum = 0;
                switch (view)
                {
                    case Label label:
                        (text, fontSize) = (label.Text ?? label.FormattedText?.ToString(), label.FontSize);
                        break;
                    case Button button:
                        (text, fontSize, padding, minimum) = (button.Text, button.FontSize, 16, 48);
                        break;
                    case Entry entry:
                        (text, fontSize, padding, minimum) = (string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text, entry.FontSize, 8, 48);
                        break;
                    default:
                        return new SizeRequest(Size.Zero);
                }
                // The paint keeps SkiaSharp's default typeface, so font family and attributes are
                // ignored, and bold or custom fonts measure as plain text at the view's size.
                using (var paint = new SKPaint { TextSize = (float)fontSize })
                {
                    var width = paint.MeasureText(text ?? "") + 2 * padding;
                    var lines = widthConstraint > 0 ? Math.Max(1, Math.Ceiling(width / widthConstraint)) : 1;
                    var size = new Size(Math.Min(width, widthConstraint), Math.Max(minimum, lines * fontSize * 1.2 + padding));
                    return new SizeRequest(size, new Size(Math.Min(width, fontSize), size.Height));
                }
            }
        }

        /// <summary>
        /// The application's store: a folder in the app data folder.
        /// </summary>
        class UserStore : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "userstore", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The UI thread's queue. Work posted from any thread runs on the UI thread, in order, when the
    /// phone runs the looper; an exception thrown there stops the app, as on Android.
    /// </summary>
    public class Looper : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly int threadId = System.Environment.CurrentManagedThreadId;

        public static Looper Main { get; private set; }
        public bool IsCurrentThread => System.Environment.CurrentManagedThreadId == threadId;
        public bool HasQuit { get; private set; }

        /// <summary>
        /// Makes the calling thread the UI thread, with a new queue.
        /// </summary>
        public static void Prepare()
        {
            Main = new Looper();
            SetSynchronizationContext(Main);
        }

        public void Post(Action action) => queue.Add(action);
        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
        public override SynchronizationContext CreateCopy() => this;
        public void Quit() => HasQuit = true;

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrentThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                queue.Add(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        /// <summary>
        /// Runs the next queued work, waiting for it up to timeout; false when none came.
        /// </summary>
        public bool RunOne(TimeSpan timeout)
        {
            if (!queue.TryTake(out var action, timeout))
                return false;
            action();
            return true;
        }
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public Platform Platform { get; private set; }

        protected void LoadApplication(Application application)
        {
            Platform = new Platform(this, application);
        }

        public override void OnBackPressed()
        {
            if (!Platform.SendBackButtonPressed())
                base.OnBackPressed();
        }
    }
}
