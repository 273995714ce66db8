/*
 * Bindable group of emojis with a name and a list height, its emojis held in an
 * ObservableRangeCollection; each property setter raises PropertyChanged with its own name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MvvmHelpers;

namespace sticker.Models
{
    public class ModelEmojiGroup : INotifyPropertyChanged
    {
        public string _groupname;
        public string groupname
        {
            set
            {
                _groupname = value;
                OnPropertyChanged("groupname");
            }
            get
            {
                return _groupname;
            }
        }

        /// <summary>
        /// _listHeight and _emojis are public auto-properties, so setting them directly skips
        /// notification.
        /// </summary>
        public double _listHeight { get; set; }
        public double listHeight
        {
            set
            {
                _listHeight = value;
                OnPropertyChanged("listHeight");
            }
            get
            {
                return _listHeight;
            }
        }

        public ObservableRangeCollection<ModelEmoji> _emojis { get; set; }
        public ObservableRangeCollection<ModelEmoji> emojis
        {
            // Replacing emojis notifies; additions or removals inside the same collection are
            // reported by the collection itself, not by this property.
            set
            {
                _emojis = value;
                OnPropertyChanged("emojis");
            }
            get
            {
                return _emojis;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string v)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(v));
        }
    }
}
