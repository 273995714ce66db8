// Stand-in for FFImageLoading.Forms, which the package registry does not serve. CachedImage is an
// image view that loads its Source through the ImageService cache (a file, an embedded resource
// named "resource://<name>", a web address or a stream) and shows it as Bitmap; it loads again
// when the cache entry of its source is invalidated. Bitmap is null while loading or on an error.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading;
using SkiaSharp;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        const string ResourceScheme = "resource://";
        static readonly HttpClient http = new HttpClient();

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage), null,
                propertyChanged: (b, o, n) => ((CachedImage)b).Reload());

        public CachedImage()
        {
            ImageService.Instance.CacheEntryInvalidated += key =>
            {
                if (key == KeyOf(Source))
                    Device.BeginInvokeOnMainThread(Reload);
            };
        }

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// In this stub both placeholders are only stored and never shown: Bitmap stays null while
        /// loading and after a failure. FFImageLoading instead displays LoadingPlaceholder during a
        /// load and ErrorPlaceholder when the load fails.
        /// </summary>
        public ImageSource LoadingPlaceholder { get; set; }
        public ImageSource ErrorPlaceholder { get; set; }
        public SKBitmap Bitmap { get; private set; }

        async void Reload()
        {
            var source = Source;
            Bitmap = null;
            byte[] data = null;
            try
            {
                var key = KeyOf(source);
                data = key == null ? await LoadAsync(source) : await ImageService.Instance.GetAsync(key, () => LoadAsync(source));
            }
            catch (Exception e)
            {
                Console.WriteLine("Image load failed - " + e.Message);
            }
            if (source != Source)
                return;
            Bitmap = data == null ? null : Decode(data);
            OnPropertyChanged(nameof(Bitmap));
        }

        protected virtual SKBitmap Decode(byte[] data)
        {
            return SKBitmap.Decode(data);
        }

        static string KeyOf(ImageSource source)
        {
            if (source is FileImageSource file)
                return file.File;
            if (source is UriImageSource uri)
                return uri.Uri.OriginalString;
            return null;
        }

        static async Task<byte[]> LoadAsync(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return File.Exists(file.File) ? File.ReadAllBytes(file.File) : null;
                case UriImageSource uri when uri.Uri.OriginalString.StartsWith(ResourceScheme):
                    var name = uri.Uri.OriginalString.Substring(ResourceScheme.Length);
                    var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceNames().Contains(name));
                    return assembly == null ? null : ReadAll(assembly.GetManifestResourceStream(name));
                case UriImageSource uri:
                    return await http.GetByteArrayAsync(uri.Uri);
                case StreamImageSource stream:
                    return ReadAll(await stream.Stream(CancellationToken.None));
            }
            return null;
        }

        static byte[] ReadAll(Stream stream)
        {
            if (stream == null)
                return null;
            using (stream)
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
