/*
 * Bindable emoji item that can point to an SVG file, a local image file or an image URL, with
 * flags marking SVG or PNG and an orientation string. Each property other than svgfile raises
 * PropertyChanged on every set.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace sticker.Models
{
    public class ModelEmoji : INotifyPropertyChanged
    {
        /// <summary>
        /// These backing fields are public, so writing them directly changes the value without
        /// raising PropertyChanged.
        /// </summary>
        public bool _isSVG;
        public bool _isPNG;
        public string _image_file;
        public string _image_url;
        public string _orientation;

        /// <summary>
        /// svgfile is an auto-property and raises no notification, so bindings to it do not refresh
        /// when it changes later.
        /// </summary>
        public string svgfile { get; set; }
        /// <summary>
        /// isSVG and isPNG are separate flags; nothing here keeps them from both being true or both
        /// false.
        /// </summary>
        public bool isSVG
        {
            set
            {
                _isSVG = value;
                OnPropertyChanged("isSVG");
            }
            get
            {
                return _isSVG;
            }
        }

        public bool isPNG
        {
            set
            {
                _isPNG = value;
                OnPropertyChanged("isPNG");
            }
            get
            {
                return _isPNG;
            }
        }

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

        public string orientation
        {
            set
            {
                _orientation = value;
                OnPropertyChanged("orientation");
            }
            get
            {
                return _orientation;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string v)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(v));
        }
    }
}
