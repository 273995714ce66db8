/*
 * Fetches text and image bytes over HTTP, but only when Connectivity reports internet access.
 * Without access, and on any exception, the text methods return an empty string and the byte
 * methods return null. The text methods also return an empty string on a non-success status.
 * getDataFromServer posts to a path resolved against the app's server with Basic authentication,
 * while the other methods use the URL as given. Three methods assign a new HttpClient to the
 * shared field on each call. getImageFromServer instead uses App.gImageHttpClient.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace sticker.Helpers
{
    public class ServerConnection
    {
        private HttpClient HttpClient;

        public async Task<string> getDataFromServer(string _url)
        {
            string content = "";
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    HttpClient = new HttpClient();
                    // A relative _url is resolved against this base. When App.gServerUrl is null,
                    // a fixed default address is used.
                    HttpClient.BaseAddress = new Uri(App.gServerUrl ?? "https://sticker-api.example");
                    HttpRequestMessage _req = new HttpRequestMessage(HttpMethod.Post, _url);
                    var authToken = Encoding.UTF8.GetBytes("API_USER:API_PASSWORD");
                    // The header value is the Base64 of a fixed user and password pair, encoded as
                    // UTF-8.
                    HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(authToken));
                    HttpResponseMessage _res = await HttpClient.SendAsync(_req);
                    if (_res.IsSuccessStatusCode)
                    {
                        content = await _res.Content.ReadAsStringAsync();
                    }
                }
                catch (HttpRequestException) { }
                catch (WebException) { }
                catch (Exception) { }
            }
            return content;
        }

        public byte[] getImageFromServer(string _url)
        {
            Byte[] _data = null;
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    // .Result blocks the calling thread. Failures arrive wrapped in
                    // AggregateException, so only the final catch handles them.
                    _data = App.gImageHttpClient.GetByteArrayAsync(_url).Result;
                    return _data;
                }
                catch (HttpRequestException) { }
                catch (WebException) { }
                catch (Exception) { }
            }
            return _data;
        }

        public async Task<string> getSearchImages(string _url)
        {
            string content = "";
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    HttpClient = new HttpClient();
                    // No authorisation header is set, so _url must be absolute.
                    HttpRequestMessage _req = new HttpRequestMessage(HttpMethod.Get, _url);
                    HttpResponseMessage _res = await HttpClient.SendAsync(_req);
                    if (_res.IsSuccessStatusCode)
                    {
                        content = await _res.Content.ReadAsStringAsync();
                    }
                }
                catch (HttpRequestException) { }
                catch (WebException) { }
                catch (Exception) { }
            }
            return content;
        }

        public Byte[] getImageFromSearch(string _url)
        {
            Byte[] _data = null;
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    HttpClient = new HttpClient();
                    // This call blocks in the same way as getImageFromServer, but it uses a new
                    // client instead of the shared one.
                    _data = HttpClient.GetByteArrayAsync(_url).Result;
                    return _data;
                }
                catch (HttpRequestException) { }
                catch (WebException) { }
                catch (Exception) { }
            }
            return _data;
        }
    }
}
