/*
 * Adds handlers taking raw message strings when app invites and deferred app link fetches
 * complete.
 */
namespace Facebook.Unity.Mobile
{
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        void OnAppInviteComplete(string message);
        void OnFetchDeferredAppLinkComplete(string message);
    }
}
