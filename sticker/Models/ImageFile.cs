/*
 * Bindable wrapper for one image file name; setting image_file raises PropertyChanged on every
 * set.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace sticker.Models
{
    public class ImageFile : INotifyPropertyChanged
    {
        /// <summary>
        /// The backing field is public, so writes to it bypass change notification.
        /// </summary>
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
