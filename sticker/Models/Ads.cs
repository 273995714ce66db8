/*
 * Holds ad and app settings as plain strings: per-platform Facebook placement ids for banner,
 * native, interstitial and rewarded ads, show settings, counts and a search key.
 */
using System;
namespace sticker.Models
{
    public class Ads
    {
        public string Version { get; set; }
        public string Message { get; set; }
        public string Showad { get; set; }
        public string Showrewarded { get; set; }
        public string AndroidFacebookMainBannerid { get; set; }
        public string AndroidFacebooknativeid { get; set; }
        public string AndroidFacebookinterstitialid { get; set; }
        public string AndroidFacebookrewardedid { get; set; }
        public string iOSFacebookMainBannerid { get; set; }
        public string iOSFacebooknativeid { get; set; }
        public string iOSFacebookinterstitialid { get; set; }
        public string iOSFacebookrewardedid { get; set; }
        public string Testdeviceid { get; set; }
        /// <summary>
        /// Counts are kept as strings, so any numeric use needs parsing first.
        /// </summary>
        public string RateCount { get; set; }
        public string AdIntervalCount { get; set; }
        public string SearchAPIKey { get; set; }
    }
}
