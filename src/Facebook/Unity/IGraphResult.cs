/*
 * Result contract exposing a list of objects and a Texture2D alongside the base fields.
 */
namespace Facebook.Unity
{
    using System.Collections.Generic;
    using UnityEngine;

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }

        Texture2D Texture { get; }
    }
}
