/*
 * Bindable colour option holding a colour string, its SkiaSharp SKColor and a selectedColor
 * string; each setter stores the value and raises PropertyChanged under its own name on every set.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

using SkiaSharp;

namespace sticker.Models
{
    public class TextColors : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields are public, so direct writes skip PropertyChanged.
        /// </summary>
        public string _textColor;
        public string textColor
        {
            set
            {
                _textColor = value;
                OnPropertyChanged("textColor");
            }
            get
            {
                return _textColor;
            }
        }

        /// <summary>
        /// textColor and skiaColor are independent; nothing here derives one from the other, so
        /// code changing one sets the other itself.
        /// </summary>
        public SKColor _skiaColor;
        public SKColor skiaColor
        {
            set
            {
                _skiaColor = value;
                OnPropertyChanged("skiaColor");
            }
            get
            {
                return _skiaColor;
            }
        }

        public string _selectedColor;
        public string selectedColor
        {
            set
            {
                _selectedColor = value;
                OnPropertyChanged("selectedColor");
            }
            get
            {
                return _selectedColor;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string v)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(v));
        }
    }
}
