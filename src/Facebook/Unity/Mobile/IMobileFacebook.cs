/*
 * Adds app invites, deferred app link fetching and a settable share dialog mode to the base
 * interface, with results arriving through typed callbacks.
 */
namespace Facebook.Unity.Mobile
{
    using System;

    internal interface IMobileFacebook : IFacebook
    {
        void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback);

        void FetchDeferredAppLink(FacebookDelegate<IAppLinkResult> callback);

        ShareDialogMode ShareDialogMode { get; set; }
    }
}
