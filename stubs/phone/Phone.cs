// Stand-in for the Android phone and the person holding it. It starts the app as Android does,
// shows the current screen as text, and takes the person's actions; the app's intents, its
// gallery, camera and permission requests come to it and are answered by the person.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using FFImageLoading.Forms;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using sticker.Renderers;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XButton = Xamarin.Forms.Button;
using XView = Xamarin.Forms.View;

public class Phone
{
    readonly TextWriter output;
    readonly Dictionary<string, ContentProvider> providers = new Dictionary<string, ContentProvider>();
    readonly List<(string what, TaskCompletionSource<string> answer)> requests = new List<(string, TaskCompletionSource<string>)>();
    readonly Dictionary<Permission, PermissionStatus> permissions = new Dictionary<Permission, PermissionStatus>();

    Phone(TextWriter output)
    {
        this.output = output;
    }

    public FormsAppCompatActivity Activity { get; private set; }
    public Platform Platform => Activity.Platform;
    public Page Page => Platform.CurrentPage;

    /// <summary>
    /// Starts the app as Android does, its data in appData; unless STICKER_SERVER_URL is set, the
    /// server replacement is started first on a free loopback port and the app pointed at it.
    /// </summary>
    public static Phone Start(string appData, TextWriter output)
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
        Android.OS.Environment.ExternalStorageDirectory = Path.Combine(appData, "sdcard");
        if (Environment.GetEnvironmentVariable("STICKER_SERVER_URL") == null)
        {
            var server = StickerServer.Start("http://127.0.0.1:0/", Path.Combine(AppContext.BaseDirectory, "data"));
            Environment.SetEnvironmentVariable("STICKER_SERVER_URL", StickerServer.Address(server));
        }
        var phone = new Phone(output);
        Context.Device = phone.OnIntent;
        Xamarin.Facebook.Ads.InterstitialAd.Shown += ad => output.WriteLine("Interstitial ad shown (test ad, placement " + ad.PlacementId + ")");
        CrossMedia.Device = camera => phone.Ask(camera ? "camera: pick FILE or cancel" : "gallery: pick FILE or cancel");
        CrossPermissions.Device = async (permission, ask) =>
        {
            if (ask)
                phone.permissions[permission] = await phone.Ask("permission " + permission + ": allow or deny") == "allow" ? PermissionStatus.Granted : PermissionStatus.Denied;
            return phone.permissions.TryGetValue(permission, out var status) ? status : PermissionStatus.Denied;
        };

        var app = typeof(sticker.Droid.MainActivity).Assembly.GetTypes();
        var application = (Android.App.Application)Activator.CreateInstance(app.Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null),
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer }, null);
        foreach (var type in app.Where(t => t.GetCustomAttribute<ContentProviderAttribute>() != null))
        {
            var provider = (ContentProvider)Activator.CreateInstance(type);
            provider.AttachInfo(application);
            foreach (var authority in type.GetCustomAttribute<ContentProviderAttribute>().Authorities)
                phone.providers[authority] = provider;
        }
        application.OnCreate();
        phone.Activity = (FormsAppCompatActivity)Activator.CreateInstance(app.Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
        phone.Activity.PerformCreate(null);
        phone.Run();
        return phone;
    }

    Task<string> Ask(string what)
    {
        var answer = new TaskCompletionSource<string>();
        requests.Add((what, answer));
        output.WriteLine("The phone asks - " + what);
        return answer.Task;
    }

    void Answer(string kind, string answer)
    {
        var request = requests.FirstOrDefault(r => r.what.StartsWith(kind));
        if (request.answer == null)
            throw new InvalidOperationException("nothing asks for " + kind + " now");
        requests.Remove(request);
        request.answer.SetResult(answer);
    }

    /// <summary>
    /// Runs the UI thread until it has had nothing to do for a while, keeping the screen up to
    /// date.
    /// </summary>
    public void Run(int quietMilliseconds = 300)
    {
        var watch = Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < 30000)
        {
            if (Looper.Main.RunOne(TimeSpan.FromMilliseconds(quietMilliseconds)))
                continue;
            Platform.Refresh();
            if (!Looper.Main.RunOne(TimeSpan.Zero))
                return;
        }
    }

    /// <summary>
    /// Runs until condition holds, or fails after the time given.
    /// </summary>
    public void RunUntil(Func<bool> condition, int milliseconds = 10000)
    {
        var watch = Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.ElapsedMilliseconds > milliseconds)
                throw new TimeoutException("the phone waited in vain");
            Run(50);
        }
    }

    void OnIntent(Context context, Intent intent, int requestCode)
    {
        var target = intent.Action == Intent.ActionChooser ? (Intent)intent.GetParcelableExtra(Intent.ExtraIntent) : intent;
        if (target.Action == "com.whatsapp.intent.action.ENABLE_STICKER_PACK" && target.Package == "com.whatsapp")
        {
            var authority = target.GetStringExtra("sticker_pack_authority");
            var error = providers.TryGetValue(authority, out var provider)
                ? WhatsApp.Import(provider, authority, target.GetStringExtra("sticker_pack_id"), output)
                : "no content provider " + authority;
            output.WriteLine(error == null ? "WhatsApp: sticker pack added" : "WhatsApp: sticker pack refused - " + error);
            var result = error == null ? null : new Intent().PutExtra("validation_error", error);
            Looper.Main.Post(() => ((Android.App.Activity)context).DispatchActivityResult(requestCode, error == null ? Result.Ok : Result.Canceled, result));
        }
        else if (target.Action == Intent.ActionSend)
        {
            // A share intent is only written out here. Android would show a share sheet and start
            // the app the person picks.
            output.WriteLine("Share sheet '" + intent.GetStringExtra(Intent.ExtraTitle) + "': " + target.Type + " " + target.GetParcelableExtra(Intent.ExtraStream));
        }
        else if (target.Action == Intent.ActionView)
        {
            // A view intent is only written out here. Android would start an app to show the data.
            output.WriteLine("Opens " + target.Data);
        }
        else if (target.Action == Intent.ActionGetContent)
        {
            Ask("gallery: pick FILE or cancel").ContinueWith(t => Looper.Main.Post(() => ((Android.App.Activity)context).DispatchActivityResult(requestCode,
                t.Result == null ? Result.Canceled : Result.Ok, t.Result == null ? null : new Intent(null, Android.Net.Uri.Parse("file://" + t.Result)))));
        }
        else
        {
            throw new ActivityNotFoundException("No Activity found to handle " + intent);
        }
    }

    /// <summary>
    /// One action of the person; false for quit.
    /// </summary>
    public bool Do(string line)
    {
        var words = line.Trim().Split(' ', 2);
        var rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "":
            case "#":
                return true;
            case "show":
                output.Write(Screen());
                return true;
            case "quit":
                return false;
            case "tap":
                Tap(Find(rest) ?? throw new InvalidOperationException("nothing on the screen shows " + rest));
                break;
            case "type":
                var (name, text) = Split(rest);
                var entry = Visible(Platform.TopPage).OfType<Entry>().FirstOrDefault(e => e.StyleId == name || e.Placeholder == name)
                    ?? throw new InvalidOperationException("no entry " + name);
                entry.Focus();
                entry.Text = text;
                entry.Unfocus();
                break;
            case "select":
                Select(rest.Split(' '));
                break;
            case "slide":
                var (slider, value) = Split(rest);
                (Visible(Platform.TopPage).OfType<Slider>().FirstOrDefault(e => e.StyleId == slider) ?? throw new InvalidOperationException("no slider " + slider)).Value = Number(value);
                break;
            case "touch":
                var (action, at) = Split(rest);
                var xy = at.Split(',').Select(n => (float)Number(n)).ToArray();
                if (xy.Length != 2 || !Enum.TryParse<SKTouchAction>(action, true, out var touch))
                    throw new InvalidOperationException("touch takes pressed, moved, released or cancelled and X,Y");
                Canvas().OnTouch(new SKTouchEventArgs(1, touch, new SKPoint(xy[0], xy[1])));
                break;
            case "answer":
                Answer(rest);
                break;
            case "allow":
            case "deny":
                Answer("permission", words[0]);
                break;
            case "pick":
                Answer(requests.FirstOrDefault().what?.Split(':')[0] ?? "gallery", Path.GetFullPath(rest));
                break;
            case "cancel":
                Answer(requests.FirstOrDefault().what?.Split(':')[0] ?? "gallery", null);
                break;
            case "back":
                Activity.OnBackPressed();
                if (Activity.IsFinishing)
                    return false;
                break;
            case "save":
                using (var image = Canvas().Snapshot())
                using (var file = File.Create(rest))
                    image.Encode(SKEncodedImageFormat.Png, 100).SaveTo(file);
                output.WriteLine("Saved the canvas to " + rest);
                return true;
            case "wait":
                Run((int)Number(rest));
                break;
            default:
                throw new InvalidOperationException("unknown action " + words[0]);
        }
        Run();
        return !Looper.Main.HasQuit;
    }

    static double Number(string text) => double.TryParse(text, out var number) ? number : throw new InvalidOperationException("not a number: " + text);

    static (string, string) Split(string text)
    {
        var parts = text.Split(' ', 2);
        return (parts[0], parts.Length > 1 ? parts[1] : "");
    }

    void Answer(string button)
    {
        if (Platform.Alerts.Count > 0)
        {
            var alert = Platform.Alerts[0];
            Platform.Alerts.RemoveAt(0);
            alert.SetResult(button == alert.Accept);
        }
        else
        {
            var sheet = Platform.ActionSheets.FirstOrDefault() ?? throw new InvalidOperationException("no alert or action sheet is shown");
            Platform.ActionSheets.RemoveAt(0);
            sheet.SetResult(button);
        }
    }

    SKCanvasView Canvas() => Visible(Platform.TopPage).OfType<SKCanvasView>().FirstOrDefault() ?? throw new InvalidOperationException("no canvas on the screen");

    /// <summary>
    /// What is on the screen and shown, in order.
    /// </summary>
    IEnumerable<Element> Visible(Element element)
    {
        if (element is VisualElement visual && !Shown(visual))
            yield break;
        if (element is NavigationPage navigation)
            element = navigation.CurrentPage;
        yield return element;
        foreach (var child in Platform.Rows(element).Concat(element is ListView ? Enumerable.Empty<Element>() : Children(element)))
            foreach (var shown in Visible(child))
                yield return shown;
    }

    /// <summary>
    /// An element's children, with a page's title view in its navigation bar first.
    /// </summary>
    static IEnumerable<Element> Children(Element element)
    {
        var title = element is Page page ? NavigationPage.GetTitleView(page) : null;
        return title == null ? element.LogicalChildren : new Element[] { title }.Concat(element.LogicalChildren);
    }

    /// <summary>
    /// Text drawn with an icon font (private use characters) is shown as icon:CODE.
    /// </summary>
    static string Icon(string text) => !string.IsNullOrEmpty(text) && text.All(c => c >= '\ue000' && c <= '\uf8ff') ? "icon:" + string.Concat(text.Select(c => ((int)c).ToString("x"))) : text;

    static string TextOf(Element element)
    {
        switch (element)
        {
            case XButton button: return Icon(button.Text);
            case SfButton sfButton: return Icon(sfButton.Text);
            case Label label: return label.Text;
            case TextCell cell: return cell.Text;
            default: return null;
        }
    }

    Element Find(string target)
    {
        var shown = Visible(Platform.TopPage).ToList();
        return shown.FirstOrDefault(e => (e is XButton || e is SfButton) && TextOf(e) == target)
            ?? shown.FirstOrDefault(e => TextOf(e) == target || e.StyleId == target);
    }

    /// <summary>
    /// A tap reaches the element or the nearest one around it that takes taps: a button, or a
    /// view with a tap gesture; nothing happens on a disabled view.
    /// </summary>
    void Tap(Element element)
    {
        for (var e = element; e != null; e = e.Parent)
        {
            if (e is VisualElement visual && !visual.IsEnabled)
                return;
            if (e is XButton button)
            {
                ((IButtonController)button).SendClicked();
                return;
            }
            if (e is XView view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
            {
                tap.SendTapped(view);
                return;
            }
            if (e is Entry entry)
            {
                entry.Focus();
                return;
            }
        }
        throw new InvalidOperationException("nothing takes a tap there");
    }

    /// <summary>
    /// select [LIST] INDEX [INDEX...]: the item at INDEX of the list named LIST (its x:Name; the
    /// first list without it), then of the first list within that item, and so on.
    /// </summary>
    void Select(string[] path)
    {
        if (int.TryParse(path[0], out _))
            path = new string[] { null }.Concat(path).ToArray();
        Element list = Visible(Platform.TopPage).FirstOrDefault(e => (path[0] == null || e.StyleId == path[0]) && IsList(e))
            ?? throw new InvalidOperationException("no list " + path[0]);
        for (int i = 1; ; i++)
        {
            var items = Items(list);
            var index = int.Parse(path[i]);
            if (index < 0 || index >= items.Count)
                throw new InvalidOperationException("the list has " + items.Count + " items");
            var item = items[index];
            if (i == path.Length - 1)
            {
                if (list is ListView listView)
                    listView.NotifyRowTapped(items.IndexOf(item), (Cell)item);
                else
                    Tap(Visible(item).FirstOrDefault(e => e is XButton || e is XView view && view.GestureRecognizers.Count > 0) ?? item);
                return;
            }
            list = Visible(item).Skip(1).First(IsList);
        }
    }

    static bool IsList(Element e) => e is SfListView || e is ListView || e is ItemsView;

    List<Element> Items(Element list)
    {
        if (list is SfListView sfList)
            return ((Layout<XView>)sfList.Content).Children.Cast<Element>().ToList();
        return Platform.Rows(list).ToList();
    }

    /// <summary>
    /// The screen as text: the page, then what it shows, one line each, then what waits for the
    /// person.
    /// </summary>
    public string Screen()
    {
        var text = new StringWriter();
        Describe(Platform.TopPage, "", text);
        foreach (var alert in Platform.Alerts)
            text.WriteLine("alert '" + alert.Title + "': " + alert.Message + string.Concat(new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => " [" + b + "]")));
        foreach (var sheet in Platform.ActionSheets)
            text.WriteLine("action sheet '" + sheet.Title + "': " + string.Join(" ", sheet.Buttons.Select(b => "[" + b + "]")) + " [" + sheet.Cancel + "]");
        foreach (var request in requests)
            text.WriteLine("asks - " + request.what);
        return text.ToString();
    }

    /// <summary>
    /// Visible and not moved off the screen.
    /// </summary>
    static bool Shown(VisualElement visual) => visual.IsVisible && Math.Abs(visual.TranslationX) < Device.Info.ScaledScreenSize.Width;

    void Describe(Element element, string indent, TextWriter text)
    {
        if (element is VisualElement visual && !Shown(visual))
            return;
        var line = DescribeOne(element);
        if (line != null)
            text.WriteLine(indent + line + (element is VisualElement v && !v.IsEnabled ? " (disabled)" : ""));
        if (element is NavigationPage navigation)
        {
            Describe(navigation.CurrentPage, indent, text);
            return;
        }
        if (element is SfButton)
            return;
        var items = IsList(element) ? Items(element) : null;
        if (items != null && element.StyleId != null)
            text.WriteLine(indent + "list " + element.StyleId + ":");
        foreach (var child in items ?? Children(element).ToList())
        {
            if (items != null)
                text.WriteLine(indent + "  item " + items.IndexOf(child) + ":");
            Describe(child, items != null ? indent + "    " : indent, text);
        }
    }

    string DescribeOne(Element element)
    {
        switch (element)
        {
            case NavigationPage _:
                return null;
            case Page page:
                return "== " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " '" + page.Title + "'") + " ==";
            case XButton button when string.IsNullOrEmpty(button.Text):
                return "[" + button.BackgroundColor.ToHex() + "]";
            case XButton _:
            case SfButton _:
                return "[" + TextOf(element) + "]";
            case Frame frame when frame.Content == null:
                return "(frame)";
            case Label label:
                // Icon font glyphs lie in the private use area and show nothing as text.
                return string.IsNullOrEmpty(label.Text) || label.Text.All(c => c >= '\ue000' && c <= '\uf8ff') ? null : "\"" + label.Text + "\"";
            case Entry entry:
                return "entry " + entry.StyleId + ": \"" + entry.Text + "\" (" + entry.Placeholder + ")";
            case TextCell cell:
                return "\"" + cell.Text + "\"";
            case CachedImage image:
                return "image " + SourceOf(image.Source) + (image.Bitmap == null ? " (not loaded)" : " " + image.Bitmap.Width + "x" + image.Bitmap.Height);
            case SKCanvasView canvas:
                return "canvas " + canvas.Width * Device.Info.ScalingFactor + "x" + canvas.Height * Device.Info.ScalingFactor + " px";
            case Slider slider:
                return "slider " + slider.StyleId + ": " + slider.Value + " (" + slider.Minimum + " to " + slider.Maximum + ")";
            case ActivityIndicator busy:
                return busy.IsRunning ? "(busy)" : null;
            case FacebookBannerAdView _:
            case FaceBookCustomNativeAd _:
                var renderer = Platform.GetRenderer((VisualElement)element)?.ViewGroup;
                return renderer?.Children.Count > 0 ? (element is FacebookBannerAdView ? "banner ad" : "native ad") + " (test ad)" : null;
            default:
                return null;
        }
    }

    static string SourceOf(ImageSource source)
    {
        switch (source)
        {
            case FileImageSource file: return file.File;
            case UriImageSource uri: return uri.Uri.OriginalString;
            case null: return "none";
            default: return source.GetType().Name;
        }
    }
}
