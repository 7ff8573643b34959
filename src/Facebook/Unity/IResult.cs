/*
 * Base result contract of an error string, parsed dictionary, raw response text and cancelled
 * flag, which the other result interfaces here extend.
 */
namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface for all results.
    /// </summary>
    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }
}
