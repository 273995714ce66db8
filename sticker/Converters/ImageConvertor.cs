using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace sticker.Converters
{
    public class ImageConvertor:IValueConverter
    {
        /// <summary>
        /// Maps an image name to a source: null or empty gives no image, a leading "http" is read as
        /// a web address, "default" gives the bundled placeholder, "noimage" gives none, and anything
        /// else is a file under the documents folder.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string imageName = (string)value;

            System.Console.WriteLine("Image filename - " + imageName);

            // These checks must precede the prefix test, which would throw on null.
            if (imageName == "")
            {
                System.Console.WriteLine("blank image");
                return null;
            }
            if (imageName == null)
            {
                System.Console.WriteLine("null image");
                return null;
            }
            // A name starting with "http" is a web address; a local file such as "heart.svg" is
            // not.
            if (imageName.StartsWith("http"))
            {
                return ImageSource.FromUri(new System.Uri(imageName));
            }


            else if (imageName=="default")
            {
                System.Console.WriteLine("default image");
                return ImageSource.FromResource("sticker.Assets.DefaultStickerAdd.png");
            }
            else if (imageName == "noimage")
            {
                System.Console.WriteLine("no image");
                return null;
            }
            else
            {
                if (imageName == null || imageName=="")
                {
                    System.Console.WriteLine("null image");
                    return null;
                }
                else
                {
                    System.Console.WriteLine("with image");
                    var fileName = Path.Combine(App.gDocumentsPath, imageName);
                    // A missing local file falls back to the app-wide default image rather than
                    // null.
                    if (File.Exists(fileName))
                    {
                        return ImageSource.FromFile(fileName);
                    }
                    else
                    {
                        return App.DefaultImageSource;
                    }
                }

            }


        }
        /// <summary>
        /// Passes the value back unchanged.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

    }

}
