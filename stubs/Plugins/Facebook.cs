// Stand-in for the Facebook SDK plug-in: FB.Init records, FB.ShareLink prints; no share service.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IFacebook
    {
    }

    public interface IFacebookCallbackHandler
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public class AccessToken
    {
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static string AppId { get; private set; }

        public static string LastShare { get; private set; }

        public static void Init(string appId, bool cookie, bool logging, bool status, bool xfbml, bool frictionlessRequests, string authResponse, HideUnityDelegate onHideUnity, InitDelegate onInitComplete)
        {
            AppId = appId;
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// The callback is never run in this stub, unlike the SDK, whose ShareLink reports its
        /// result through it.
        /// </summary>
        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            LastShare = "Share: " + contentURL + " | " + contentTitle + " | " + contentDescription + " | " + photoURL;
            Debug.Log(LastShare);
        }
    }
}
