/*
 * Adds a bearer token to each request sent through this handler: the token delegate runs again on
 * every send, its awaited result goes into the Authorization header, and the request then passes
 * to the base HttpClientHandler.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace sticker.Helpers
{
    public class AuthenticatedHttpImageClientHandler : HttpClientHandler
    {
        private readonly Func<Task<string>> _getToken;
        public AuthenticatedHttpImageClientHandler(Func<Task<string>> getToken)
        {
            if (getToken == null) throw new ArgumentNullException("getToken");
            _getToken = getToken;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var tokenTask = _getToken();
            // If the delegate returns a null task, the token is null and nothing is awaited.
            var token = tokenTask != null ? await tokenTask.ConfigureAwait(false) : null;
            request.Headers.Add("Authorization", "Bearer " + token);

            return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
        }
    }
}
