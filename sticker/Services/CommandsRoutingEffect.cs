/*
 * Routes the effect name "XamarinDocs.Commands" to the platform effect registered under it.
 */
using Xamarin.Forms;

namespace sticker.Services
{
    public class CommandsRoutingEffect : RoutingEffect
    {
        public CommandsRoutingEffect() : base("XamarinDocs.Commands")
        {
        }
    }
}
