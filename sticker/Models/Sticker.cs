/*
 * Bindable sticker with an id, a local image file, an image URL, text, an emoji list and a size.
 * image_file, image_url and text raise PropertyChanged on every set; id, emojis and size are
 * auto-properties without notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MvvmHelpers;
namespace sticker.Models
{
    public class Sticker : INotifyPropertyChanged
    {
        /// <summary>
        /// Public backing fields let code change values without raising PropertyChanged.
        /// </summary>
        public string _image_file;
        public string _image_url;
        public string _text;

        public string id { get; set; }
        public string image_file
        {
            set
            {
                _image_file = value;
                OnPropertyChanged("image_file");
            }
            get
            {
                return _image_file;
            }
        }

        public string image_url
        {
            set
            {
                _image_url = value;
                OnPropertyChanged("image_url");
            }
            get
            {
                return _image_url;
            }
        }

        /// <summary>
        /// emojis is null until assigned, and changes inside the list raise no event.
        /// </summary>
        public List<string> emojis { get; set; }
        public long size { get; set; }

        public string text
        {
            set
            {
                _text = value;
                OnPropertyChanged("text");
            }
            get
            {
                return _text;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string v)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(v));
        }
    }
}
