/*
 * Choices for how a share dialog is presented: automatic, native, web or feed.
 */
namespace Facebook.Unity
{
    public enum ShareDialogMode
    {
        AUTOMATIC,
        NATIVE,
        WEB,
        FEED,
    }
}
