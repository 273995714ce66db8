/*
 * Serves sticker pack metadata, sticker lists and sticker image files to other apps through an
 * Android content provider backed by a JSON file in the app's ApplicationData folder. Each query
 * and asset lookup re-reads that file through getStickerPackList, which keeps only packs marked
 * alreadyAdded and replaces the shared static pack collection. The URI matcher is built by
 * AddUris, and asset paths are registered per pack and per image file, so asset URIs match only
 * for packs present when it last ran; OnCreate runs it once. Query routes metadata and
 * sticker-list URIs to methods that build MatrixCursor rows, while OpenAssetFile routes registered
 * asset URIs to a lookup that opens the named file read-only. The application class declared at
 * the end initializes the current-activity plugin at startup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.IO;
using sticker.Models;
using Newtonsoft.Json;
using MvvmHelpers;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;

namespace sticker.Droid
{
    /// <summary>
    /// Exported so other apps can query it; this authority string must equal the authority field
    /// and AUTHORITY_URI, because the matcher registers every path under that field.
    /// </summary>
    [ContentProvider(new String[] { "com.norlarel.photo.sticker.stickercontentprovider" },
        Exported = true, DirectBootAware = true)]
    public class StickerContentProvider : ContentProvider
    {
        // Column names of the metadata cursor; getStickerPackInfo adds each row's values in the
        // same order as these columns are listed there.
        public static string STICKER_PACK_IDENTIFIER_IN_QUERY = "sticker_pack_identifier";
        public static string STICKER_PACK_NAME_IN_QUERY = "sticker_pack_name";
        public static string STICKER_PACK_PUBLISHER_IN_QUERY = "sticker_pack_publisher";
        public static string STICKER_PACK_ICON_IN_QUERY = "sticker_pack_icon";
        public static string ANDROID_APP_DOWNLOAD_LINK_IN_QUERY = "android_play_store_link";
        public static string IOS_APP_DOWNLOAD_LINK_IN_QUERY = "ios_app_download_link";
        public static string PUBLISHER_EMAIL = "sticker_pack_publisher_email";
        public static string PUBLISHER_WEBSITE = "sticker_pack_publisher_website";
        public static string PRIVACY_POLICY_WEBSITE = "sticker_pack_privacy_policy_website";
        public static string LICENSE_AGREENMENT_WEBSITE = "sticker_pack_license_agreement_website";

        // Column names for the per-pack sticker cursor built by getStickersForAStickerPack.
        public static string STICKER_FILE_NAME_IN_QUERY = "sticker_file_name";
        public static string STICKER_FILE_EMOJI_IN_QUERY = "sticker_emoji";

        // Name of the JSON file, directly under ApplicationData, that readContentFile parses.
        public static string CONTENT_FILE_NAME = "contents.json";


        public static Android.Net.Uri AUTHORITY_URI = new Android.Net.Uri.Builder().
            Scheme(ContentResolver.SchemeContent).
            Authority("com.norlarel.photo.sticker.stickercontentprovider").
            AppendPath("metadata").
            Build();

        // Replaced wholesale by AddUris; until that runs it matches nothing, so Query and GetType
        // throw for every URI.
        public static UriMatcher MATCHER = new UriMatcher(UriMatcher.NoMatch);

        public static string METADATA = "metadata";
        private const int METADATA_CODE = 1;

        private const int METADATA_CODE_FOR_SINGLE_PACK = 2;

        public static string STICKERS = "stickers";
        private const int STICKERS_CODE = 3;

        public static string STICKERS_ASSET = "stickers_asset";
        private const int STICKERS_ASSET_CODE = 4;

        private const int STICKER_PACK_TRAY_ICON_CODE = 5;

        // Shared static cache that readContentFile replaces with a new instance on every read
        // rather than clearing.
        private static MvvmHelpers.ObservableRangeCollection<StickerPack> bStickerPacks = new MvvmHelpers.ObservableRangeCollection<StickerPack>();

        public static string authority = "com.norlarel.photo.sticker.stickercontentprovider";

        public override bool OnCreate()
        {
            AddUris();
            return true;
        }

        // Rebuilds the matcher from scratch, so packs dropped from the JSON lose their asset
        // paths. Example: pack p1 with tray t.png and one sticker a.webp registers
        // stickers_asset/p1/t.png as code 5 and stickers_asset/p1/a.webp as code 4. Packs added
        // later match only after this runs again.
        public static void AddUris() {
            MATCHER = new UriMatcher(UriMatcher.NoMatch);
            MATCHER.AddURI(authority, METADATA, METADATA_CODE);
            // The star stands for exactly one extra segment, so metadata/p1 is a single-pack
            // request while bare metadata hits the all-packs code.
            MATCHER.AddURI(authority, METADATA + "/*", METADATA_CODE_FOR_SINGLE_PACK);
            MATCHER.AddURI(authority, STICKERS + "/*", STICKERS_CODE);
            foreach (StickerPack stickerPack in getStickerPackList())
            {
                MATCHER.AddURI(authority, STICKERS_ASSET + "/" + stickerPack.identifier + "/" + stickerPack.tray_image_file, STICKER_PACK_TRAY_ICON_CODE);
                foreach (Sticker sticker in stickerPack.stickers)
                {
                    MATCHER.AddURI(authority, STICKERS_ASSET + "/" + stickerPack.identifier + "/" + sticker.image_file, STICKERS_ASSET_CODE);
                }
            }
        }

        public override ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            // Projection, selection and sort order are ignored; the columns are fixed per URI
            // kind.
            switch (MATCHER.Match(uri))
            {
                case METADATA_CODE:
                    return getPackForAllStickerPacks(uri);

                case METADATA_CODE_FOR_SINGLE_PACK:
                    return getCursorForSingleStickerPack(uri);

                case STICKERS_CODE:
                    return getStickersForAStickerPack(uri);

                default:
                    // Asset URIs also land here, since Query only serves cursor codes; files go
                    // through OpenAssetFile.
                    throw new Java.Lang.IllegalArgumentException("Unknown Uri: " + uri);
            }
        }

        // Reads from disk on every call and returns the freshly assigned static collection.
        public static ObservableCollection<StickerPack> getStickerPackList()
        {
            readContentFile();
            return bStickerPacks;
        }

        private static void readContentFile()
        {
            string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            System.Console.WriteLine("read file documentsPath - " + documentsPath);
            string filePath = System.IO.Path.Combine(documentsPath, CONTENT_FILE_NAME);

            // A missing file yields an empty list rather than an error.
            if (!System.IO.File.Exists(filePath))
            {
                bStickerPacks = new ObservableRangeCollection<StickerPack>();
                return;
            }
                
            string json = System.IO.File.ReadAllText(filePath);
            // The wrapper's StickerPacks holds every pack; the filter keeps only those with
            // alreadyAdded true, so other packs are invisible to queries, the matcher and asset
            // lookups.
            var _StickerPacks = JsonConvert.DeserializeObject<StickerPackJsonWhatsApp>(json);
            bStickerPacks = new ObservableRangeCollection<StickerPack>(_StickerPacks.StickerPacks.Where(o => o.alreadyAdded.Equals(true)));

        }

        private ICursor getPackForAllStickerPacks(Android.Net.Uri uri)
        {
            return getStickerPackInfo(uri, getStickerPackList());
        }

        private ICursor getStickerPackInfo(Android.Net.Uri uri, ObservableCollection<StickerPack> _stickerPackList)
        {
            // One row per pack, ten columns, in the order of the query constants.
            MatrixCursor cursor = new MatrixCursor(new String[]{
                STICKER_PACK_IDENTIFIER_IN_QUERY,
                STICKER_PACK_NAME_IN_QUERY,
                STICKER_PACK_PUBLISHER_IN_QUERY,
                STICKER_PACK_ICON_IN_QUERY,
                ANDROID_APP_DOWNLOAD_LINK_IN_QUERY,
                IOS_APP_DOWNLOAD_LINK_IN_QUERY,
                PUBLISHER_EMAIL,
                PUBLISHER_WEBSITE,
                PRIVACY_POLICY_WEBSITE,
                LICENSE_AGREENMENT_WEBSITE
            });
            foreach (StickerPack stickerPack in _stickerPackList)
            {
                MatrixCursor.RowBuilder builder = cursor.NewRow();
                builder.Add(stickerPack.identifier);
                builder.Add(stickerPack.name);
                builder.Add(stickerPack.publisher);
                // The icon column carries the tray file name, not image data; clients fetch the
                // image through its asset URI.
                builder.Add(stickerPack.tray_image_file);
                builder.Add(stickerPack.androidPlayStoreLink);
                builder.Add(stickerPack.iosAppStoreLink);
                builder.Add(stickerPack.publisher_email);
                builder.Add(stickerPack.publisher_website);
                builder.Add(stickerPack.privacy_policy_website);
                builder.Add(stickerPack.license_agreement_website);
            }
            // Registers the cursor for change notifications on the requested URI.
            cursor.SetNotificationUri(Context.ContentResolver, uri);
            return cursor;
        }

        private ICursor getCursorForSingleStickerPack(Android.Net.Uri uri)
        {
            // The last segment is the pack identifier, e.g. metadata/p1 gives p1.
            String identifier = uri.LastPathSegment;

            foreach (StickerPack stickerPack in getStickerPackList())
            {
                // First pack with an exactly equal identifier wins and the loop returns at once.
                if (stickerPack.identifier == identifier)
                {
                    var newStickerPackList = new ObservableCollection<StickerPack>();
                    newStickerPackList.Add(stickerPack);
                    return getStickerPackInfo(uri, newStickerPackList);
                }
            }

            // An unknown identifier gives a cursor with the columns but no rows, not an error.
            return getStickerPackInfo(uri, new ObservableCollection<StickerPack>());
        }

        private ICursor getStickersForAStickerPack(Android.Net.Uri uri)
        {
            String identifier = uri.LastPathSegment;
            MatrixCursor cursor = new MatrixCursor(new String[]{
                STICKER_FILE_NAME_IN_QUERY,
                STICKER_FILE_EMOJI_IN_QUERY
            });

            foreach (StickerPack stickerPack in getStickerPackList())
            {
                // The loop does not stop at the first hit, so if several packs share an identifier
                // their stickers are all appended.
                if (stickerPack.identifier == identifier)
                {
                    foreach (Sticker sticker in stickerPack.stickers)
                    {
                        // Emojis become one comma-joined string, e.g. the list x, y becomes x,y.
                        Java.Util.ArrayList list = new Java.Util.ArrayList(sticker.emojis);
                        cursor.AddRow(new Java.Lang.Object[]{
                            sticker.image_file,
                            TextUtils.Join(",", list)
                        });
                    }
                }
            }
            cursor.SetNotificationUri(Context.ContentResolver, uri);
            return cursor;
        }

        // Answers from the matcher alone without reading the JSON: dir types for lists, item type
        // for a single pack, image types for assets.
        public override string GetType(Android.Net.Uri uri)
        {
            switch (MATCHER.Match(uri))
            {
                case METADATA_CODE:
                    return $"vnd.android.cursor.dir/vnd.{authority}.{METADATA}";

                case METADATA_CODE_FOR_SINGLE_PACK:
                    return $"vnd.android.cursor.item/vnd.{authority}.{METADATA}";

                case STICKERS_CODE:
                    return $"vnd.android.cursor.dir/vnd.{authority}.{STICKERS}";

                case STICKERS_ASSET_CODE:
                    return "image/webp";

                case STICKER_PACK_TRAY_ICON_CODE:
                    return "image/png";

                default:
                    throw new Java.Lang.IllegalArgumentException("Unknown Uri: " + uri);
            }
        }

        public override AssetFileDescriptor OpenAssetFile(Android.Net.Uri uri, String mode)
        {
            List<String> pathSegments = uri.PathSegments.ToList();

            String fileName = pathSegments.ElementAtOrDefault(pathSegments.Count() - 1);
            String identifier = pathSegments.ElementAtOrDefault(pathSegments.Count() - 2);
            int matchCode = MATCHER.Match(uri);

            // Only registered asset URIs proceed; any other URI returns null rather than throwing.
            if (matchCode == STICKERS_ASSET_CODE || matchCode == STICKER_PACK_TRAY_ICON_CODE)
            {
                return GetImageAsset(uri);
            }
            else
            {
                return null;
            }
        }

        private AssetFileDescriptor GetImageAsset(Android.Net.Uri uri)
        {
            AssetManager am = Context.Assets;
            List<String> pathSegments = uri.PathSegments.ToList();
            if (pathSegments.Count() != 3)
            {
                throw new Java.Lang.IllegalArgumentException("path segments should be 3, uri is: " + uri);
            }
            String fileName = pathSegments[pathSegments.Count() - 1];
            String identifier = pathSegments[pathSegments.Count() - 2];
            if (TextUtils.IsEmpty(identifier))
            {
                throw new Java.Lang.IllegalArgumentException("identifier is empty, uri: " + uri);
            }
            if (TextUtils.IsEmpty(fileName))
            {
                throw new Java.Lang.IllegalArgumentException("file name is empty, uri: " + uri);
            }

            // Even a matched URI is checked again against the freshly read list, so a pack removed
            // or unmarked since AddUris ran yields null.
            foreach (StickerPack stickerPack in getStickerPackList())
            {
                if (identifier.Equals(stickerPack.identifier))
                {
                    // The tray file name is checked before the pack's sticker names.
                    if (fileName.Equals(stickerPack.tray_image_file))
                    {
                        return fetchFile(uri, am, fileName, identifier);
                    }
                    else
                    {
                        foreach (Sticker sticker in stickerPack.stickers)
                        {
                            if (fileName.Equals(sticker.image_file))
                            {
                                return fetchFile(uri, am, fileName, identifier);
                            }
                        }
                    }
                }
            }
        
            return null;
        }

        // The file is found by name alone directly under ApplicationData, not under a per-pack
        // folder, so equal file names from different packs resolve to the same file.
        private AssetFileDescriptor fetchFile(Android.Net.Uri uri, AssetManager am, String fileName, String identifier)
        {
            try
            {
                string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                string filePath = System.IO.Path.Combine(documentsPath, fileName);
                System.Console.WriteLine("Aeest File Descriptor file name - " + fileName);

                if (System.IO.File.Exists(filePath))
                {
                    // Opened read-only from offset 0 with unknown length, so the reader consumes
                    // the whole file.
                    return new AssetFileDescriptor(ParcelFileDescriptor.Open(new File(filePath), ParcelFileMode.ReadOnly), 0, AssetFileDescriptor.UnknownLength);
                }
                else
                    return null;
            }
            catch (System.IO.IOException)
            {
                // An I/O failure returns null, the same as a missing file.
                return null;
            }
        }


        // Writes are not supported; Delete, Insert and Update all throw NotImplementedException.
        public override int Delete(Android.Net.Uri uri, string selection, string[] selectionArgs)
        {
            throw new NotImplementedException();
        }

        public override Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values)
        {
            throw new NotImplementedException();
        }

        public override int Update(Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs)
        {
            throw new NotImplementedException();
        }
    }

    [Android.App.Application]
    public class MainApplication : Android.App.Application
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transer)
          :base(handle, transer)
            {
            }

        public override void OnCreate()
        {
            base.OnCreate();
            // Registers the application with the current-activity plugin after the base startup
            // has run.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this);
        }
    }
}
