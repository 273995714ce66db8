/*
 * Bindable sticker pack holding its identifier, name, tray image file and URL, publisher details
 * and store links, total size, several flags and its stickers. Properties that drive the UI raise
 * PropertyChanged through RaisedOnPropertyChanged on every set, while publisher details, links,
 * totalSize and isWhitelisted are plain auto-properties without notification. This type is what
 * ContentFileFunctions serializes to and from contents.json, as members of StickerPackJson.
 */
using System.ComponentModel;
using MvvmHelpers;

namespace sticker.Models
{
    public class StickerPack : INotifyPropertyChanged
    {
        private string _identifier;
        public string identifier
        {
            get
            {
                return _identifier;
            }
            // Each setter notifies even when the value is unchanged, so a binding may refresh
            // without any real change.
            set
            {
                _identifier = value;
                RaisedOnPropertyChanged("identifier");

            }
        }

        private string _name;

        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisedOnPropertyChanged("name");

            }
        }

        /// <summary>
        /// Several backing fields are public, so direct writes skip notification; Newtonsoft.Json
        /// by default writes public fields too, so saved JSON carries both _isSVG and isSVG.
        /// </summary>
        public bool _isSVG;
        public bool isSVG
        {
            set
            {
                _isSVG = value;
                RaisedOnPropertyChanged("isSVG");
            }
            get
            {
                return _isSVG;
            }
        }

        public bool _isPNG;
        public bool isPNG
        {
            set
            {
                _isPNG = value;
                RaisedOnPropertyChanged("isPNG");
            }
            get
            {
                return _isPNG;
            }
        }

        public string _tray_image_file;
        public string tray_image_file
        {
            set
            {
                _tray_image_file = value;
                RaisedOnPropertyChanged("tray_image_file");
            }
            get
            {
                return _tray_image_file;
            }
        }

        public string publisher { get; set; }
        public string publisher_email { get; set; }
        public string publisher_website { get; set; }
        public string privacy_policy_website { get; set; }
        public string license_agreement_website { get; set; }
        public string iosAppStoreLink { get; set; }
        public long totalSize { get; set; }
        public string androidPlayStoreLink { get; set; }
        public bool isWhitelisted { get; set; }

        public string _tray_image_url;
        public string tray_image_url
        {
            set
            {
                _tray_image_url = value;
                RaisedOnPropertyChanged("tray_image_url");
            }
            get
            {
                return _tray_image_url;
            }
        }

        public bool _alreadyAdded;
        public bool alreadyAdded
        {
            set
            {
                _alreadyAdded = value;
                RaisedOnPropertyChanged("alreadyAdded");
            }
            get
            {
                return _alreadyAdded;
            }
        }

        public bool _isOwnStickerPack;
        public bool isOwnStickerPack
        {
            set
            {
                _isOwnStickerPack = value;
                RaisedOnPropertyChanged("isOwnStickerPack");
            }
            get
            {
                return _isOwnStickerPack;
            }
        }

        /// <summary>
        /// _stickers is a private auto-property, so Newtonsoft.Json's defaults leave it out; only
        /// the public stickers property is written and read.
        /// </summary>
        private ObservableRangeCollection<Sticker> _stickers { get; set; }
        public ObservableRangeCollection<Sticker> stickers
        {
            set
            {
                _stickers = value;
                RaisedOnPropertyChanged("stickers");
            }
            get
            {
                return _stickers;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Being public, it lets code outside the class raise PropertyChanged for any property
        /// name, unlike the private OnPropertyChanged helpers in the other models.
        /// </summary>
        public void RaisedOnPropertyChanged(string _PropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(_PropertyName));
        }
    }
}
