/*
 * Internal result contract adding a callback identifier to the public result fields.
 */
namespace Facebook.Unity
{
    internal interface IInternalResult : IResult
    {
        string CallbackId { get; }
    }
}
