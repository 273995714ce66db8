/*
 * Holds bindable collections of stickers and sticker packs, the pack being edited, two commands
 * and a crop-icon visibility flag. Each collection property raises PropertyChanged only when the
 * whole collection is replaced. Adding or removing items is reported through the collection's own
 * change events instead.
 */
using MvvmHelpers;
using sticker.Models;
using Xamarin.Forms;

namespace sticker.ViewModels
{
    public class ViewModelMain : System.ComponentModel.INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The property names are string literals, so renaming a property means updating its
        /// literal, or bindings stop updating.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Every collection starts empty and non-null, so bindings can enumerate it before any data
        /// arrives.
        /// </summary>
        private ObservableRangeCollection<StickerLocal> _stickers = new ObservableRangeCollection<StickerLocal>();
        public ObservableRangeCollection<StickerLocal> Stickers
        {
            set
            {
                _stickers = value;
                OnPropertyChanged("Stickers");
            }
            get { return _stickers; }
        }

        private ObservableRangeCollection<StickerPackLocal> _stickerPacks = new ObservableRangeCollection<StickerPackLocal>();
        public ObservableRangeCollection<StickerPackLocal> StickerPacks
        {
            set
            {
                _stickerPacks = value;
                OnPropertyChanged("StickerPacks");
            }
            get { return _stickerPacks; }
        }

        private ObservableRangeCollection<StickerPackLocal> _stickerPacksOwn = new ObservableRangeCollection<StickerPackLocal>();
        /// <summary>
        /// StickerPacks, StickerPacksOwn and StickerPacksLocal are separate instances, so adding a
        /// pack to one does not change the others.
        /// </summary>
        public ObservableRangeCollection<StickerPackLocal> StickerPacksOwn
        {
            set
            {
                _stickerPacksOwn = value;
                OnPropertyChanged("StickerPacksOwn");
            }
            get { return _stickerPacksOwn; }
        }
        

        private ObservableRangeCollection<StickerPackLocal> _stickerPacksLocal = new ObservableRangeCollection<StickerPackLocal>();
        public ObservableRangeCollection<StickerPackLocal> StickerPacksLocal
        {
            set
            {
                _stickerPacksLocal = value;
                OnPropertyChanged("StickerPacksLocal");
            }
            get { return _stickerPacksLocal; }
        }
        #region EditstickerPack ViewModel

        /// <summary>
        /// Starts as a new, empty pack, so bindings to its members never see a null pack at start.
        /// </summary>
        private StickerPackLocal _editStickerPack = new StickerPackLocal();
        public StickerPackLocal EditStickerPack
        {
            set
            {
                _editStickerPack = value;
                OnPropertyChanged("EditStickerPack");
            }
            get { return _editStickerPack; }
        }
        /// <summary>
        /// These auto-properties raise no PropertyChanged. Set them before the bindings read them,
        /// or bound controls keep the old value.
        /// </summary>
        public Command TapCommand { get; set; }
        public Command SaveStickerPackCommand { get; set; }
        #endregion
        private bool _CropIconsVisible;
        /// <summary>
        /// Defaults to false.
        /// </summary>
        public bool CropIconsVisible
        {
            set
            {
                _CropIconsVisible = value;
                OnPropertyChanged("CropIconsVisible");
            }
            get { return _CropIconsVisible; }
        }
    }
}
