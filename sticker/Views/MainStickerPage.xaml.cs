/*
 * Drives the sticker pack home page, which acts as its own binding context and shows two lists:
 * packs the user made, read from the local content file, and packs built from a JSON master list
 * fetched from the server. The constructor wires the commands and the list selection handlers,
 * then starts both loads. Picking a pack in either list, or creating one through the name pop-up,
 * opens EditStickerPack with this page and that pack. A new pack is added to the page list and to
 * App.gStickerPacksAll, and then the content file is updated.
 */
using FFImageLoading;
using MvvmHelpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using sticker.CommandHelpers;
using sticker.Models;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sticker.Views
{
	public partial class MainStickerPage : ContentPage
	{
		public IAsyncCommand _GetStickersListFromServerCommand;
		/// <summary>
		/// Each command setter raises a property change, so XAML bindings on this page pick up a
		/// command assigned after the page is built.
		/// </summary>
		public IAsyncCommand GetStickersListFromServerCommand
		{
			get => _GetStickersListFromServerCommand;
			set
			{
				_GetStickersListFromServerCommand = value;
				OnPropertyChanged("GetStickersListFromServerCommand");
			}
		}
		public IAsyncCommand _LoadContentsCommand;
		public IAsyncCommand LoadContentsCommand
		{
			get => _LoadContentsCommand;
			set
			{
				_LoadContentsCommand = value;
				OnPropertyChanged("LoadContentsCommand");
			}
		}
		public Command _StickerPackCreateCommand;
		public Command StickerPackCreateCommand
		{
			get => _StickerPackCreateCommand;
			set
			{
				_StickerPackCreateCommand = value;
				OnPropertyChanged("StickerPackCreateCommand");
			}
		}

		public Command _StickerPackNamePopUpOKCommand;
		public Command StickerPackNamePopUpOKCommand
		{
			get => _StickerPackNamePopUpOKCommand;
			set
			{
				_StickerPackNamePopUpOKCommand = value;
				OnPropertyChanged("StickerPackNamePopUpOKCommand");
			}
		}
		public Command _StickerPackNamePopUpCancelCommand;
		public Command StickerPackNamePopUpCancelCommand
		{
			get => _StickerPackNamePopUpCancelCommand;
			set
			{
				_StickerPackNamePopUpCancelCommand = value;
				OnPropertyChanged("StickerPackNamePopUpCancelCommand");
			}
		}

		public Command _BtnShowInterstitialAd;
		public Command BtnShowInterstitialAd
		{
			get => _BtnShowInterstitialAd;
			set
			{
				_BtnShowInterstitialAd = value;
				OnPropertyChanged("BtnShowInterstitialAd");
			}
		}

		private ObservableRangeCollection<StickerPack> _bStickerPacksOwn = new ObservableRangeCollection<StickerPack>();
		/// <summary>
		/// Holds only packs whose isOwnStickerPack is true. ReadStickerPackListFile replaces the
		/// whole collection, and the setter's notification makes the bound list switch to the new
		/// one.
		/// </summary>
		public ObservableRangeCollection<StickerPack> bStickerPacksOwn
		{
			get { return _bStickerPacksOwn; }
			set
			{
				_bStickerPacksOwn = value;
				OnPropertyChanged("bStickerPacksOwn");
			}
		}

		private ObservableRangeCollection<StickerPack> _bStickerPacksServer = new ObservableRangeCollection<StickerPack>();
		public ObservableRangeCollection<StickerPack> bStickerPacksServer
		{
			get { return _bStickerPacksServer; }
			set
			{
				_bStickerPacksServer = value;
				OnPropertyChanged("bStickerPacksServer");
			}
		}

		private string _bStickerPackName = string.Empty;
		/// <summary>
		/// Bound to the pop-up's name entry. It is emptied when the pop-up opens and again after a
		/// pack is created.
		/// </summary>
		public string bStickerPackName
		{
			get { return _bStickerPackName; }
			set
			{
				_bStickerPackName = value;
				OnPropertyChanged("bStickerPackName");
			}
		}

		public MainStickerPage()
		{
			InitializeComponent();
			// Without this, the XAML bindings would not resolve to this page's command and
			// collection properties.
			BindingContext = this;

			StickerPackCreateCommand = new Command(StickerPackNamePopUpShow);
			StickerPackNamePopUpOKCommand = new Command(CreateStickerPack);
			StickerPackNamePopUpCancelCommand = new Command(StickerPackNamePopUpHide);
			BtnShowInterstitialAd = new Command(ShowInterstitialAd);

			listView.SelectionChanged += ListView_SelectionChanged;
			listViewStickersServer.SelectionChanged += ListViewStickersServer_SelectionChanged;
			//Functions in Commands
			GetStickersListFromServerCommand = new AsyncCommand(GetStickersListFromServer);
			// Execute is not awaited, so the constructor goes on to start the file load while the
			// server request is still pending.
			GetStickersListFromServerCommand.Execute(true);

			LoadContentsCommand = new AsyncCommand(ReadStickerPackListFile);
			LoadContentsCommand.Execute(true);
			bStickerPacksServer.Clear();
			bStickerPacksServer = new ObservableRangeCollection<StickerPack>();
			
		}
		private async void ListViewStickersServer_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
		{
			StickerPack pickedItem = listViewStickersServer.SelectedItem as StickerPack;
			await Navigation.PushAsync(new EditStickerPack(this, pickedItem));
			// Selection is cleared after the push so the row does not stay selected and picking
			// the same pack again raises SelectionChanged.
			listViewStickersServer.SelectedItems.Clear();
		}
		public void ShowInterstitialAd()
		{
			App.gFaceBookCustomInterstitialAd.showInterstitialAd();
		}


		private async void ListView_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
		{
			StickerPack pickedItem = listView.SelectedItem as StickerPack;
			await Navigation.PushAsync(new EditStickerPack(this, pickedItem));
			listView.SelectedItems.Clear();
		}

		private void StickerPackNamePopUpShow()
		{
			bStickerPackName = string.Empty;
			StickerPackNamePopUp.IsVisible = true;
			EntryStickerPackName.Focus();
			// Selects the whole text in the entry so typing replaces it.
			EntryStickerPackName.SelectionLength = EntryStickerPackName.Text.Length;
		}

		private void CreateStickerPack()
		{
			#region Variabe Setting Part

			// An empty name shows an alert and refocuses the entry. The pop-up stays open and
			// nothing is created or saved.
			if(bStickerPackName.Length == 0)
			{
				DisplayAlert("Alert", "Enter the Sticker Pack Name", "OK");
				EntryStickerPackName.Focus();
				EntryStickerPackName.SelectionLength = EntryStickerPackName.Text.Length;
				return;
			}
			StickerPack _newStickerPack = new StickerPack();
			// Identifiers are numeric strings: the first own pack gets "1", and later packs get
			// one more than the last pack in the list. For example, a last identifier of "3" gives
			// "4". int.Parse throws if that identifier is not a plain integer.
			if (bStickerPacksOwn.Count == 0)
			{
				_newStickerPack.identifier = "1";
			}
			else
			{
				StickerPack lastStickerPack = bStickerPacksOwn.Last();
				_newStickerPack.identifier = (int.Parse(lastStickerPack.identifier) + 1).ToString();
			}

			_newStickerPack.name = bStickerPackName;
			_newStickerPack.publisher = App.publisher;
			_newStickerPack.isOwnStickerPack = true;
			// File names come from the identifier, so pack "4" uses "4_tray.png".
			_newStickerPack.tray_image_file = _newStickerPack.identifier + "_tray.png";
			_newStickerPack.tray_image_url = _newStickerPack.identifier + "_tray.png";

			ObservableRangeCollection<Sticker> _stickers = new ObservableRangeCollection<Sticker>();
			// Every new pack gets exactly 12 placeholder stickers with ids "1" to "12" and files
			// such as "4_1.webp" to "4_12.webp". Each sticker carries the same two emojis and uses
			// its id as its text.
			for (int i = 0; i < 12; i++)
			{
				Sticker sticker = new Sticker();
				sticker.id = (i + 1).ToString();
				sticker.image_url = _newStickerPack.identifier + "_" + sticker.id + ".webp";
				sticker.image_file = _newStickerPack.identifier + "_" + sticker.id + ".webp";
				sticker.emojis = new List<string> { "☕", "🙂" };
				sticker.text = sticker.id;
				_stickers.Add(sticker);
			}
			_newStickerPack.alreadyAdded = false;
			_newStickerPack.stickers = new ObservableRangeCollection<Sticker>();
			_newStickerPack.stickers.ReplaceRange(_stickers);
			#endregion

			// The pack goes into both the page list and the app-wide list before the content file
			// is updated.
			bStickerPacksOwn.Add(_newStickerPack);
			App.gStickerPacksAll.Add(_newStickerPack);
			App.contentFileFunctions.UpdateContentFile();
			// PushAsync is not awaited, so the name is reset and the pop-up hidden while
			// navigation is still under way.
			Navigation.PushAsync(new EditStickerPack(this, _newStickerPack));
			bStickerPackName = string.Empty;
			StickerPackNamePopUp.IsVisible = false;
		}


		private void StickerPackNamePopUpHide()
		{
			StickerPackNamePopUp.IsVisible = false;
		}

		public async Task GetStickersListFromServer()
		{
			// Awaiting the delay hands control back to the caller before the network work starts.
			await Task.Delay(1);

			List<JToken> stickerList = new List<JToken>();
			//Clear for refresh
			bStickerPacksServer.Clear();
			bStickerPacksServer = new ObservableRangeCollection<StickerPack>();
			ObservableCollection<ModelStickerList> stickerMaster = new ObservableCollection<ModelStickerList>();
			// Appending the current time as a query value makes each request URL differ.
			string strJson = await App.serverConnection.getDataFromServer(App.gStickerMasterUrl + "?t=" + DateTime.Now.ToString());
			// An empty response leaves stickerMaster empty, so the server tab shows no packs.
			if (strJson != "")
			{
				// The response must be an object with a "StickerMaster" collection, and each child
				// is converted to a ModelStickerList.
				stickerList = JObject.Parse(strJson)["StickerMaster"].Children().ToList();
				foreach (var stickerToken in stickerList)
				{
					ModelStickerList _modelStickerList = stickerToken.ToObject<ModelStickerList>();
					stickerMaster.Add(_modelStickerList);
				}
			}
			foreach (var stickerModel in stickerMaster)
			{
				StickerPack _newStickerPack = new StickerPack();
				// The "S" prefix keeps server identifiers apart from the plain numeric identifiers
				// of own packs. For example, StickerID 7 becomes "S7".
				_newStickerPack.identifier = "S" + stickerModel.StickerID;
				_newStickerPack.name = stickerModel.StickerName;
				_newStickerPack.publisher = App.publisher;
				// Only the exact value "svg" marks a pack as SVG. Any other file type is treated
				// as PNG.
				if (stickerModel.FileType == "svg")
				{
					_newStickerPack.isSVG = true;
					_newStickerPack.isPNG = false;
				}
				else
				{
					_newStickerPack.isSVG = false;
					_newStickerPack.isPNG = true;
				}
				// The URL is built from the name, the image version and the file type. For
				// example, name "cats", version "2" and type "png" give gStickerImageUrl +
				// "cats/2/tray.png".
				_newStickerPack.tray_image_url = App.gStickerImageUrl + stickerModel.StickerName + "/" + stickerModel.ImageVersion + "/tray." + stickerModel.FileType;
				_newStickerPack.tray_image_file = _newStickerPack.identifier + "_tray.png";
				_newStickerPack.isOwnStickerPack = false;
				ObservableRangeCollection<Sticker> _stickers = new ObservableRangeCollection<Sticker>();
				// int.Parse throws if StickerCount is not an integer. A count of 0 leaves the pack
				// with no stickers.
				int _stickerCount = int.Parse(stickerModel.StickerCount);
				for (int i = 1; i <= _stickerCount; i++)
				{
					Sticker sticker = new Sticker();
					sticker.id = i.ToString();
					sticker.image_url = App.gStickerImageUrl + stickerModel.StickerName + "/" + stickerModel.ImageVersion + "/" + i.ToString() + "." + stickerModel.FileType;
					// The remote URL keeps the server's file type, but the local file name always
					// ends in ".webp", such as "S7_3.webp".
					sticker.image_file = _newStickerPack.identifier + "_" + sticker.id + ".webp";
					sticker.emojis = new List<string> { "☕", "🙂" };
					sticker.text = sticker.id;
					_stickers.Add(sticker);
				}
				_newStickerPack.stickers = new ObservableRangeCollection<Sticker>();
				_newStickerPack.stickers.ReplaceRange(_stickers);
				bStickerPacksServer.Add(_newStickerPack);
			}
		}

		public async Task ReadStickerPackListFile()
		{
			await Task.Delay(1);

			// Replaces the app-wide pack list with the file's content. The page list then keeps
			// only the own packs from it.
			App.gStickerPacksAll = App.contentFileFunctions.ReadContentFile();
			bStickerPacksOwn = new ObservableRangeCollection<StickerPack>(App.gStickerPacksAll.Where(o => o.isOwnStickerPack).ToList());
		}
	}
}
