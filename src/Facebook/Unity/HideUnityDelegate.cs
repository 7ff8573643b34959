/*
 * Callback signature that receives a single boolean about Unity being shown.
 */
namespace Facebook.Unity
{
    public delegate void HideUnityDelegate(bool isUnityShown);
}
