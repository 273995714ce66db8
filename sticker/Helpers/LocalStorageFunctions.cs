using System;
using Xamarin.Essentials;

namespace sticker.Helpers
{
    public static class LocalStorageFunctions
    {
        /// <summary>
        /// Returns "0" when the key is absent or the read throws. This call blocks until secure
        /// storage answers.
        /// </summary>
        public static string getLocalValue(string _key)
        {
            var _result = "0";
            try
            {
                _result = SecureStorage.GetAsync(key: _key).Result;
            }
            catch (Exception) { }
            if (_result == null)
            {
                _result = "0";
            }
            return _result;
        }

        /// <summary>
        /// Blocks until the value is stored. Any failure is swallowed, so callers cannot tell
        /// whether the value was stored.
        /// </summary>
        public static void setLocalValue(string _key, string _value)
        {
            try
            {
                SecureStorage.SetAsync(_key, _value).Wait();
            }
            catch (Exception) { }            
        }
    }
}
