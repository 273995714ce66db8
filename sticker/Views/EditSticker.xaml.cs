/*
 * Runs a sticker and photo editor on a SkiaSharp canvas. It paints a list of canvas items: item 0
 * is the base photo, frame or white board, and later items are text and images. Each paint reads a
 * mode string and then resets it. Commands on the view model are wired to helper objects, and each
 * helper receives this page and works on its public fields, such as CanvasItems,
 * mClickedCanvasItemIndex, completedPaths and the crop state. Touches go either to a four-point
 * box, while currentStickerItem is set, or to TouchCanvas, which draws paths, moves crop corners,
 * or selects, drags, scales and rotates items by post-concatenating to each item's matrix.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Syncfusion.SfRangeSlider.XForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sticker.Services;
using static SkiaSharp.Extended.Svg.SKSvg;
using Syncfusion.SfListView.XForms;
using sticker.Views.Controls;
using FFImageLoading.Svg.Forms;
using sticker.Extensions;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using sticker.CommandHelpers;
using sticker.Helpers;
using sticker.Models;
using sticker.ViewModels;

namespace sticker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditSticker : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// The other constructor chains here through this(), so these canvas, grid and slider
        /// handlers are attached before the view model or any helper exists.
        /// </summary>
        public EditSticker()
        {
            // InitializeComponent assigns the named XAML elements, so canvasView, canvasGrid and
            // rangeslider can only be used after it.
            InitializeComponent();

            // Without EnableTouchEvents the SKCanvasView raises no Touch events, and
            // CanvasView_Touch would never run.
            canvasView.EnableTouchEvents = true;

            canvasView.Touch += CanvasView_Touch;

            canvasGrid.SizeChanged += CanvasGrid_SizeChanged;
            rangeslider.ValueChanged += Rangeslider_ValueChanged;
            // Four corners of the box, filled by InitializeStickerPoints in the order top-left,
            // top-right, bottom-right, bottom-left.
            points = new SKPoint[4];

            // Field initializers run before this body, so borderThickness is already 2 here and
            // TextColor is already black.
            borderPaint = new SKPaint()
            {
                Style = SKPaintStyle.Stroke,
                Color = SKColors.Black,
                StrokeWidth = borderThickness
            };

            textPaint = new SKPaint() {
                Style = SKPaintStyle.Fill,
                Color = TextColor.ToSKColor(),
            };
        }

        /// <summary>
        /// The editor on a photo or frame from imageStream, or on a blank board without one. With
        /// a sticker or a pack, saving writes that sticker, or the pack's tray when the title is
        /// "WhatsApp Sticker Tray", instead of sharing the picture.
        /// </summary>
        public EditSticker(Stream imageStream = null, string title = null, Sticker sticker = null, StickerPack stickerPack = null, bool isFrame = false) : this()
        {
            // The view model is set as the binding context, so the XAML bindings pick up the
            // commands assigned below.
            v = new ViewModelEditSticker();
            BindingContext = v;
            // The helpers must exist before the commands below, because each method group such as
            // CommonFunctions.Reset is bound to its instance when the Command is built, and
            // binding it to a null instance would throw.
            CommonFunctions = new EditStickerCommonFunctions(this);
            TextFunctions = new EditStickerTextFunctions(this);
            CropFunctions = new EditStickerCropFunctions(this);
            HandDrawFunctions = new EditStickerHandDrawFunctions(this);
            AddItemFunctions = new EditStickerAddItemFunctions(this);
            PaintFunctions = new EditStickerPaintFunctions(this);

            Title = title;
            this.sticker = sticker;
            this.stickerPack = stickerPack;
            // The stream is copied from its current position into bytes. Decoding waits for the
            // first paint, when AddBaseItem knows the canvas size.
            if (imageStream != null)
            {
                var image = new MemoryStream();
                imageStream.CopyTo(image);
                baseImage = image.ToArray();
            }

            v.BtnMainReset = new Command(CommonFunctions.Reset);
            v.BtnMainCrop = new Command(CropFunctions.MainCropping);
            v.BtnMainDraw = new Command(HandDrawFunctions.MainHandDraw);
            v.BtnMainText = new Command(v.DisplayTextIcons);
            v.BtnMainAdd = new Command(ShowAddItemsPopUp);
            v.BtnCropFree = new Command(CropFunctions.FreeCropping);
            v.BtnCropSquare = new Command(CropFunctions.RectCropping);
            v.BtnCropCancel = new Command(CropFunctions.CroppingCancel);
            v.BtnCropDone = new Command(CropFunctions.CroppingDone);
            v.BtnHandDrawSize = new Command(HandDrawFunctions.Size);
            v.BtnHandDrawColor = new Command(HandDrawFunctions.Color);
            v.BtnHandDrawClear = new Command(HandDrawFunctions.Clear);
            v.BtnHandDrawDone = new Command(HandDrawFunctions.Done);
            v.BtnTextAdd = new Command(TextFunctions.Add);
            v.BtnTextFont = new Command(TextFunctions.Font);
            v.BtnTextColor = new Command(TextFunctions.Color);
            v.BtnTextDone = new Command(TextFunctions.Done);
            v.FontSelectCommand = new Command<Fonts>(TextFunctions.FontTapped);
            v.TextColorSelectCommand = new Command<TextColors>(TextFunctions.ColorTapped);
            // Applies the font flagged selectedFont at start. First throws if no font carries the
            // flag.
            TextFunctions.FontTapped(v.CustomFonts.First(f => f.selectedFont));
            v.BtnPhotos = new AsyncCommand(AddItemFunctions.Photo);
            v.BtnCamera = new AsyncCommand(AddItemFunctions.Camera);
            v.BtnEmojis = new Command(AddItemFunctions.Emojis);
            v.BtnFrames = new Command(AddItemFunctions.Frames);
            v.BtnQuotes = new Command(AddItemFunctions.Dialogues);
            v.BtnSearch = new Command(AddItemFunctions.SearchImages);
            v.BtnCancel = new Command(CloseAddItemsPopUp);
            v.InputTextPopUpOKCommand = new Command(AddOrUpdateText);
            v.InputTextPopUpCancelCommand = new Command(() =>
            {
                // The text is cleared before Unfocus, so Entry_Unfocused then finds a length of 0
                // and adds nothing.
                v.bEnteredText = string.Empty;
                EntryText.Unfocus();
            });
            v.BtnSaveAndShare = new Command(() =>
            {
                // The picture is saved without a selection frame.
                mClickedCanvasItemIndex = 0;
                // The lambda captures the constructor parameters, not the fields. Editing a
                // sticker or pack paints in "savesticker" mode, and everything else in "savephoto"
                // mode.
                Repaint(sticker != null || stickerPack != null ? "savesticker" : "savephoto");
            });
            // Leaving is not immediate: the confirmation page is pushed modally and given this
            // page.
            v.BtnBack = new AsyncCommand(() => Navigation.PushModalAsync(new EditStickerConfirmation(this)));
            // Every change of bSliderValue becomes the hand-draw stroke width. For example, 12.5
            // gives a 12.5-unit stroke.
            v.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(v.bSliderValue))
                    Paints.HandDrawPaint.StrokeWidth = (float)v.bSliderValue;
            };
        }

        public ViewModelEditSticker v;
        public EditStickerCommonFunctions CommonFunctions;
        EditStickerTextFunctions TextFunctions;
        EditStickerCropFunctions CropFunctions;
        EditStickerHandDrawFunctions HandDrawFunctions;
        EditStickerAddItemFunctions AddItemFunctions;
        EditStickerPaintFunctions PaintFunctions;
        byte[] baseImage;
        /// <summary>
        /// Holds the mode for the next paint only; OnCanvasViewPaintSurface reads it and resets it
        /// to "redrawallobjects".
        /// </summary>
        string paintMode = "redrawallobjects";
        /// <summary>
        /// Decides what a finger move does to the selected item.
        /// </summary>
        enum TouchMode { None, Drag, Scale, Rotate };
        TouchMode touchMode;
        /// <summary>
        /// Index 0 is the base item and is never hit-tested. The hit test searches from the end, so
        /// later items count as lying above earlier ones.
        /// </summary>
        public List<CanvasItem> CanvasItems = new List<CanvasItem>();
        /// <summary>
        /// 0 means nothing is selected, since index 0 is the base item.
        /// </summary>
        public int mClickedCanvasItemIndex;
        /// <summary>
        /// The canvas size in pixels at the last paint. It is empty until the first paint.
        /// </summary>
        public SKSize desiredSize;
        public List<SKPath> completedPaths = new List<SKPath>();
        /// <summary>
        /// Keyed by touch id, so each finger draws its own path at the same time.
        /// </summary>
        public Dictionary<long, SKPath> inProgressPaths = new Dictionary<long, SKPath>();
        public List<(SKPath path, SKPaint paint)> completedPathsCurrentStack = new List<(SKPath path, SKPaint paint)>();
        public SKPath clipPath;
        public CroppingRectangle croppingRect;
        public SKMatrix inverseBitmapMatrix;
        public StickerPack stickerPack;
        public Sticker sticker;

        SKPoint[] points;
        SKPaint borderPaint;
        Color TextColor = Color.Black;
        List<StrokerItem> strokerItemsCollection = new List<StrokerItem>();
        /// <summary>
        /// While currentStickerItem is non-null, CanvasView_Touch moves the four-point box instead
        /// of calling TouchCanvas.
        /// </summary>
        int SelectedItemIndex;
        StrokerItem currentStickerItem;
        /// <summary>
        /// An empty bitmap until AddBaseItem decodes a raster photo; CalculateRatios reads its
        /// size.
        /// </summary>
        SKBitmap bitmap_org = new SKBitmap();
        /// <summary>
        /// -1 means no corner is being dragged. The rectangle crop stores a crop-rectangle corner
        /// here, and the box stores an index into points.
        /// </summary>
        int dragCorner = -1;
        /// <summary>
        /// Ids of fingers that pressed away from every box corner.
        /// </summary>
        List<long> touches = new List<long>();
        /// <summary>
        /// The previous finger position; moves are computed as the difference from it.
        /// </summary>
        SKPoint prevTouchPoint;

        /// <summary>
        /// The next paint of the canvas draws in mode.
        /// </summary>
        void Repaint(string mode)
        {
            paintMode = mode;
            // InvalidateSurface only requests a paint, so if Repaint runs twice before that paint,
            // only the last mode is drawn.
            canvasView.InvalidateSurface();
        }

        public void ReDrawAllCanvasItems() => Repaint("redrawallobjects");
        public void InvalidateRecCrop() => Repaint("rectclip");
        public void InvalidateCropDone() => Repaint("clip");
        public void CloseAddItemsPopUp() => AddItemsContentView.IsVisible = false;
        void ShowAddItemsPopUp() => AddItemsContentView.IsVisible = true;
        /// <summary>
        /// Focusing the entry brings up text input; EntryText_Focused then copies the entry's
        /// current text.
        /// </summary>
        public void ShowAddTextPopUp() => EntryText.Focus();

        /// <summary>
        /// Moves the prototype's box.
        /// </summary>
        void TouchAction(SKMatrix matrix)
        {
            // Each corner is mapped through the matrix. For example, a translation by (5, -3)
            // moves (10, 10) to (15, 7).
            for (int i = 0; i < points.Length; i++)
                points[i] = matrix.MapPoint(points[i]);
        }

        /// <summary>
        /// The canvas's size in pixels is the size of the work: the base item is made when it is
        /// first known.
        /// </summary>
        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            // desiredSize starts as (0, 0), so the first paint of a non-empty surface always takes
            // this branch.
            if (desiredSize != e.Info.Size)
            {
                desiredSize = e.Info.Size;
                // The global width and the bound height are set before AddBaseItem, which reads
                // them to size the photo.
                v.bCanvasHeight = App.gCanvasHeight = desiredSize.Height;
                App.gCanvasWidth = desiredSize.Width;
                // The base item is added only while the list is empty, so a later size change
                // keeps the existing items as they were fitted.
                if (CanvasItems.Count == 0)
                    AddBaseItem();
            }
            // The mode is reset before drawing, so any paint not requested through Repaint redraws
            // all objects.
            var mode = paintMode;
            paintMode = "redrawallobjects";
            PaintFunctions.OnCanvasViewPaintSurface(sender, e, mode);
        }

        /// <summary>
        /// Item 0: the photo or frame, fitted to the canvas (an SVG frame drawn as SVG), or a white
        /// board.
        /// </summary>
        void AddBaseItem()
        {
            if (baseImage == null)
            {
                // The board is an identity-matrix item as large as the canvas. For example, a 1080
                // by 1920 canvas gives the rect (0, 0, 1080, 1920).
                CanvasItems.Add(new CanvasItem { type = "default", matrix = SKMatrix.CreateIdentity(), rect = new SKRect(0, 0, desiredSize.Width, desiredSize.Height) });
                return;
            }
            // SKCodec.Create returns null for bytes it cannot decode as a raster image, and those
            // bytes are then treated as SVG.
            using (var codec = SKCodec.Create(new MemoryStream(baseImage)))
            {
                if (codec == null)
                {
                    CanvasItems.Add(ImageFunctions.resizeSVGCanvasItem(baseImage, (int)desiredSize.Width, (int)desiredSize.Height));
                    return;
                }
            }
            // The photo is resized to the canvas width and height in pixels before it becomes item
            // 0.
            bitmap_org = ImageFunctions.getReSizedBitmap((int)App.gCanvasWidth, (int)v.bCanvasHeight, baseImage);
            CanvasItems.Add(ImageFunctions.getBitmapCanvasItem(bitmap_org, v.bCanvasHeight));
        }

        /// <summary>
        /// Adds a text item, or changes the selected one, to the text entered.
        /// </summary>
        void AddOrUpdateText()
        {
            // Updating needs a selected text item. Index 0 never qualifies, because it is the base
            // item.
            if (mClickedCanvasItemIndex > 0 && CanvasItems[mClickedCanvasItemIndex].type == "text")
            {
                var item = CanvasItems[mClickedCanvasItemIndex];
                item.text = v.bEnteredText;
                // MeasureText fills textBounds. The rect keeps the measured width and sets the
                // height to twice the text size, so TextSize 40 gives a height of 80.
                item.paint.MeasureText(item.text, ref textBounds);
                item.rect = new SKRect(0, 0, textBounds.Width, item.paint.TextSize * 2);
            }
            else
            {
                // The new text is placed at (0, 0), and because it is last in the list it becomes
                // the selection.
                CommonFunctions.addBitMapText(v.bEnteredText, 0, 0, true);
                mClickedCanvasItemIndex = CanvasItems.Count - 1;
            }
            // Clearing the text here means a later loss of focus does not add the same text a
            // second time.
            v.bEnteredText = string.Empty;
            ReDrawAllCanvasItems();
        }

        void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            // Losing focus with text in the entry commits it, even without OK.
            if (v.bEnteredText.Length > 0)
                AddOrUpdateText();
        }

        void EntryText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A null value is stored as empty, so the Length check in Entry_Unfocused does not
            // fail.
            v.bEnteredText = e.NewTextValue ?? string.Empty;
        }

        void EntryText_Focused(object sender, FocusEventArgs e)
        {
            v.bEnteredText = EntryText.Text ?? string.Empty;
        }

        void fontsview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a Fonts selection is applied; an empty selection is ignored.
            if (e.CurrentSelection.FirstOrDefault() is Fonts font)
                TextFunctions.FontTapped(font);
        }

        void OnEraserButtonClicked(object sender, EventArgs e)
        {
            CommonFunctions.Delete();
        }

        void OnAddButtonClicked(object sender, EventArgs e)
        {
            ShowAddItemsPopUp();
        }

        protected override bool OnBackButtonPressed()
        {
            v.BtnBack.Execute(null);
            // Returning true keeps the system from popping the page; the back command asks for
            // confirmation instead.
            return true;
        }

        /// <summary>
        /// A finger on the canvas: it draws in hand-draw mode and free-hand crop, moves a corner of
        /// the rectangle crop, or else works the items: the selected item's icons delete, scale
        /// or rotate it, a press on an item selects and drags the topmost one, on nothing it
        /// clears the selection.
        /// </summary>
        void TouchCanvas(SKTouchEventArgs e)
        {
            var point = e.Location;
            e.Handled = true;
            // The casts truncate toward zero, so any value between -1 and 1 counts as 0 here. Hand
            // drawing and free-hand cropping share the path handling below.
            if ((int)v.bHandDrawingX == 0 || ((int)v.bCroppingX == 0 && v.bFreeCropping))
            {
                if (e.ActionType == SKTouchAction.Pressed)
                {
                    // A press with an id that is already in progress replaces that unfinished
                    // path.
                    inProgressPaths[e.Id] = new SKPath();
                    inProgressPaths[e.Id].MoveTo(point);
                }
                else if (inProgressPaths.TryGetValue(e.Id, out var path))
                {
                    path.LineTo(point);
                    // Any action other than Moved ends the path with a last point, but only
                    // Released keeps it. A cancelled or exited path is dropped.
                    if (e.ActionType != SKTouchAction.Moved)
                    {
                        inProgressPaths.Remove(e.Id);
                        if (e.ActionType == SKTouchAction.Released)
                            completedPaths.Add(path);
                    }
                }
                Repaint("handdraw");
                return;
            }
            if ((int)v.bCroppingX == 0 && v.bRectCropping)
            {
                // The finger is mapped into the crop rectangle's own coordinates and tested with a
                // 50-unit reach. A non-negative result counts as a grabbed corner.
                if (e.ActionType == SKTouchAction.Pressed)
                    dragCorner = croppingRect.HitTest(inverseBitmapMatrix.MapPoint(point), 50);
                else if (e.ActionType == SKTouchAction.Moved && dragCorner >= 0)
                    croppingRect.MoveCorner(dragCorner, inverseBitmapMatrix.MapPoint(point));
                else
                    dragCorner = -1;
                InvalidateRecCrop();
                return;
            }
            switch (e.ActionType)
            {
                case SKTouchAction.Pressed:
                    touchMode = TouchMode.None;
                    if (mClickedCanvasItemIndex > 0)
                    {
                        var selected = CanvasItems[mClickedCanvasItemIndex];
                        var rect = selected.rect;
                        // The selected item's icons sit on its transformed corners: top-left
                        // deletes, bottom-left scales and bottom-right rotates. A delete returns
                        // without the repaint below.
                        if (IsNear(selected.matrix.MapPoint(rect.Left, rect.Top), point))
                        {
                            CommonFunctions.Delete();
                            return;
                        }
                        touchMode = IsNear(selected.matrix.MapPoint(rect.Left, rect.Bottom), point) ? TouchMode.Scale
                            : IsNear(selected.matrix.MapPoint(rect.Right, rect.Bottom), point) ? TouchMode.Rotate : TouchMode.None;
                    }
                    if (touchMode == TouchMode.None)
                    {
                        mClickedCanvasItemIndex = 0;
                        // Searches from the last item down to item 1 and stops at the first hit,
                        // so the base item is never selected.
                        for (int i = CanvasItems.Count - 1; i > 0 && mClickedCanvasItemIndex == 0; i--)
                        {
                            // The inverse maps the finger into the item's own rect space, so a
                            // rotated item is hit inside its rotated outline. An item whose matrix
                            // cannot be inverted is skipped.
                            if (CanvasItems[i].matrix.TryInvert(out var inverse) && CanvasItems[i].rect.Contains(inverse.MapPoint(point)))
                                mClickedCanvasItemIndex = i;
                        }
                        v.bSelection = mClickedCanvasItemIndex > 0;
                        touchMode = v.bSelection ? TouchMode.Drag : TouchMode.None;
                    }
                    // The press point is stored even with no selection, so the first move always
                    // measures from the press.
                    prevTouchPoint = point;
                    break;
                case SKTouchAction.Moved:
                    if (touchMode == TouchMode.None)
                        return;
                    var item = CanvasItems[mClickedCanvasItemIndex];
                    // The centre is the middle of the item's rect mapped to the screen, and it is
                    // the pivot for scaling and rotating.
                    var centre = item.matrix.MapPoint(item.rect.MidX, item.rect.MidY);
                    if (touchMode == TouchMode.Drag)
                    {
                        // PostConcat applies the step after the existing transform, in screen
                        // units. For example, a finger going from (100, 100) to (110, 95) moves
                        // the item by (10, -5).
                        item.matrix = item.matrix.PostConcat(SKMatrix.CreateTranslation(point.X - prevTouchPoint.X, point.Y - prevTouchPoint.Y));
                    }
                    else if (touchMode == TouchMode.Scale)
                    {
                        // The factor is the ratio of the finger's distances from the centre. For
                        // example, going from 50 to 60 scales by 1.2 about the centre.
                        var scale = GetDist(centre.X, centre.Y, point.X, point.Y) / GetDist(centre.X, centre.Y, prevTouchPoint.X, prevTouchPoint.Y);
                        item.matrix = item.matrix.PostConcat(SKMatrix.CreateScale(scale, scale, centre.X, centre.Y));
                    }
                    else
                    {
                        // The angle is the change in the finger's direction around the centre.
                        // With y pointing down, a move from directly right of the centre to
                        // directly below it gives +90 degrees.
                        var degrees = (float)((Math.Atan2(point.Y - centre.Y, point.X - centre.X) - Math.Atan2(prevTouchPoint.Y - centre.Y, prevTouchPoint.X - centre.X)) * 180 / Math.PI);
                        item.matrix = item.matrix.PostConcat(SKMatrix.CreateRotationDegrees(degrees, centre.X, centre.Y));
                        // angle keeps the total rotation, because the matrix alone does not record
                        // it separately.
                        item.angle += degrees;
                    }
                    prevTouchPoint = point;
                    break;
                default:
                    // Release and cancel end the gesture and return without a repaint.
                    touchMode = TouchMode.None;
                    return;
            }
            // Repaints after a press or a move so the selection frame and the transform show at
            // once.
            ReDrawAllCanvasItems();
        }

        /// <summary>
        /// Whether point lies on the 40 by 40 icon centred on corner.
        /// </summary>
        bool IsNear(SKPoint corner, SKPoint point) => Math.Abs(corner.X - point.X) <= 20 && Math.Abs(corner.Y - point.Y) <= 20;

        /// <summary>
        /// Used both as the box's stroke width and as the offset subtracted from a dragged corner.
        /// </summary>
        int borderThickness = 2;

        //Border Bounding Box 
        public float borderWidth, borderHeight, borderLocationX, borderLocationY;

        //Entry Text Input
        public float entryHeight = 30;

        string inputText;
        public string InputText { get => inputText; set => inputText = value; }

        //Load Image 
        public byte[] LoadImageBytes;

        // Canvas Editing
        string line1, line2, line3;

        SKPaint textPaint;

        public SKRect textBounds;

        SKClipOperation skClipOperation = SKClipOperation.Difference;

        SKMatrix skMatrix = new SKMatrix(1, 0, 0, 0, 1, 0, 0, 0, 1);

        enum ClipMode { None, All, Difference };

        SKSvgBitmap skSvg = new SKSvgBitmap();
        SKBitmap skSvgBitmap;

        SKCanvasView skCanvasView;
        SKPicture skPicture;

        struct TouchPoint
        {
            public int CornerIndex { get; set; }
            public SKPoint Offset { get; set; }
        }

        //Image Display
        float DisplayRatio_Width;
        float DisplayRatio_Height;
        float curr_width_CardView;
        float curr_height_CardView;
        public double deviceWidth;
        public double deviceHeight;
        float deviceRatio_Width;
        float deviceRatio_Height;
        float bitmapWidth;
        float bitmapHeight;

        /// <summary>
        /// A grid size change recomputes the ratios and puts the box back at its centred starting
        /// place, dropping any earlier moves of it.
        /// </summary>
        void CanvasGrid_SizeChanged(object sender, EventArgs e)
        {
            curr_width_CardView = (float)canvasGrid.Width;
            curr_height_CardView = (float)canvasGrid.Height;
            CalculateRatios();
            InitializeStickerPoints();
        }

        SKMatrix rangesliderMatrix = new SKMatrix(1, 0, 0, 0, 1, 0, 0, 0, 1);

        private void Rangeslider_ValueChanged(object sender, ValueEventArgs e)
        {
            // The slider acts only while a box item is active.
            if (currentStickerItem != null)
            {
                // The stored matrix is JSON of a Matrix3X3. Each slider change concatenates it
                // onto rangesliderMatrix, so that field accumulates across changes.
                Matrix3X3 s = JsonConvert.DeserializeObject<Matrix3X3>(strokerItemsCollection[SelectedItemIndex].Matrix);
                rangesliderMatrix = SKMatrix.Concat(rangesliderMatrix, s.ToSKMatrix());
                float scaleX = (float)e.Value / curr_width_CardView;
                float scaleY = (float)e.Value / curr_height_CardView;
                // The stored Scale follows the slider value alone, however often it changes.
                strokerItemsCollection[SelectedItemIndex].Scale = scaleX;
                // The stored JSON is rewritten from the item's SkMatrix.
                strokerItemsCollection[SelectedItemIndex].Matrix = JsonConvert.SerializeObject(strokerItemsCollection[SelectedItemIndex].SkMatrix.ToMatrix3X3());
            }
        }

        /// <summary>
        /// Gives bitmap pixels per grid unit and per canvas unit. For example, a 1080-wide bitmap
        /// in a 360-wide grid gives a width ratio of 3. An empty bitmap gives ratios of 0.
        /// </summary>
        void CalculateRatios()
        {
            deviceWidth = canvasView.Width;
            deviceHeight = canvasView.Height;

            int originalBitmapWidth = bitmap_org.Width;
            int originalBitmapHeight = bitmap_org.Height;

            DisplayRatio_Width = originalBitmapWidth / curr_width_CardView;
            DisplayRatio_Height = originalBitmapHeight / curr_height_CardView;
            deviceRatio_Width = originalBitmapWidth / (float)deviceWidth;
            deviceRatio_Height = originalBitmapHeight / (float)deviceHeight;
        }

        private void CanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            if (currentStickerItem != null)
            {
                switch (e.ActionType)
                {
                    case SKTouchAction.Pressed:
                        //determine which corner point has the closest bounding point
                        var closestDistance = 1000f;
                        var closestCornerIndex = -1;

                        for (int i = 0; i < points.Length; i++)
                        {
                            var dist = GetDist(points[i].X, points[i].Y, e.Location.X, e.Location.Y);
                            if (dist < closestDistance)
                            {
                                closestDistance = dist;
                                closestCornerIndex = i;
                            }
                        }

                        //if the closest distance is significa nt, we will allow dragging of that corner
                        if (closestDistance < 50f)
                        {
                            dragCorner = closestCornerIndex;
                        }
                        //otherwise, we drag the entire border border and
                        //here is where we will save the offset from center so that
                        //we can move the position relative to the drag vs. having the
                        //border bounding box snap to the center of the finger
                        else

                        {
                            // Only the first finger down sets the start point, so a second finger
                            // does not reset the drag's origin.
                            touches.Add(e.Id);
                            if (touches.Count == 1)
                            {
                                prevTouchPoint = e.Location;
                            }
                        }
                        // Handled keeps the moves of this touch coming to the canvas.
                        e.Handled = true;
                        break;
                        
                    case SKTouchAction.Moved:
                        
                        //this case means we are dragging a corner so recalculate and move only that corner
                        if (dragCorner >= 0)
                        {
                            // The corner goes to the finger minus borderThickness. For example, a
                            // finger at (100, 80) puts it at (98, 78).
                            points[dragCorner] = new SKPoint()
                            {
                                X = e.Location.X - borderThickness,
                                Y = e.Location.Y - borderThickness
                            };


                            // The two neighbouring corners follow, keeping the box an axis-aligned
                            // rectangle. For example, moving corner 0 to (98, 78) sets corner 1's
                            // Y to 78 and corner 3's X to 98.
                            switch (dragCorner)
                            {
                                case 0: points[1].Y = points[0].Y; points[3].X = points[0].X; break;
                                case 1: points[0].Y = points[1].Y; points[2].X = points[1].X; break;
                                case 2: points[3].Y = points[2].Y; points[1].X = points[2].X; break;
                                case 3: points[2].Y = points[3].Y; points[0].X = points[3].X; break;

                            }
                            canvasView.InvalidateSurface();
                        }
                        //otherwise we are moving the entire box
                        else
                        {
                            float deltaX = 0;
                            float deltaY = 0;

                            // InvalidateSurface only requests a paint, so the points changed below
                            // are the ones drawn.
                            canvasView.InvalidateSurface();

                            // Only a single-finger drag yields a delta; with two or more fingers
                            // down, deltaX and deltaY stay 0 and the translation below is a no-op.
                            if (touches.Count == 1)
                            {
                                deltaX = e.Location.X - prevTouchPoint.X;
                                deltaY = e.Location.Y - prevTouchPoint.Y;
                            }
                            prevTouchPoint = e.Location;

                            // The same delta moves all four corners, so the box keeps its size.
                            TouchAction(SKMatrix.CreateTranslation(deltaX, deltaY));

                            if (currentStickerItem != null)
                            {
                                // The item's stored translation accumulates every delta. For
                                // example, two moves of (5, 0) add 10 to TranslationX.
                                strokerItemsCollection[SelectedItemIndex].TranslationX = strokerItemsCollection[SelectedItemIndex].TranslationX + deltaX;
                                strokerItemsCollection[SelectedItemIndex].TranslationY = strokerItemsCollection[SelectedItemIndex].TranslationY + deltaY;
                            }
                        }

                        e.Handled = true;
                        break;

                    //reset our flag for corner dragging
                    case SKTouchAction.Released:
                        dragCorner = -1;
                        // Only this finger is removed; the others keep dragging.
                        touches.Remove(e.Id);
                        break;

                    //reset all points when a gesture is cancelled
                    case SKTouchAction.Cancelled:
                        dragCorner = -1;
                        // A cancel forgets every finger, not just the one reported.
                        touches.Clear();
                        break;

                }
            }
            else
            {
                TouchCanvas(e);
            }
        }

        //calculate the distance using the Pythogrean Theorem
        float GetDist(float x1, float y1, float x2, float y2)
        {
            var a = x1 - x2;
            var b = y1 - y2;
            var c = Math.Sqrt(a * a + b * b);
            return (float)c;
        }

        private void InitializeStickerPoints()
        {
            // The box starts at half the grid's size, centred. For example, a 400 by 600 grid
            // gives a 200 by 300 box with its top-left corner at (100, 150).
            borderWidth = curr_width_CardView / 2f;
            borderHeight = curr_height_CardView / 2f;
            borderLocationX = (curr_width_CardView - borderWidth) / 2f; //Horizontal Alignment
            borderLocationY = (curr_height_CardView - borderHeight) / 2f; //Vertical Alignment

            points[0] = new SKPoint()
            {
                X = borderLocationX,
                Y = borderLocationY,
            };

            points[1] = new SKPoint()
            {
                X = points[0].X + borderWidth,
                Y = points[0].Y,
            };

            points[2] = new SKPoint()
            {
                X = points[0].X + borderWidth,
                Y = points[0].Y + borderHeight
            };

            points[3] = new SKPoint()
            {
                X = points[0].X,
                Y = points[0].Y + borderHeight
            };
        }

        ContentView ninthView = new ContentView()
        {
            Content = new Label()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Text = "+",
                Margin = new Thickness(8, 0, 8, 0),
                FontSize = 25,
                BackgroundColor = Color.FromHex("#B7B8B8"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            }
        };

        /// <summary>
        /// Runs the action at once on the main thread and queues it otherwise, so when called from
        /// another thread it may not have run yet when this returns.
        /// </summary>
        public void MainThread(Action action)
        {
            var mainThread = Xamarin.Forms.Application.Current.Dispatcher;
            if (mainThread.IsInvokeRequired)
            {
                mainThread.BeginInvokeOnMainThread(action);
            }
            else
            {
                action();
            }
        }
    }
}
