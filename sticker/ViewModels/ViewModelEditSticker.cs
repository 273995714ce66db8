/*
 * Holds the bindable state of the sticker editor: icon-panel offsets and sizes, crop and selection
 * flags, the entered text and its OK state, the slider value, the text colour and font lists, and
 * the command slots that buttons bind to. Every setter stores its value and then raises
 * PropertyChanged with a literal property name. There is no equality check, so each assignment
 * notifies, even one that leaves the value unchanged. A panel is shown by giving its X offset 0
 * and hidden by giving it App.gWindowWidth, and the Display*Icons methods switch these offsets.
 * The constructor fills six colours and eight fonts but assigns no command, so every command stays
 * null until it is set from outside.
 */
using MvvmHelpers;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace sticker.ViewModels
{
    public class ViewModelEditSticker : System.ComponentModel.INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers see this instance as the sender. The null-conditional call lets properties be
        /// set before any binding subscribes. Each caller passes its property name as a string
        /// literal, so a renamed property needs its literal changed too, or bindings stop updating.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        private bool _bFreeCropping;
        /// <summary>
        /// Only stored and announced here; no method in this class reads or sets either crop flag.
        /// </summary>
        public bool bFreeCropping
        {
            set
            {
                _bFreeCropping = value;
                OnPropertyChanged("bFreeCropping");
            }
            get { return _bFreeCropping; }
        }

        private bool _bRectCropping;
        public bool bRectCropping
        {
            set
            {
                _bRectCropping = value;
                OnPropertyChanged("bRectCropping");
            }
            get { return _bRectCropping; }
        }

        /// <summary>
        /// Nothing in this class reads this value; the Display*Icons methods take the width from
        /// App.gWindowWidth instead.
        /// </summary>
        private double _bWindowWidth;
        public double bWindowWidth
        {
            set
            {
                _bWindowWidth = value;

                OnPropertyChanged("bWindowWidth");
            }
            get { return _bWindowWidth; }
        }

        private double _bMainIconsX;
        /// <summary>
        /// Left at the default 0, so the main icons start on screen while the initialized panels
        /// start one window width away.
        /// </summary>
        public double bMainIconsX
        {
            set
            {
                _bMainIconsX = value;
                OnPropertyChanged("bMainIconsX");
            }
            get { return _bMainIconsX; }
        }

        private double _bMainIconsY;
        public double bMainIconsY
        {
            set
            {
                _bMainIconsY = value;

                OnPropertyChanged("bMainIconsY");
            }
            get { return _bMainIconsY; }
        }

        /// <summary>
        /// App.gWindowWidth is read once, when the instance is created. If it is still 0 at that
        /// moment, the hidden panels start at 0 as well and sit on top of the main icons until a
        /// Display*Icons method runs.
        /// </summary>
        private double _bCroppingX = App.gWindowWidth;
        public double bCroppingX
        {
            set
            {
                _bCroppingX = value;

                OnPropertyChanged("bCroppingX");
            }
            get { return _bCroppingX; }
        }

        private double _bTextingX = App.gWindowWidth;
        public double bTextingX
        {
            set
            {
                _bTextingX = value;

                OnPropertyChanged("bTextingX");
            }
            get { return _bTextingX; }
        }

        private double _bHandDrawingX = App.gWindowWidth;
        public double bHandDrawingX
        {
            set
            {
                _bHandDrawingX = value;

                OnPropertyChanged("bHandDrawingX");
            }
            get { return _bHandDrawingX; }
        }

        private double _bSubIconsY;
        /// <summary>
        /// Only stored and announced; nothing in this class sets it.
        /// </summary>
        public double bSubIconsY
        {
            set
            {
                _bSubIconsY = value;

                OnPropertyChanged("bSubIconsY");
            }
            get { return _bSubIconsY; }
        }

        /// <summary>
        /// No method here moves this panel to 0. DisplayMainIcons is the only method that pushes it
        /// back out, together with the font and line-size panels.
        /// </summary>
        private double _bSelectColorX = App.gWindowWidth;
        public double bSelectColorX
        {
            set
            {
                _bSelectColorX = value;

                OnPropertyChanged("bSelectColorX");
            }
            get { return _bSelectColorX; }
        }

        private double _bSelectFontX = App.gWindowWidth;
        public double bSelectFontX
        {
            set
            {
                _bSelectFontX = value;

                OnPropertyChanged("bSelectFontX");
            }
            get { return _bSelectFontX; }
        }

        private double _bLineSizeSlidingX = App.gWindowWidth;
        public double bLineSizeSlidingX
        {
            set
            {
                _bLineSizeSlidingX = value;

                OnPropertyChanged("bLineSizeSlidingX");
            }
            get { return _bLineSizeSlidingX; }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so the first call to CheckTextLength can
        /// read Length safely.
        /// </summary>
        private string _bEnteredText = "";
        public string bEnteredText
        {
            // PropertyChanged for the text fires first, and only then does CheckTextLength update
            // bTextOKEnabled. Listeners of the text change therefore still see the old OK state.
            // The value must not be null, because CheckTextLength reads its Length.
            set
            {
                _bEnteredText = value;
                OnPropertyChanged("bEnteredText");
                CheckTextLength();
            }
            get { return _bEnteredText; }
        }
        /// <summary>
        /// Turns the text length into the OK state. For example, "a" (length 1) sets bTextOKEnabled
        /// to true, and "" (length 0) sets it to false. It assigns on every call, so bTextOKEnabled
        /// raises PropertyChanged on each text change even when its value stays the same.
        /// </summary>
        private void CheckTextLength()
        {
            if (bEnteredText.Length > 0)
            {
                bTextOKEnabled = true;
                return;
            }
            bTextOKEnabled = false;
        }
        /// <summary>
        /// Defaults to false, which matches the initial empty text.
        /// </summary>
        private bool _bTextOKEnabled;
        public bool bTextOKEnabled
        {
            set
            {
                _bTextOKEnabled = value;
                OnPropertyChanged("bTextOKEnabled");
            }
            get { return _bTextOKEnabled; }
        }

        private bool _bSelection;
        public bool bSelection
        {
            set
            {
                _bSelection = value;
                OnPropertyChanged("bSelection");
            }
            get { return _bSelection; }
        }

        /// <summary>
        /// Starts empty rather than null, so a bound label shows no text before the first
        /// assignment.
        /// </summary>
        private string _bCurrentOperationLbl = string.Empty;
        public string bCurrentOperationLbl
        {
            set
            {
                _bCurrentOperationLbl = value;
                OnPropertyChanged("bCurrentOperationLbl");
            }
            get { return _bCurrentOperationLbl; }
        }

        /// <summary>
        /// Starts as an empty, non-null collection that the constructor fills. Adding items raises
        /// the collection's own change events. Only replacing the whole collection through this
        /// setter raises PropertyChanged for TextColors.
        /// </summary>
        private ObservableRangeCollection<Models.TextColors> _textColors = new ObservableRangeCollection<Models.TextColors>();
        public ObservableRangeCollection<Models.TextColors> TextColors
        {
            set
            {
                _textColors = value;
                OnPropertyChanged("TextColors");
            }
            get { return _textColors; }
        }

        /// <summary>
        /// The default "Blue" matches the textColor of the first TextColors entry.
        /// </summary>
        private string _selectedTextColor = "Blue";
        public string bSelectedTextColor
        {
            set
            {
                _selectedTextColor = value;
                OnPropertyChanged("bSelectedTextColor");
            }
            get { return _selectedTextColor; }
        }

        private ObservableRangeCollection<Models.Fonts> _customFonts = new ObservableRangeCollection<Models.Fonts>();
        public ObservableRangeCollection<Models.Fonts> CustomFonts
        {
            set
            {
                _customFonts = value;
                OnPropertyChanged("CustomFonts");
            }
            get { return _customFonts; }
        }

        /// <summary>
        /// The backing field is public as well, and assigning the field directly raises no
        /// PropertyChanged. The same holds for every public command field in this class, so assign
        /// through the property.
        /// </summary>
        public Command _FontSelectCommand;
        public Command FontSelectCommand
        {
            set
            {
                _FontSelectCommand = value;
                OnPropertyChanged("FontSelectCommand");
            }
            get { return _FontSelectCommand; }
        }

        /// <summary>
        /// The slider starts at 5 until something sets bSliderValue.
        /// </summary>
        private double _bSliderValue = 5;
        /// <summary>
        /// This is a plain field rather than a property, so changing it raises no PropertyChanged
        /// and bound views are not updated.
        /// </summary>
        public string bSelectedFont = "Fontleroy Brown NF";

        public double bSliderValue
        {
            set
            {
                _bSliderValue = value;
                OnPropertyChanged("bSliderValue");
            }
            get { return _bSliderValue; }
        }

        private double _bUndoIconsHeight;
        /// <summary>
        /// These height properties are only stored and announced; nothing in this class computes
        /// them.
        /// </summary>
        public double bUndoIconsHeight
        {
            set
            {
                _bUndoIconsHeight = value;
                OnPropertyChanged("bUndoIconsHeight");
            }
            get { return _bUndoIconsHeight; }
        }

        private double _canvasHeight;
        public double bCanvasHeight
        {
            set
            {
                _canvasHeight = value;
                OnPropertyChanged("bCanvasHeight");
            }
            get { return _canvasHeight; }
        }

        private double _bMenuIconsHeight;
        public double bMenuIconsHeight
        {
            set
            {
                _bMenuIconsHeight = value;
                OnPropertyChanged("bMenuIconsHeight");
            }
            get { return _bMenuIconsHeight; }
        }

        /// <summary>
        /// Starts false and is only stored and announced here.
        /// </summary>
        private bool _bIsBusy = false;
        public bool bIsBusy
        {
            set
            {
                _bIsBusy = value;
                OnPropertyChanged("bIsBusy");
            }
            get { return _bIsBusy; }
        }

        #region HandDrawState Buttons
        /// <summary>
        /// These four commands are null until assigned from outside this class.
        /// </summary>
        public Command _BtnHandDrawColor;
        public Command BtnHandDrawColor
        {
            set
            {
                _BtnHandDrawColor = value;
                OnPropertyChanged("BtnHandDrawColor");
            }
            get { return _BtnHandDrawColor; }
        }
        public Command _BtnHandDrawSize;
        public Command BtnHandDrawSize
        {
            set
            {
                _BtnHandDrawSize = value;
                OnPropertyChanged("BtnHandDrawSize");
            }
            get { return _BtnHandDrawSize; }
        }
        public Command _BtnHandDrawClear;
        public Command BtnHandDrawClear
        {
            set
            {
                _BtnHandDrawClear = value;
                OnPropertyChanged("BtnHandDrawClear");
            }
            get { return _BtnHandDrawClear; }
        }
        public Command _BtnHandDrawDone;
        public Command BtnHandDrawDone
        {
            set
            {
                _BtnHandDrawDone = value;
                OnPropertyChanged("BtnHandDrawDone");
            }
            get { return _BtnHandDrawDone; }
        }
        #endregion

        #region MainState Buttons
        /// <summary>
        /// Like all the commands here, these five slots are filled from outside. The constructor
        /// does not set them.
        /// </summary>
        public Command _BtnMainReset;
        public Command BtnMainReset
        {
            set
            {
                _BtnMainReset = value;
                OnPropertyChanged("BtnMainReset");
            }
            get { return _BtnMainReset; }
        }
        public Command _BtnMainCrop;
        public Command BtnMainCrop
        {
            set
            {
                _BtnMainCrop = value;
                OnPropertyChanged("BtnMainCrop");
            }
            get { return _BtnMainCrop; }
        }
        public Command _BtnMainText;
        public Command BtnMainText
        {
            set
            {
                _BtnMainText = value;
                OnPropertyChanged("BtnMainText");
            }
            get { return _BtnMainText; }
        }
        public Command _BtnMainDraw;
        public Command BtnMainDraw
        {
            set
            {
                _BtnMainDraw = value;
                OnPropertyChanged("BtnMainDraw");
            }
            get { return _BtnMainDraw; }
        }
        public Command _BtnMainAdd;
        public Command BtnMainAdd
        {
            set
            {
                _BtnMainAdd = value;
                OnPropertyChanged("BtnMainAdd");
            }
            get { return _BtnMainAdd; }
        }
        #endregion

        #region CropIcons Buttons
        /// <summary>
        /// The crop commands and the two pop-up text commands below are also left null by this
        /// class.
        /// </summary>
        public Command _BtnCropFree;
        public Command BtnCropFree
        {
            set
            {
                _BtnCropFree = value;
                OnPropertyChanged("BtnCropFree");
            }
            get { return _BtnCropFree; }
        }
        public Command _BtnCropSquare;
        public Command BtnCropSquare
        {
            set
            {
                _BtnCropSquare = value;
                OnPropertyChanged("BtnCropSquare");
            }
            get { return _BtnCropSquare; }
        }
        public Command _BtnCropCancel;
        public Command BtnCropCancel
        {
            set
            {
                _BtnCropCancel = value;
                OnPropertyChanged("BtnCropCancel");
            }
            get { return _BtnCropCancel; }
        }
        public Command _BtnCropDone;
        public Command BtnCropDone
        {
            set
            {
                _BtnCropDone = value;
                OnPropertyChanged("BtnCropDone");
            }
            get { return _BtnCropDone; }
        }

        public Command _InputTextPopUpCancelCommand;
        public Command InputTextPopUpCancelCommand
        {
            set
            {
                _InputTextPopUpCancelCommand = value;
                OnPropertyChanged("InputTextPopUpCancelCommand");
            }
            get { return _InputTextPopUpCancelCommand; }
        }
        public Command _InputTextPopUpOKCommand;
        public Command InputTextPopUpOKCommand
        {
            set
            {
                _InputTextPopUpOKCommand = value;
                OnPropertyChanged("InputTextPopUpOKCommand");
            }
            get { return _InputTextPopUpOKCommand; }
        }
        #endregion

        #region Text Buttons
        /// <summary>
        /// These text commands are null until assigned from outside this class.
        /// </summary>
        public Command _BtnTextAdd;
        public Command BtnTextAdd
        {
            set
            {
                _BtnTextAdd = value;
                OnPropertyChanged("BtnTextAdd");
            }
            get { return _BtnTextAdd; }
        }
        public Command _BtnTextFont;
        public Command BtnTextFont
        {
            set
            {
                _BtnTextFont = value;
                OnPropertyChanged("BtnTextFont");
            }
            get { return _BtnTextFont; }
        }
        public Command _BtnTextColor;
        public Command BtnTextColor
        {
            set
            {
                _BtnTextColor = value;
                OnPropertyChanged("BtnTextColor");
            }
            get { return _BtnTextColor; }
        }
        public Command _BtnTextDone;
        public Command BtnTextDone
        {
            set
            {
                _BtnTextDone = value;
                OnPropertyChanged("BtnTextDone");
            }
            get { return _BtnTextDone; }
        }
        #endregion

        /// <summary>
        /// Null until assigned; this class never sets it.
        /// </summary>
        public Command _TextColorSelectCommand;
        public Command TextColorSelectCommand
        {
            set
            {
                _TextColorSelectCommand = value;
                OnPropertyChanged("TextColorSelectCommand");
            }
            get { return _TextColorSelectCommand; }
        }

        #region Addstickers Buttons

        /// <summary>
        /// These two slots hold CommandHelpers.IAsyncCommand instead of Command, so anything
        /// assigned to them must implement that interface.
        /// </summary>
        public CommandHelpers.IAsyncCommand _BtnCamera;
        public CommandHelpers.IAsyncCommand BtnCamera
        {
            set
            {
                _BtnCamera = value;
                OnPropertyChanged("BtnCamera");
            }
            get { return _BtnCamera; }
        }

        public CommandHelpers.IAsyncCommand _BtnPhotos;
        public CommandHelpers.IAsyncCommand BtnPhotos
        {
            set
            {
                _BtnPhotos = value;
                OnPropertyChanged("BtnPhotos");
            }
            get { return _BtnPhotos; }
        }
        public Command _BtnGallery;
        public Command BtnGallery
        {
            set
            {
                _BtnGallery = value;
                OnPropertyChanged("BtnGallery");
            }
            get { return _BtnGallery; }
        }
        public Command _BtnQuotes;
        public Command BtnQuotes
        {
            set
            {
                _BtnQuotes = value;
                OnPropertyChanged("BtnQuotes");
            }
            get { return _BtnQuotes; }
        }
        public Command _BtnEmojis;
        public Command BtnEmojis
        {
            set
            {
                _BtnEmojis = value;
                OnPropertyChanged("BtnEmojis");
            }
            get { return _BtnEmojis; }
        }
        public Command _BtnSearch;
        public Command BtnSearch
        {
            set
            {
                _BtnSearch = value;
                OnPropertyChanged("BtnSearch");
            }
            get { return _BtnSearch; }
        }
        public Command _BtnFrames;
        public Command BtnFrames
        {
            set
            {
                _BtnFrames = value;
                OnPropertyChanged("BtnFrames");
            }
            get { return _BtnFrames; }
        }
        #endregion

        #region SelectFrames Buttons

        /// <summary>
        /// BtnCancel is a Command, while BtnDone below uses the async command interface.
        /// </summary>
        public Command _BtnCancel;
        public Command BtnCancel
        {
            set
            {
                _BtnCancel = value;
                OnPropertyChanged("BtnCancel");
            }
            get { return _BtnCancel; }
        }
        public CommandHelpers.IAsyncCommand _BtnDone;
        public CommandHelpers.IAsyncCommand BtnDone
        {
            set
            {
                _BtnDone = value;
                OnPropertyChanged("BtnDone");
            }
            get { return _BtnDone; }
        }
        #endregion

        #region SaveAndShare Buttons
        /// <summary>
        /// Only BtnBack in this group is async; the two save-and-share slots are plain Commands.
        /// </summary>
        public CommandHelpers.IAsyncCommand _BtnBack;
        public CommandHelpers.IAsyncCommand BtnBack
        {
            set
            {
                _BtnBack = value;
                OnPropertyChanged("BtnBack");
            }
            get { return _BtnBack; }
        }
        public Command _BtnSaveAndShare;
        public Command BtnSaveAndShare
        {
            set
            {
                _BtnSaveAndShare = value;
                OnPropertyChanged("BtnSaveAndShare");
            }
            get { return _BtnSaveAndShare; }
        }
        public Command _BtnSaveAndShareBack;
        public Command BtnSaveAndShareBack
        {
            set
            {
                _BtnSaveAndShareBack = value;
                OnPropertyChanged("BtnSaveAndShareBack");
            }
            get { return _BtnSaveAndShareBack; }
        }
        #endregion
        /// <summary>
        /// This is a public field with no setter notification, so a binding to it would not see
        /// later assignments.
        /// </summary>
        public Command TapCommand;
        /// <summary>
        /// Fills the lists in a fixed order, and nothing in this class sorts them afterwards. Six
        /// colours are added; the first entry's selectedColor equals its own name, and the other
        /// five use "White". Eight fonts are then added for the current platform.
        /// </summary>
        public ViewModelEditSticker()
        {

            TextColors.Add(new Models.TextColors
            {
                textColor = "Blue",
                skiaColor = SKColors.Blue,
                selectedColor = "Blue"
            });
            TextColors.Add(new Models.TextColors
            {
                textColor = "Fuchsia",
                skiaColor = SKColors.Fuchsia,
                selectedColor = "White"
            });
            TextColors.Add(new Models.TextColors
            {
                textColor = "Green",
                skiaColor = SKColors.Green,
                selectedColor = "White"
            });
            TextColors.Add(new Models.TextColors
            {
                textColor = "Red",
                skiaColor = SKColors.Red,
                selectedColor = "White"
            });
            TextColors.Add(new Models.TextColors
            {
                textColor = "Black",
                skiaColor = SKColors.Black,
                selectedColor = "White"
            });
            TextColors.Add(new Models.TextColors
            {
                textColor = "Orange",
                skiaColor = SKColors.Orange,
                selectedColor = "White"
            });

            // iOS entries use bare family names. In both branches the first font is marked
            // selected and the other seven are not.
            if (Device.RuntimePlatform == Device.iOS)
            {
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TAB-Amala",
                    selectedFont = true
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TAB-Pattinathar",
                    selectedFont = false
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TAB-Nambi",
                    selectedFont = false
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TAB-Kamban",
                    selectedFont = false
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TAB-Heena",
                    selectedFont = false
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TAB-ELCOT-Trichy",
                    selectedFont = false
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TABUni-Tamil021",
                    selectedFont = false
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TABUni-Tamil032",
                    selectedFont = false
                });
            }
            else
            {
                // On every other platform each entry uses the "file.ttf#Family" form that
                // Xamarin.Forms accepts for bundled font files. These are the same eight families,
                // in the same order as the iOS branch.
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TABAM0BT.ttf#TAB-Amala",
                    selectedFont = true
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TAB-Pattinathar Normal.ttf#TAB-Pattinathar",
                    selectedFont = false
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TAB-Nambi Bold.ttf#TAB-Nambi",
                    selectedFont = false
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TAB-Kamban Bold.ttf#TAB-Kamban",
                    selectedFont = false
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TAB-Heena Bold.ttf#TAB-Heena",
                    selectedFont = false
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "tabtry.ttf#TAB-ELCOT-Trichy",
                    selectedFont = false
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TABUni-Tamil021.ttf#TABUni-Tamil021",
                    selectedFont = false
                });
                CustomFonts.Add(new Models.Fonts
                {
                    iOSFont = "TABUni-Tamil032.ttf#TABUni-Tamil032",
                    selectedFont = false
                });
            }
        }

        /// <summary>
        /// Resets the editor to its starting layout. It moves the main icons to 0 and pushes the
        /// three tool panels and the three sub-panels (font, colour, line size) to
        /// App.gWindowWidth. It reads App.gWindowWidth on each call, so it picks up a width that
        /// changed after construction.
        /// </summary>
        public void DisplayMainIcons()
        {
            bMainIconsX = 0;
            bTextingX = App.gWindowWidth;
            bHandDrawingX = App.gWindowWidth;
            bCroppingX = App.gWindowWidth;

            bSelectFontX = App.gWindowWidth;
            bSelectColorX = App.gWindowWidth;
            bLineSizeSlidingX = App.gWindowWidth;
        }
        /// <summary>
        /// Brings the text icons to 0 and pushes the other three main panels out. The font, colour
        /// and line-size sub-panels keep their offsets, so one opened earlier stays where it was.
        /// </summary>
        public void DisplayTextIcons()
        {
            bMainIconsX = App.gWindowWidth;
            bTextingX = 0;
            bHandDrawingX = App.gWindowWidth;
            bCroppingX = App.gWindowWidth;
        }
        /// <summary>
        /// Same pattern for hand drawing: its panel moves to 0, and the sub-panels are left
        /// untouched.
        /// </summary>
        public void DisplayHandDrawIcons()
        {
            bMainIconsX = App.gWindowWidth;
            bTextingX = App.gWindowWidth;
            bHandDrawingX = 0;
            bCroppingX = App.gWindowWidth;
        }
        /// <summary>
        /// Same pattern for cropping: the crop panel moves to 0, and the other three main panels
        /// move to App.gWindowWidth.
        /// </summary>
        public void DisplayCropIcons()
        {
            bMainIconsX = App.gWindowWidth;
            bTextingX = App.gWindowWidth;
            bHandDrawingX = App.gWindowWidth;
            bCroppingX = 0;
        }
    }
}
