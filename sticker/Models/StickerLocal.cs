/*
 * Bindable local sticker with an id, emoji list, text and image file name; only text and
 * image_file raise PropertyChanged, each on every set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace sticker.Models
{
    public class StickerLocal : INotifyPropertyChanged
    {
        /// <summary>
        /// id and emojis are plain auto-properties: emojis is null until assigned, and changes to
        /// either are not announced to bindings.
        /// </summary>
        public string id { get; set; }
        public List<string> emojis { get; set; }

        /// <summary>
        /// The backing fields are public, so writing them directly bypasses notification.
        /// </summary>
        public string _text;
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

        public string _image_file;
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

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string v)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(v));
        }
    }
}
