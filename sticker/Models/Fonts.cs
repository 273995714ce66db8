/*
 * Bindable font entry pairing an iOS and an Android font name with a selection flag; each setter
 * stores the value and raises PropertyChanged with the property's name so bound views refresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace sticker.Models
{
    public class Fonts : INotifyPropertyChanged
    {
        string _iOSFont;
        public string iOSFont
        {
            // The event fires on every set, even when the new value equals the old one.
            set
            {
                _iOSFont = value;
                OnPropertyChanged("iOSFont");
            }
            get
            {
                return _iOSFont;
            }
        }

        string _androidFont;
        public string androidFont
        {
            set
            {
                _androidFont = value;
                OnPropertyChanged("androidFont");
            }
            get
            {
                return _androidFont;
            }
        }

        bool _selectedFont;
        public bool selectedFont
        {
            set
            {
                _selectedFont = value;
                OnPropertyChanged("selectedFont");
            }
            get
            {
                return _selectedFont;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string v)
        {
            // The null-conditional call skips raising when nothing has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(v));
        }
    }
}
