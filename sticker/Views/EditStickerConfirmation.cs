/*
 * A modal confirmation page for an EditSticker page, offering cancel, save-and-share and back
 * actions. It uses itself as its binding context, so the three command properties and the ad flag
 * feed its bindings, and each setter raises a property change. Save-and-share runs the editor's
 * own save-and-share command and then closes the modal. Back may show a pending interstitial ad
 * and then closes both the modal and the editor page.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Svg.Forms;
using sticker.CommandHelpers;
using Xamarin.Forms;

namespace sticker.Views
{
    public partial class EditStickerConfirmation : ContentPage
    {
        public IAsyncCommand _BtnSaveAndShareCancel;
        public IAsyncCommand _BtnSaveAndShare;
        public IAsyncCommand _BtnSaveAndShareBack;

        public IAsyncCommand BtnSaveAndShareCancel
        {
            get => _BtnSaveAndShareCancel;
            set
            {
                _BtnSaveAndShareCancel = value;
                OnPropertyChanged(nameof(BtnSaveAndShareCancel));
            }
        }      
        public IAsyncCommand BtnSaveAndShare
        {
            get => _BtnSaveAndShare;
            set
            {
                _BtnSaveAndShare = value;
                OnPropertyChanged(nameof(BtnSaveAndShare));
            }
        }
        public IAsyncCommand BtnSaveAndShareBack
        {
            get => _BtnSaveAndShareBack;
            set
            {
                _BtnSaveAndShareBack = value;
                OnPropertyChanged(nameof(BtnSaveAndShareBack));
            }
        }

        private bool _bShowAd;
        public bool bShowAd
        {
            get => _bShowAd;
            set
            {
                _bShowAd = value;
                OnPropertyChanged(nameof(bShowAd));
            }
        }

       
        /// <summary>
        /// The editor page passed to the constructor; SaveAndShare and SaveAndShareBack use its
        /// command and its navigation.
        /// </summary>
        public EditSticker bEditSticker;
        #region  --------- Constructor(s) & Method Override(s) ---------

        public EditStickerConfirmation(EditSticker _editsticker)
        {
            InitializeComponent();
            // Bindings on this page resolve against the properties declared here.
            BindingContext = this;
            bEditSticker = _editsticker;

            BtnSaveAndShareCancel = new AsyncCommand(SaveAndShareCancel);
            BtnSaveAndShare = new AsyncCommand(SaveAndShare);
            BtnSaveAndShareBack = new AsyncCommand(SaveAndShareBack);

            // The flag is true only when App.gShowAd is exactly "X"; any other value, including
            // null, hides the ad.
            if (App.gShowAd == "X")
            {
                bShowAd = true;
            }
            else
            {
                bShowAd = false;
            }
        }
        #endregion
        #region  --------Event Handler(s) ------
     
        private async Task SaveAndShareCancel()
        {
            // Awaited, so a second tap while the pop runs is ignored by the command.
            await Navigation.PopModalAsync();
        }
        private async Task SaveAndShare(){
            
            // Runs the editor's save-and-share command with true as its parameter, then waits a
            // fixed 500 ms before the modal closes.
            bEditSticker.v.BtnSaveAndShare.Execute(true);
            await Task.Delay(500);
            await Navigation.PopModalAsync();
        
        }

        private async Task SaveAndShareBack()
        {
            await Task.Delay(1);
            // Clearing the flag before showing the ad means it appears once until something sets
            // the flag again.
            if (App.gShowInterstitialAd == true)
            {
                App.gShowInterstitialAd = false;
                App.gFaceBookCustomInterstitialAd.showInterstitialAd();
            }

            // The modal is popped first, then the editor page is popped from its own navigation
            // stack.
            await Navigation.PopModalAsync();
            await bEditSticker.Navigation.PopAsync();
        }

        #endregion
    }

}
