using System.IO;
using SkiaSharp;
using Xunit;

// The phone is one per process, as the app is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace sticker.Tests
{
    static class TestPhone
    {
        /// <summary>
        /// A phone started on fresh app data, against the server replacement and its sample data.
        /// </summary>
        public static Phone Start(out StringWriter output)
        {
            output = new StringWriter();
            return Phone.Start(Directory.CreateTempSubdirectory().FullName, output);
        }

        public static Phone Start() => Start(out _);

        /// <summary>
        /// The person's actions, one after the other.
        /// </summary>
        public static Phone Run(this Phone phone, params string[] actions)
        {
            foreach (var action in actions)
                phone.Do(action);
            return phone;
        }

        /// <summary>
        /// A PNG file of one colour, for the gallery and the camera.
        /// </summary>
        public static string Image(int width, int height)
        {
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "photo.png");
            using (var bitmap = new SKBitmap(width, height))
            {
                bitmap.Erase(SKColors.Red);
                File.WriteAllBytes(path, SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100).ToArray());
            }
            return path;
        }
    }
}
