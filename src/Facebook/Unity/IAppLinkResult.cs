/*
 * Result contract for an app link: its URL, target URL, ref string and extra key-value data.
 */
namespace Facebook.Unity
{
    using System.Collections.Generic;

    public interface IAppLinkResult : IResult
    {
        string Url { get; }

        string TargetUrl { get; }

        string Ref { get; }

        IDictionary<string, object> Extras { get; }
    }
}
