/*
 * Bindable local sticker pack with identifier, name, tray image file, an own flag and its
 * StickerLocal list; identifier, name and tray_image_file raise PropertyChanged on every set.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MvvmHelpers;

namespace sticker.Models
{
    public class StickerPackLocal : INotifyPropertyChanged
    {
        private string _identifier;
        public string identifier
        {
            get
            {
                return _identifier;
            }
            set
            {
                _identifier = value;
                OnPropertyChanged("identifier");
            }
        }

        private string _name;
        public string name
        {
            set
            {
                _name = value;
                OnPropertyChanged("name");
            }
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// own and stickers are auto-properties, so replacing them is not announced; stickers is
        /// null until assigned.
        /// </summary>
        public bool own { get; set; }

        public ObservableRangeCollection<StickerLocal> stickers { get; set; }

        /// <summary>
        /// _tray_image_file is public, unlike the private identifier and name fields, so it alone
        /// can be written without notification.
        /// </summary>
        public string _tray_image_file;
        public string tray_image_file
        {
            set
            {
                _tray_image_file = value;
                OnPropertyChanged("tray_image_file");
            }
            get
            {
                return _tray_image_file;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string v)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(v));
        }
    }
}
