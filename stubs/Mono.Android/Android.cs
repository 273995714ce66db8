// Stand-in for Mono.Android (the Android API), which exists only with an Android SDK. The phone
// that plays Android here (stubs/phone) creates the app's Application, content providers and
// activities through it. What the app's jobs rest on works for real: Uri, UriMatcher, MatrixCursor,
// Intent, assets read from the app's Assets folder, file descriptors over real files, system
// dimensions. Every intent an app starts goes to the phone through Context.Device; without it no
// activity is found.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content.Res;
using Android.OS;
using Android.Util;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Library resource ids need no update here: there is one resource table.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public interface IParcelable
    {
    }

    public class Bundle : Java.Lang.Object
    {
    }

    public enum BuildVersionCodes { Lollipop = 21, Q = 29 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// This stub fixes SdkInt at Q. On Android it reports the API level of the device
            /// running the app, so here any branch written for an older version never runs.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }

    public enum ParcelFileMode { ReadOnly = 0x10000000 }

    public class ParcelFileDescriptor : Java.Lang.Object
    {
        ParcelFileDescriptor(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>
        /// The mode is ignored and no file is opened; only the path is kept, and the file is opened
        /// later by AssetFileDescriptor.CreateInputStream. Android opens the file in that mode at
        /// this call. A missing file still throws, as it does on Android.
        /// </summary>
        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode)
        {
            if (!System.IO.File.Exists(file.Path))
                throw new Java.IO.FileNotFoundException(file.Path + ": open failed: ENOENT (No such file or directory)");
            return new ParcelFileDescriptor(file.Path);
        }
    }

    public static class Environment
    {
        /// <summary>
        /// The phone's shared storage folder.
        /// </summary>
        public static string ExternalStorageDirectory { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sdcard");

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(System.IO.Path.Combine(ExternalStorageDirectory, type));
        }
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object, IParcelable
    {
        public abstract string Scheme { get; }
        public abstract string Authority { get; }
        public abstract IList<string> PathSegments { get; }
        public string LastPathSegment => PathSegments.LastOrDefault();

        public static Uri Parse(string uriString)
        {
            return new StringUri(uriString);
        }

        class StringUri : Uri
        {
            readonly string text;

            public StringUri(string text)
            {
                this.text = text;
            }

            public override string Scheme => text.Contains(":") ? text.Substring(0, text.IndexOf(':')) : null;

            string Rest => text.Substring(text.IndexOf(':') + 1).Split('?', '#')[0];

            public override string Authority => Rest.StartsWith("//") ? Rest.Substring(2).Split('/')[0] : null;

            public override IList<string> PathSegments
            {
                get
                {
                    var path = Rest.StartsWith("//") ? Rest.Substring(2 + Authority.Length) : Rest;
                    return path.Split('/').Where(s => s.Length > 0).Select(System.Uri.UnescapeDataString).ToList();
                }
            }

            public override string ToString() => text;
        }

        public class Builder
        {
            string scheme, authority, path = "";

            public Builder Scheme(string value) { scheme = value; return this; }
            public Builder Authority(string value) { authority = value; return this; }
            public Builder AppendPath(string segment) { path += "/" + System.Uri.EscapeDataString(segment); return this; }

            public Uri Build() => Parse(scheme + "://" + authority + path);
        }
    }
}

namespace Android.Content
{
    public class ActivityNotFoundException : Java.Lang.Throwable
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public class Context : Java.Lang.Object
    {
        /// <summary>
        /// The phone: takes each intent started, the context that started it and the request code
        /// (-1 from StartActivity).
        /// </summary>
        public static Action<Context, Intent, int> Device { get; set; }

        public AssetManager Assets { get; } = new AssetManager();
        public ContentResolver ContentResolver { get; } = new ContentResolver();
        /// <summary>
        /// Every context returns the one shared system Resources here. On Android, an app's context
        /// has its own resources on top of the system ones.
        /// </summary>
        public Resources Resources => Resources.System;

        public void StartActivity(Intent intent)
        {
            Start(intent, -1);
        }

        protected void Start(Intent intent, int requestCode)
        {
            if (Device == null)
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            Device(this, intent, requestCode);
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ContentProviderAttribute : Attribute
    {
        public ContentProviderAttribute(string[] authorities)
        {
            Authorities = authorities;
        }

        public string[] Authorities { get; }
        public bool Exported { get; set; }
        public bool DirectBootAware { get; set; }
    }

    public abstract class ContentProvider : Java.Lang.Object
    {
        public Context Context { get; private set; }

        /// <summary>
        /// Android's start of a provider: its context, then OnCreate.
        /// </summary>
        public void AttachInfo(Context context)
        {
            Context = context;
            OnCreate();
        }

        public abstract bool OnCreate();
        public abstract Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);
        public abstract string GetType(Android.Net.Uri uri);
        public abstract int Delete(Android.Net.Uri uri, string selection, string[] selectionArgs);
        public abstract Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values);
        public abstract int Update(Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs);

        public virtual AssetFileDescriptor OpenAssetFile(Android.Net.Uri uri, string mode)
        {
            throw new Java.IO.FileNotFoundException("No files supported by provider at " + uri);
        }
    }

    public class ContentResolver : Java.Lang.Object
    {
        public const string SchemeContent = "content";

        /// <summary>
        /// Opens a file:// address, as the phone's gallery answers.
        /// </summary>
        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            var path = "/" + string.Join("/", uri.PathSegments);
            if (uri.Scheme != "file" || !File.Exists(path))
                throw new Java.IO.FileNotFoundException("No content provider: " + uri);
            return File.OpenRead(path);
        }
    }

    public class ContentValues : Java.Lang.Object
    {
    }

    /// <summary>
    /// A tree of path segments: "*" matches one segment of any text, "#" one of digits, anything
    /// else itself; the first child that matches, in the order added, is taken.
    /// </summary>
    public class UriMatcher : Java.Lang.Object
    {
        public const int NoMatch = -1;

        readonly int code;
        readonly string token;
        readonly List<UriMatcher> children = new List<UriMatcher>();
        int nodeCode = NoMatch;

        public UriMatcher(int code)
        {
            this.code = code;
            nodeCode = code;
        }

        UriMatcher(string token)
        {
            this.token = token;
        }

        public void AddURI(string authority, string path, int code)
        {
            if (code < 0)
                throw new Java.Lang.IllegalArgumentException("code " + code + " is invalid: it must be positive");
            if (path != null && path.Length > 1 && path[0] == '/')
                path = path.Substring(1);
            var tokens = new List<string> { authority };
            if (path != null)
                tokens.AddRange(path.Split('/').Reverse().SkipWhile(t => t.Length == 0).Reverse());
            var node = this;
            foreach (var t in tokens)
            {
                var child = node.children.FirstOrDefault(c => c.token == t);
                if (child == null)
                    node.children.Add(child = new UriMatcher(t));
                node = child;
            }
            node.nodeCode = code;
        }

        public int Match(Android.Net.Uri uri)
        {
            var segments = uri.PathSegments;
            if (segments.Count == 0 && uri.Authority == null)
                return code;
            var node = this;
            foreach (var segment in new[] { uri.Authority }.Concat(segments))
            {
                node = node.children.FirstOrDefault(c => c.Matches(segment));
                if (node == null)
                    return NoMatch;
            }
            return node.nodeCode;
        }

        bool Matches(string segment)
        {
            if (token == "#")
                return segment.Length > 0 && segment.All(char.IsDigit);
            return token == "*" || token == segment;
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearWhenTaskReset = 0x00080000,
        ClearTop = 0x04000000,
        MultipleTask = 0x08000000,
        NewTask = 0x10000000,
        NoHistory = 0x40000000
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; private set; }
        public string Type { get; private set; }
        public string Package { get; private set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetPackage(string package) { Package = package; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, IParcelable value) { extras[name] = value; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value as string : null;
        public IParcelable GetParcelableExtra(string name) => extras.TryGetValue(name, out var value) ? value as IParcelable : null;

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
        }

        public override string ToString() => "Intent { act=" + Action + (Type == null ? "" : " typ=" + Type) + (Package == null ? "" : " pkg=" + Package) + (Data == null ? "" : " dat=" + Data) + " }";
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The app's assets: the files of the Assets folder beside the program.
    /// </summary>
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Assets", fileName);
            if (!File.Exists(path))
                throw new Java.IO.FileNotFoundException(fileName);
            return File.OpenRead(path);
        }
    }

    public class AssetFileDescriptor : Java.Lang.Object
    {
        public const long UnknownLength = -1;

        public AssetFileDescriptor(ParcelFileDescriptor fd, long startOffset, long length)
        {
            ParcelFileDescriptor = fd;
            StartOffset = startOffset;
            DeclaredLength = length;
        }

        public ParcelFileDescriptor ParcelFileDescriptor { get; }
        public long StartOffset { get; }
        public long DeclaredLength { get; }

        public Stream CreateInputStream()
        {
            // DeclaredLength is ignored, so the stream runs to the end of the file. On Android,
            // the stream stops after the declared length whenever that length is known.
            var stream = File.OpenRead(ParcelFileDescriptor.Path);
            stream.Position = StartOffset;
            return stream;
        }
    }

    public class Resources : Java.Lang.Object
    {
        static readonly Dictionary<string, (int id, float dp)> dimensions = new Dictionary<string, (int, float)>
        {
            // Only these two system dimensions exist here, at fixed dp values, where Android's
            // values depend on the device. GetIdentifier gives 0 for any other name, as Android
            // does for a name it does not have.
            ["status_bar_height"] = (0x01050000, 24),
            ["navigation_bar_height"] = (0x01050001, 48)
        };

        public static Resources System { get; } = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            return defType == "dimen" && defPackage == "android" && dimensions.TryGetValue(name, out var d) ? d.id : 0;
        }

        public int GetDimensionPixelSize(int id)
        {
            var dimension = dimensions.Values.Where(d => d.id == id).Select(d => (float?)d.dp).FirstOrDefault()
                ?? throw new Java.Lang.Throwable("Resource ID #0x" + id.ToString("x"));
            return (int)(TypedValue.ApplyDimension(ComplexUnitType.Dip, dimension, DisplayMetrics) + 0.5f);
        }
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            States = states;
            Colors = colors;
        }

        public int[][] States { get; }
        public int[] Colors { get; }
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Px = 0, Dip = 1 }

    /// <summary>
    /// The phone's screen.
    /// </summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// These are fixed values, where on Android they describe the device's screen. With a
        /// density of 3, GetDimensionPixelSize gives status_bar_height as (int)(24 × 3 + 0.5) = 72
        /// px and navigation_bar_height as 144 px.
        /// </summary>
        public float Density { get; set; } = 3;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 2160;
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            return unit == ComplexUnitType.Dip ? value * metrics.Density : value;
        }
    }
}

namespace Android.Text
{
    public static class TextUtils
    {
        public static string Join(string delimiter, Java.Lang.IIterable tokens)
        {
            return string.Join(delimiter, tokens.Cast<object>());
        }

        public static bool IsEmpty(string text) => string.IsNullOrEmpty(text);
    }
}

namespace Android.Database
{
    public class CursorIndexOutOfBoundsException : Java.Lang.Throwable
    {
        public CursorIndexOutOfBoundsException(string message) : base(message)
        {
        }
    }

    public interface ICursor
    {
        int Count { get; }
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
    }

    /// <summary>
    /// Rows of values under a fixed list of columns.
    /// </summary>
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<Java.Lang.Object[]> rows = new List<Java.Lang.Object[]>();
        int position = -1;

        public MatrixCursor(string[] columnNames)
        {
            columns = columnNames;
        }

        public Android.Net.Uri NotificationUri { get; private set; }
        public int Count => rows.Count;

        public RowBuilder NewRow()
        {
            var row = new Java.Lang.Object[columns.Length];
            rows.Add(row);
            return new RowBuilder(row);
        }

        public void AddRow(Java.Lang.Object[] columnValues)
        {
            if (columnValues.Length != columns.Length)
                throw new Java.Lang.IllegalArgumentException("columnNames.length = " + columns.Length + ", columnValues.length = " + columnValues.Length);
            rows.Add((Java.Lang.Object[])columnValues.Clone());
        }

        public void SetNotificationUri(Android.Content.ContentResolver cr, Android.Net.Uri notifyUri)
        {
            // Only the address is recorded; unlike Android, no observer is registered on cr, so a
            // change notified at notifyUri does not reach this cursor.
            NotificationUri = notifyUri;
        }

        public bool MoveToNext() => ++position < rows.Count;
        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);
        /// <summary>
        /// Reading before the first row or after the last throws ArgumentOutOfRangeException from
        /// the list here. Android throws CursorIndexOutOfBoundsException in the same case.
        /// </summary>
        public string GetString(int columnIndex) => rows[position][columnIndex]?.ToString();

        public class RowBuilder : Java.Lang.Object
        {
            readonly Java.Lang.Object[] row;
            int index;

            internal RowBuilder(Java.Lang.Object[] row)
            {
                this.row = row;
            }

            public RowBuilder Add(Java.Lang.Object columnValue)
            {
                if (index == row.Length)
                    throw new CursorIndexOutOfBoundsException("No more columns left.");
                row[index++] = columnValue;
                return this;
            }
        }
    }
}

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ApplicationAttribute : Attribute
    {
    }

    public class Application : Android.Content.Context
    {
        internal readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        public Application()
        {
            Context = this;
        }

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            callbacks.Add(callback);
        }

        protected Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : this()
        {
        }

        /// <summary>
        /// The application's context: the last Application created.
        /// </summary>
        public static Android.Content.Context Context { get; private set; }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Android.Content.Context
    {
        public Activity()
        {
            Window = new Android.Views.Window();
        }

        public Android.Views.Window Window { get; }
        public bool IsFinishing { get; private set; }

        public void Finish()
        {
            // Here Finish only sets IsFinishing. Unlike on Android, it does not end the activity's
            // lifecycle and sends no result back to the activity that started it.
            IsFinishing = true;
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void StartActivityForResult(Android.Content.Intent intent, int requestCode)
        {
            Start(intent, requestCode);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            foreach (var callback in (Application.Context as Application)?.callbacks ?? new List<Application.IActivityLifecycleCallbacks>())
                callback.OnActivityCreated(this, savedInstanceState);
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
        }

        /// <summary>
        /// Android's start of an activity, as the phone calls it.
        /// </summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Hands an activity's result back, as Android does when the started activity finishes.
        /// </summary>
        public void DispatchActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }
    }
}

namespace Android.Media
{
    /// <summary>
    /// Present because the app imports Android.Media; it holds no type named Stream.
    /// </summary>
    public class MediaScannerConnection : Java.Lang.Object
    {
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
    }
}

namespace Android.Support.V4.View
{
    public static class ViewCompat
    {
    }
}

namespace Android.Support.V4.Widget
{
    public static class TextViewCompat
    {
    }
}
