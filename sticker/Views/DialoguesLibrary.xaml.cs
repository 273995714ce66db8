/*
 * Shows a fixed list of Tamil text snippets as a modal picker and, when one is chosen, puts that
 * text on the EditSticker page that was passed in. The constructor binds the page to itself, fills
 * bDialogues with MDialogue items one Add at a time, and then creates CancelCommand. Selecting a
 * row runs Handle_ItemSelected, which converts the text with FontConverter.UnicodeToTab and hands
 * it to editSticker.CommonFunctions.addBitMapText. It then marks the last canvas item as the
 * clicked one, redraws the editor and pops the modal page. CancelCommand pops the page without
 * touching the editor. The EditSticker instance is the only state shared with the rest of the
 * program, and the selection handler uses it directly, so it has to be non-null.
 */
using MvvmHelpers;
using sticker.Helpers;
using sticker.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sticker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialoguesLibrary : ContentPage
    {
        /// <summary>
        /// Items source for the page's bindings, resolved against the page itself because
        /// BindingContext is the page. The getter returns the backing field, which starts as an
        /// empty collection. The setter swaps in a whole new collection and raises PropertyChanged
        /// so bindings re-read the property. Adding to or removing from the current collection
        /// needs no setter call, because ObservableRangeCollection raises its own CollectionChanged
        /// events.
        /// </summary>
        public ObservableRangeCollection<MDialogue> bDialogues { get => _bDialogues; set { _bDialogues = value; OnPropertyChanged(nameof(bDialogues)); } } 
        /// <summary>
        /// Bindable command property that sits next to a public backing field. Assigning through
        /// the property raises PropertyChanged so bound views pick up the new command. Writing
        /// _DialogueItem directly changes the value without that notification, so a view bound to
        /// DialogueItem keeps the old command.
        /// </summary>
        public Command _DialogueItem; public Command DialogueItem { get => _DialogueItem; set { _DialogueItem = value; OnPropertyChanged(nameof(DialogueItem)); } }
        /// <summary>
        /// Command for leaving the page without a choice, assigned at the end of the constructor.
        /// Because the setter raises PropertyChanged, a binding made earlier (when BindingContext
        /// was set) still receives the command even though it is created after binding. As with
        /// DialogueItem, writing the public _CancelCommand field directly skips that notification.
        /// </summary>
        public Command _CancelCommand; public Command CancelCommand { get => _CancelCommand; set { _CancelCommand = value; OnPropertyChanged(nameof(CancelCommand)); } }

        /// <summary>
        /// Created with the field initializer so the collection already exists when the constructor
        /// starts calling Add; no separate allocation is needed before filling it.
        /// </summary>
        ObservableRangeCollection<MDialogue> _bDialogues = new ObservableRangeCollection<MDialogue>();
        /// <summary>
        /// The editor page this picker writes into, stored from the constructor argument.
        /// Handle_ItemSelected uses its CommonFunctions, mClickedCanvasItemIndex, CanvasItems and
        /// ReDrawAllCanvasItems. The field is not reassigned after construction, so each picker
        /// instance always targets the same editor.
        /// </summary>
        EditSticker editSticker;
        /// <summary>
        /// Takes the EditSticker that receives the chosen text. The body runs in a fixed order:
        /// XAML load, self-binding, storing the editor, filling the list, and creating the cancel
        /// command.
        /// </summary>
        public DialoguesLibrary(EditSticker _editSticker)
        {
            // Loads the compiled XAML and creates its named elements. This must run before
            // anything that relies on those elements or on bindings declared in the markup.
            InitializeComponent();
            // Makes the page its own binding source, so XAML bindings to bDialogues and
            // CancelCommand resolve against the properties declared above. Binding before the list
            // is filled means each later Add reaches the bound view through CollectionChanged.
            this.BindingContext = this;
            // Keeps the reference for later use; nothing here checks it for null, so a null editor
            // only fails once a row is selected.
            editSticker = _editSticker;

            // Fills the list with 255 entries, one Add per line and one MDialogue per entry, each
            // carrying its text in the dialogue field. The collection keeps insertion order, so
            // this sequence is the display order. Each Add raises its own CollectionChanged event
            // on the already-bound collection.
            bDialogues.Add(new MDialogue()  { dialogue = "இனிய தீபாவளி வாழ்த்துக்கள்", });
            bDialogues.Add(new MDialogue()  { dialogue = "ஹாய்", });
            bDialogues.Add(new MDialogue()  { dialogue = "காலை வணக்கம்", });
            bDialogues.Add(new MDialogue()  { dialogue = "ஹேய் கண்ணம்மா", });
            bDialogues.Add(new MDialogue()  { dialogue = "கம்முனு போறியா", });
            bDialogues.Add(new MDialogue()  { dialogue = "மச்சி", });
            bDialogues.Add(new MDialogue()  { dialogue = "ஏய் புள்ள", });
            bDialogues.Add(new MDialogue()  { dialogue = "மகிழ்ச்சி" });
            bDialogues.Add(new MDialogue()  { dialogue = "போடா" });
            bDialogues.Add(new MDialogue()  { dialogue = "போடி" });
            bDialogues.Add(new MDialogue()  { dialogue = "சரக்கு" });
            bDialogues.Add(new MDialogue()  { dialogue = "பண்ணி மூஞ்சி வாய" });
            bDialogues.Add(new MDialogue()  { dialogue = "வணக்கம்" });
            bDialogues.Add(new MDialogue()  { dialogue = "வாழ்த்துக்கள்" });
            bDialogues.Add(new MDialogue()  { dialogue = "கம்முனு தூங்கு" });
            bDialogues.Add(new MDialogue()  { dialogue = "என்ன கொடும சார்" });
            bDialogues.Add(new MDialogue()  { dialogue = "என்ன பண்ற" });
            bDialogues.Add(new MDialogue()  { dialogue = "எங்க இருக்கே" });
            bDialogues.Add(new MDialogue()  { dialogue = "Mr.தொதல் வாயன்" });
            bDialogues.Add(new MDialogue()  { dialogue = "சிறப்பு" });
            bDialogues.Add(new MDialogue()  { dialogue = "து" });
            bDialogues.Add(new MDialogue()  { dialogue = "பேலன்ஸ் இல்ல" });
            bDialogues.Add(new MDialogue()  { dialogue = "விர்ஜின் பசங்க" });
            bDialogues.Add(new MDialogue()  { dialogue = "நானும் மதுர காரன் தான்" });
            bDialogues.Add(new MDialogue()  { dialogue = "சொல்லு டா...." });
            bDialogues.Add(new MDialogue()  { dialogue = "சொல்லி தோழ" });
            bDialogues.Add(new MDialogue()  { dialogue = "நண்பேன்டா" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஐயோ !!!" });
            bDialogues.Add(new MDialogue()  { dialogue = "வட போச்சே" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஒரு குஆர்டெர் சொல்லேன்" });
            bDialogues.Add(new MDialogue()  { dialogue = "அட ராமா" });
            // This entry and the five after it repeat, in the same order, texts already added near
            // the top of the list. Every Add creates a separate MDialogue, so the same text
            // appears as distinct rows, and picking either row inserts identical text.
            bDialogues.Add(new MDialogue()  { dialogue = "ஹாய்" });
            bDialogues.Add(new MDialogue()  { dialogue = "காலை வணக்கம்" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஹேய் கண்ணம்மா" });
            bDialogues.Add(new MDialogue()  { dialogue = "கம்முனு போறியா" });
            bDialogues.Add(new MDialogue()  { dialogue = "மச்சி" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஏய் புள்ள" });
            // New texts resume here after the repeated run; they are added in the same
            // one-item-per-call pattern, so inserting a new entry anywhere in the sequence shifts
            // only the display position of the entries after it.
            bDialogues.Add(new MDialogue()  { dialogue = "மச்சான்!? !? !?" });
            bDialogues.Add(new MDialogue()  { dialogue = "கலைச்சுட்டார் ஆமா" });
            bDialogues.Add(new MDialogue()  { dialogue = "தோடா" });
            bDialogues.Add(new MDialogue()  { dialogue = "இது எப்படி இருக்கு" });
            bDialogues.Add(new MDialogue()  { dialogue = "என்ன வாழ்க்கை டா இது" });
            bDialogues.Add(new MDialogue()  { dialogue = "நோ மனி நோ மனி டா" });
            bDialogues.Add(new MDialogue()  { dialogue = "உலகமாக நடிப்பு டா சாமி" });
            bDialogues.Add(new MDialogue()  { dialogue = "என் வழி தனியி வழி" });
            bDialogues.Add(new MDialogue()  { dialogue = "செஞ்சிருவேன்" });
            bDialogues.Add(new MDialogue()  { dialogue = "விடு மச்சி" });
            bDialogues.Add(new MDialogue()  { dialogue = "செல்லம் ஐ லவ் யூ" });
            bDialogues.Add(new MDialogue()  { dialogue = "வாய மூடு கொரங்கு" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஒவ்வொரு பொண்ணுக்கும் ஒவ்வொரு பீலிங் மச்சி" });
            bDialogues.Add(new MDialogue()  { dialogue = "சாப்பிட்டீங்களா சித்தப்பு" });
            bDialogues.Add(new MDialogue()  { dialogue = "திரிஷா இல்லனா நயன்தாரா" });
            bDialogues.Add(new MDialogue()  { dialogue = "கதம் கதம்" });
            bDialogues.Add(new MDialogue()  { dialogue = "வாங்க பழகலாம்" });
            bDialogues.Add(new MDialogue()  { dialogue = "பாஅஹ்ஹ்ஹ !!!!!!" });
            bDialogues.Add(new MDialogue()  { dialogue = "நானும் ரவுடி தான்" });
            bDialogues.Add(new MDialogue()  { dialogue = "இது எங்க ஏரியா" });
            bDialogues.Add(new MDialogue()  { dialogue = "தெறிக்க விடலாமா" });
            bDialogues.Add(new MDialogue()  { dialogue = "மங்காத்தா டா !" });
            bDialogues.Add(new MDialogue()  { dialogue = "தள தளபதி" });
            bDialogues.Add(new MDialogue()  { dialogue = "டேய் ஒனிடா மண்டையா" });
            bDialogues.Add(new MDialogue()  { dialogue = "அவ்ளோ சீன் இல்ல" });
            bDialogues.Add(new MDialogue()  { dialogue = "பேசிகிட்டு இருக்கேன் மாமா" });
            bDialogues.Add(new MDialogue()  { dialogue = "இந்த விளம்பரம் உனக்கு தேவையா??" });
            bDialogues.Add(new MDialogue()  { dialogue = "அய்ய்ய்ய் காமெடி" });
            bDialogues.Add(new MDialogue()  { dialogue = "எவ்ளோவோ பண்ணிட்டோம் இத பண்ணமாட்டோமா" });
            bDialogues.Add(new MDialogue()  { dialogue = "நெருப்பு டா !!" });
            // Start of a run of seventeen texts that appears twice in the list; the second copy
            // begins further down and matches this run entry for entry.
            bDialogues.Add(new MDialogue()  { dialogue = "லவ்" });
            bDialogues.Add(new MDialogue()  { dialogue = "செல்லம்" });
            bDialogues.Add(new MDialogue()  { dialogue = "அழகி" });
            bDialogues.Add(new MDialogue()  { dialogue = "அழகா" });
            bDialogues.Add(new MDialogue()  { dialogue = "நீ நான்" });
            bDialogues.Add(new MDialogue()  { dialogue = "அழகான ராட்சசியே" });
            bDialogues.Add(new MDialogue()  { dialogue = "உம்மா" });
            bDialogues.Add(new MDialogue()  { dialogue = "அம்மு" });
            bDialogues.Add(new MDialogue()  { dialogue = "வீட்ல யாரும் இல்ல" });
            bDialogues.Add(new MDialogue()  { dialogue = "நீ மட்டும் போதும்" });
            bDialogues.Add(new MDialogue()  { dialogue = "நீதானே எந்தன் பொண் வசந்தம்" });
            bDialogues.Add(new MDialogue()  { dialogue = "டேய் புருஷா" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஏய் பொண்டாட்டி" });
            bDialogues.Add(new MDialogue()  { dialogue = "என்ன வெக்கமா??" });
            bDialogues.Add(new MDialogue()  { dialogue = "பேச மாடிய" });
            bDialogues.Add(new MDialogue()  { dialogue = "வெக்கம் வெக்கமா வருது" });
            bDialogues.Add(new MDialogue()  { dialogue = "உந்தன் கண்களில் ஏதோ" });
            bDialogues.Add(new MDialogue()  { dialogue = "தங்கமே" });
            bDialogues.Add(new MDialogue()  { dialogue = "உலகத்துல எவளோ பொண்ணுங்க இருந்தும்......" });
            bDialogues.Add(new MDialogue()  { dialogue = "லவ் யூ டா" });
            bDialogues.Add(new MDialogue()  { dialogue = "லவ் யூ டி" });
            bDialogues.Add(new MDialogue()  { dialogue = "லவ் பண்ணலாமா" });
            bDialogues.Add(new MDialogue()  { dialogue = "பாக்கணும் போல இருக்கு" });
            bDialogues.Add(new MDialogue()  { dialogue = "சாரி டா" });
            bDialogues.Add(new MDialogue()  { dialogue = "சாரி மா" });
            bDialogues.Add(new MDialogue()  { dialogue = "இங்க என்ன சொல்லுது" });
            bDialogues.Add(new MDialogue()  { dialogue = "கல்யாணம் பண்ணிக்கிறீயா" });
            bDialogues.Add(new MDialogue()  { dialogue = "டேட்டிங் போலாமா" });
            bDialogues.Add(new MDialogue()  { dialogue = "அழகா இருக்க டி" });
            bDialogues.Add(new MDialogue()  { dialogue = "செம்மயா இருக்க da" });
            // This and the next sixteen entries duplicate the seventeen-entry run added earlier,
            // in the same order. Each is still its own MDialogue object, so selecting either copy
            // behaves identically.
            bDialogues.Add(new MDialogue()  { dialogue = "லவ்" });
            bDialogues.Add(new MDialogue()  { dialogue = "செல்லம்" });
            bDialogues.Add(new MDialogue()  { dialogue = "அழகி" });
            bDialogues.Add(new MDialogue()  { dialogue = "அழகா" });
            bDialogues.Add(new MDialogue()  { dialogue = "நீ நான்" });
            bDialogues.Add(new MDialogue()  { dialogue = "அழகான ராட்சசியே" });
            bDialogues.Add(new MDialogue()  { dialogue = "உம்மா" });
            bDialogues.Add(new MDialogue()  { dialogue = "அம்மு" });
            bDialogues.Add(new MDialogue()  { dialogue = "வீட்ல யாரும் இல்ல" });
            bDialogues.Add(new MDialogue()  { dialogue = "நீ மட்டும் போதும்" });
            bDialogues.Add(new MDialogue()  { dialogue = "நீதானே எந்தன் பொண் வசந்தம்" });
            bDialogues.Add(new MDialogue()  { dialogue = "டேய் புருஷா" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஏய் பொண்டாட்டி" });
            bDialogues.Add(new MDialogue()  { dialogue = "என்ன வெக்கமா??" });
            bDialogues.Add(new MDialogue()  { dialogue = "பேச மாடிய" });
            bDialogues.Add(new MDialogue()  { dialogue = "வெக்கம் வெக்கமா வருது" });
            bDialogues.Add(new MDialogue()  { dialogue = "உந்தன் கண்களில் ஏதோ" });
            // Start of another run that is repeated further down; seventeen texts from here are
            // added again later in the same order.
            bDialogues.Add(new MDialogue()  { dialogue = "ஏய் படிப்ஸ்" });
            bDialogues.Add(new MDialogue()  { dialogue = "மச்சி எவ்ளோ அர்ரேர்ஸ்?" });
            bDialogues.Add(new MDialogue()  { dialogue = "அறீயர் பிரிஎண்ட்ஸ் !" });
            bDialogues.Add(new MDialogue()  { dialogue = "மிஸ் கிட்ட சொல்லிருவேன்" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஹோம் ஒர்க் முடிச்சுட்டேயா" });
            bDialogues.Add(new MDialogue()  { dialogue = "எக்ஸாம் !" });
            bDialogues.Add(new MDialogue()  { dialogue = "பங்க் பண்ணலாமா?" });
            bDialogues.Add(new MDialogue()  { dialogue = "பாஸ் ஆயிருவேயா??" });
            bDialogues.Add(new MDialogue()  { dialogue = "டேய் இடக்கார்ட் எங்க" });
            bDialogues.Add(new MDialogue()  { dialogue = "அஸ் ஐ அம் ஸுபரிங் பிரேம் பிவேர்" });
            bDialogues.Add(new MDialogue()  { dialogue = "குரூப் ஸ்டடி" });
            bDialogues.Add(new MDialogue()  { dialogue = "படிச்சு கிழிச்சே" });
            bDialogues.Add(new MDialogue()  { dialogue = "மச்சி பிட் ரெடியா?" });
            bDialogues.Add(new MDialogue()  { dialogue = "என்னது கிலீர் பண்ணிட்டயா" });
            bDialogues.Add(new MDialogue()  { dialogue = "லாஸ்ட் பெண்சேர்ஸ் ...." });
            bDialogues.Add(new MDialogue()  { dialogue = "முதல் பெண்சேர்ஸ்" });
            bDialogues.Add(new MDialogue()  { dialogue = "நானும் என்ஜினீயர் தான் டா !" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஹாஸ்டல் பார்ட்டி !" });
            bDialogues.Add(new MDialogue()  { dialogue = "ரூம் கு வா மச்சி" });
            bDialogues.Add(new MDialogue()  { dialogue = "நம்ம கிளாஸ் ரிச் girls" });
            bDialogues.Add(new MDialogue()  { dialogue = "அட்டெண்டன்ஸ் இல்ல" });
            bDialogues.Add(new MDialogue()  { dialogue = "என் ஆளு வரலே" });
            bDialogues.Add(new MDialogue()  { dialogue = "அவ பாக்கற மச்சி" });
            bDialogues.Add(new MDialogue()  { dialogue = "டீச்சர்ஸ் பெட்" });
            bDialogues.Add(new MDialogue()  { dialogue = "கிளாஸ் மன்மதன்" });
            bDialogues.Add(new MDialogue()  { dialogue = "விவா கடுப்பு" });
            bDialogues.Add(new MDialogue()  { dialogue = "மலர் டீச்சர் மாதிரி" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஆர்ட்ஸ் காலேஜ் பசங்க டா !" });
            bDialogues.Add(new MDialogue()  { dialogue = "இன்ஜினியரிங் படிச்சா வேலை கிடைக்கும் னு சொல்லிருப்பாங்களே" });
            bDialogues.Add(new MDialogue()  { dialogue = "ராக்கி கட்டி விடுறேன் அண்ணா" });
            // Repeats the seventeen texts that begin at the previous block's start. The text on
            // the entry after this run also matches the one that closed the earlier block.
            bDialogues.Add(new MDialogue()  { dialogue = "ஏய் படிப்ஸ்" });
            bDialogues.Add(new MDialogue()  { dialogue = "மச்சி எவ்ளோ அர்ரேர்ஸ்?" });
            bDialogues.Add(new MDialogue()  { dialogue = "அறீயர் பிரிஎண்ட்ஸ் !" });
            bDialogues.Add(new MDialogue()  { dialogue = "மிஸ் கிட்ட சொல்லிருவேன்" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஹோம் ஒர்க் முடிச்சுட்டேயா" });
            bDialogues.Add(new MDialogue()  { dialogue = "எக்ஸாம் !" });
            bDialogues.Add(new MDialogue()  { dialogue = "பங்க் பண்ணலாமா?" });
            bDialogues.Add(new MDialogue()  { dialogue = "பாஸ் ஆயிருவேயா??" });
            bDialogues.Add(new MDialogue()  { dialogue = "டேய் இடக்கார்ட் எங்க" });
            bDialogues.Add(new MDialogue()  { dialogue = "அஸ் ஐ அம் ஸுபரிங் பிரேம் பிவேர்" });
            bDialogues.Add(new MDialogue()  { dialogue = "குரூப் ஸ்டடி" });
            bDialogues.Add(new MDialogue()  { dialogue = "படிச்சு கிழிச்சே" });
            bDialogues.Add(new MDialogue()  { dialogue = "மச்சி பிட் ரெடியா?" });
            bDialogues.Add(new MDialogue()  { dialogue = "என்னது கிலீர் பண்ணிட்டயா" });
            bDialogues.Add(new MDialogue()  { dialogue = "லாஸ்ட் பெண்சேர்ஸ் ...." });
            bDialogues.Add(new MDialogue()  { dialogue = "முதல் பெண்சேர்ஸ்" });
            bDialogues.Add(new MDialogue()  { dialogue = "நானும் என்ஜினீயர் தான் டா !" });
            bDialogues.Add(new MDialogue()  { dialogue = "ராக்கி கட்டி விடுறேன் அண்ணா" });
            // Start of a run of twenty-four texts that the list adds a second time further down,
            // with the same wording and order.
            bDialogues.Add(new MDialogue()  { dialogue = "இனிய புத்தாண்டு நல்வாழ்த்துக்கள்" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஹாப்பி நியூ இயர் நண்பா" });
            bDialogues.Add(new MDialogue()  { dialogue = "கிறிஸ்துமஸ் வாழ்த்துக்கள்" });
            bDialogues.Add(new MDialogue()  { dialogue = "இனிய பொங்கல் நல்வாழ்த்துக்கள்" });
            bDialogues.Add(new MDialogue()  { dialogue = "தாய் திருநாள் வாழ்த்துக்கள்" });
            bDialogues.Add(new MDialogue()  { dialogue = "மாட்டு பொங்கல் நல்வாழ்த்துக்கள்" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஜல்லிக்கட்டு" });
            bDialogues.Add(new MDialogue()  { dialogue = "இனிய கானும் பொங்கல்" });
            bDialogues.Add(new MDialogue()  { dialogue = "குடியரசு தின வாழ்த்துக்கள்" });
            bDialogues.Add(new MDialogue()  { dialogue = "டேய் அண்ணா" });
            bDialogues.Add(new MDialogue()  { dialogue = "சொல்லு தங்கச்சி" });
            bDialogues.Add(new MDialogue()  { dialogue = "சொல்லு டா தம்பி" });
            bDialogues.Add(new MDialogue()  { dialogue = "அக்கா" });
            bDialogues.Add(new MDialogue()  { dialogue = "அண்ணா" });
            bDialogues.Add(new MDialogue()  { dialogue = "தம்பி" });
            bDialogues.Add(new MDialogue()  { dialogue = "தங்கச்சி" });
            bDialogues.Add(new MDialogue()  { dialogue = "பாச மலர்" });
            bDialogues.Add(new MDialogue()  { dialogue = "முத்துக்கு முத்தாக சொத்துக்கு சொத்தாக" });
            bDialogues.Add(new MDialogue()  { dialogue = "மலர்ந்தும் மலராத பாதி மலர் போல" });
            bDialogues.Add(new MDialogue()  { dialogue = "உடன் பிறப்பேய்" });
            bDialogues.Add(new MDialogue()  { dialogue = "மூத்த பிள்ளை" });
            bDialogues.Add(new MDialogue()  { dialogue = "கடை குட்டி.." });
            bDialogues.Add(new MDialogue()  { dialogue = "ஹாப்பி ரக்ச பந்தன் அண்ணா" });
            bDialogues.Add(new MDialogue()  { dialogue = "கோசின்ஸ் ஆர் போறேவேர்" });
            bDialogues.Add(new MDialogue()  { dialogue = "என் சாக்லேட் எங்க" });
            bDialogues.Add(new MDialogue()  { dialogue = "அண்ணன் தங்கச்சி பாசம்" });
            bDialogues.Add(new MDialogue()  { dialogue = "உன் தொல்லை தாங்க முடியல" });
            bDialogues.Add(new MDialogue()  { dialogue = "அண்ணன் என்ன தம்பி என்ன சொந்தம் என்ன பந்தம் என்ன" });
            bDialogues.Add(new MDialogue()  { dialogue = "சண்டை இல்லாம சிப்லிங்ஸ் அஹ்ஹ் !" });
            bDialogues.Add(new MDialogue()  { dialogue = "ராக்கி கட்டி விடுறேன் அண்ணா" });
            // This and the following twenty-three entries match the twenty-four-entry run above,
            // one for one. The entry just before this line also repeats one already added earlier.
            bDialogues.Add(new MDialogue()  { dialogue = "இனிய புத்தாண்டு நல்வாழ்த்துக்கள்" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஹாப்பி நியூ இயர் நண்பா" });
            bDialogues.Add(new MDialogue()  { dialogue = "கிறிஸ்துமஸ் வாழ்த்துக்கள்" });
            bDialogues.Add(new MDialogue()  { dialogue = "இனிய பொங்கல் நல்வாழ்த்துக்கள்" });
            bDialogues.Add(new MDialogue()  { dialogue = "தாய் திருநாள் வாழ்த்துக்கள்" });
            bDialogues.Add(new MDialogue()  { dialogue = "மாட்டு பொங்கல் நல்வாழ்த்துக்கள்" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஜல்லிக்கட்டு" });
            bDialogues.Add(new MDialogue()  { dialogue = "இனிய கானும் பொங்கல்" });
            bDialogues.Add(new MDialogue()  { dialogue = "குடியரசு தின வாழ்த்துக்கள்" });
            bDialogues.Add(new MDialogue()  { dialogue = "டேய் அண்ணா" });
            bDialogues.Add(new MDialogue()  { dialogue = "சொல்லு தங்கச்சி" });
            bDialogues.Add(new MDialogue()  { dialogue = "சொல்லு டா தம்பி" });
            bDialogues.Add(new MDialogue()  { dialogue = "அக்கா" });
            bDialogues.Add(new MDialogue()  { dialogue = "அண்ணா" });
            bDialogues.Add(new MDialogue()  { dialogue = "தம்பி" });
            bDialogues.Add(new MDialogue()  { dialogue = "தங்கச்சி" });
            bDialogues.Add(new MDialogue()  { dialogue = "பாச மலர்" });
            bDialogues.Add(new MDialogue()  { dialogue = "முத்துக்கு முத்தாக சொத்துக்கு சொத்தாக" });
            bDialogues.Add(new MDialogue()  { dialogue = "மலர்ந்தும் மலராத பாதி மலர் போல" });
            bDialogues.Add(new MDialogue()  { dialogue = "உடன் பிறப்பேய்" });
            bDialogues.Add(new MDialogue()  { dialogue = "மூத்த பிள்ளை" });
            bDialogues.Add(new MDialogue()  { dialogue = "கடை குட்டி.." });
            bDialogues.Add(new MDialogue()  { dialogue = "ஹாப்பி ரக்ச பந்தன் அண்ணா" });
            bDialogues.Add(new MDialogue()  { dialogue = "கோசின்ஸ் ஆர் போறேவேர்" });
            // Start of a nine-entry run that is added again at the very end of the list.
            bDialogues.Add(new MDialogue()  { dialogue = "அண்ணா நா அப்டிதா !" });
            bDialogues.Add(new MDialogue()  { dialogue = "டேய் என்ன வர போற அண்ணி பாவம்" });
            bDialogues.Add(new MDialogue()  { dialogue = "என்னது?? தங்கச்சி சமையல் ஆஹ்??" });
            bDialogues.Add(new MDialogue()  { dialogue = "அண்ணன் army" });
            bDialogues.Add(new MDialogue()  { dialogue = "போ நீ போ" });
            bDialogues.Add(new MDialogue()  { dialogue = "என் அஞ்சலி டா" });
            bDialogues.Add(new MDialogue()  { dialogue = "வேணாம் மச்சான் வேணாம் இந்த பொண்ணுங்க காதலு" });
            bDialogues.Add(new MDialogue()  { dialogue = "தேவதாஸ் ஆகிட்டாலே மச்சி" });
            bDialogues.Add(new MDialogue()  { dialogue = "பிளாக் பண்ணிட்டா" });
            bDialogues.Add(new MDialogue()  { dialogue = "பிளாக் பண்ணிட்டேன்" });
            bDialogues.Add(new MDialogue()  { dialogue = "எங்க இருந்தாலும் வாழ்க !" });
            bDialogues.Add(new MDialogue()  { dialogue = "காதலும் கடந்து போகும்" });
            bDialogues.Add(new MDialogue()  { dialogue = "அவள் பறந்து போனாலே" });
            bDialogues.Add(new MDialogue()  { dialogue = "காதல் வந்தால் சொல்லி அனுப்பு" });
            bDialogues.Add(new MDialogue()  { dialogue = "மறக்க முடியலே" });
            bDialogues.Add(new MDialogue()  { dialogue = "எவண்டி உன்ன பெத்தான்?" });
            bDialogues.Add(new MDialogue()  { dialogue = "எவண்டா உன்ன பெத்தான்??" });
            bDialogues.Add(new MDialogue()  { dialogue = "தனிமை" });
            bDialogues.Add(new MDialogue()  { dialogue = "உன்ன சொல்லி குத்தமில்லை" });
            bDialogues.Add(new MDialogue()  { dialogue = "மன்னிப்பாயா" });
            bDialogues.Add(new MDialogue()  { dialogue = "வாழ்வேய் மாயம்" });
            bDialogues.Add(new MDialogue()  { dialogue = "ஊற தெரிஞ்சுகிட்டேன் உலகம் புரிஞ்சுக்கிட்டேன்" });
            bDialogues.Add(new MDialogue()  { dialogue = "இவளோ நாள் பேசினது பழகினது??" });
            bDialogues.Add(new MDialogue()  { dialogue = "மலரெய்" });
            bDialogues.Add(new MDialogue()  { dialogue = "மறந்துட்டே இல்ல?" });
            bDialogues.Add(new MDialogue()  { dialogue = "முன்னாள் காதலி" });
            bDialogues.Add(new MDialogue()  { dialogue = "முன்னாள் காதலன்" });
            bDialogues.Add(new MDialogue()  { dialogue = "நீ இல்லாம இருக்க முடில" });
            bDialogues.Add(new MDialogue()  { dialogue = "போகாதே" });
            bDialogues.Add(new MDialogue()  { dialogue = "நீதான் வேணும்..." });
            // The closing nine entries repeat the nine-entry run added above, in the same order.
            // The list ends with the last of them, so the final row shown is a copy of an earlier
            // one.
            bDialogues.Add(new MDialogue()  { dialogue = "அண்ணா நா அப்டிதா !" });
            bDialogues.Add(new MDialogue()  { dialogue = "டேய் என்ன வர போற அண்ணி பாவம்" });
            bDialogues.Add(new MDialogue()  { dialogue = "என்னது?? தங்கச்சி சமையல் ஆஹ்??" });
            bDialogues.Add(new MDialogue()  { dialogue = "அண்ணன் army" });
            bDialogues.Add(new MDialogue()  { dialogue = "போ நீ போ" });
            bDialogues.Add(new MDialogue()  { dialogue = "என் அஞ்சலி டா" });
            bDialogues.Add(new MDialogue()  { dialogue = "வேணாம் மச்சான் வேணாம் இந்த பொண்ணுங்க காதலு" });
            bDialogues.Add(new MDialogue()  { dialogue = "தேவதாஸ் ஆகிட்டாலே மச்சி" });
            bDialogues.Add(new MDialogue()  { dialogue = "பிளாக் பண்ணிட்டா" });

            // Created after the list is filled; the property setter raises PropertyChanged, so a
            // Button bound to CancelCommand gets a working command even though binding happened
            // earlier in the constructor.
            CancelCommand = new Command(CancelandGoBack);
        }

        /// <summary>
        /// Handler behind CancelCommand: it leaves the editor exactly as it was, since nothing is
        /// added, selected or redrawn before closing.
        /// </summary>
        private void CancelandGoBack()
        {
            // Pops the top page of the modal stack, returning to whatever pushed this picker
            // modally. The returned task is not awaited, so the method returns before the pop
            // animation finishes.
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Handler for a list selection change, receiving the newly selected item in
        /// e.SelectedItem. The steps run in a required order: add the text, point the clicked index
        /// at the last item, redraw, then close. Redrawing before the pop means the editor already
        /// shows the new state when it becomes visible again.
        /// </summary>
        private void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The as cast yields null when SelectedItem is null or is not an MDialogue. The next
            // line reads _dialogue.dialogue without a check, so this handler expects every
            // selection to be an MDialogue.
            var _dialogue = e.SelectedItem as MDialogue;
            // The raw text is passed through FontConverter.UnicodeToTab first, and the converted
            // string goes to addBitMapText together with the literal arguments 0, 0 and true. The
            // editor's CommonFunctions object performs the actual insertion.
            editSticker.CommonFunctions.addBitMapText(FontConverter.UnicodeToTab(_dialogue.dialogue), 0, 0, true);
            // Sets the editor's clicked index to the last position in CanvasItems. Count is read
            // after addBitMapText, so it includes anything that call appended. For example, if
            // CanvasItems holds 4 items at this point, the index becomes 3; with 1 item it becomes
            // 0. If CanvasItems were empty, the result would be -1.
            editSticker.mClickedCanvasItemIndex = editSticker.CanvasItems.Count - 1;
            // Asks the editor to redraw all canvas items after the index change, so the redraw
            // sees the updated clicked index rather than the previous one.
            editSticker.ReDrawAllCanvasItems();
            // Closes the picker the same way CancelandGoBack does. Unlike cancelling, this happens
            // only after the editor has been changed and redrawn; the pop task is likewise not
            // awaited.
            Navigation.PopModalAsync();
        }

    }
}
