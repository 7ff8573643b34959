/*
 * Names two quality tiers with fixed integer values 0 and 1.
 */
namespace AmplifyColor
{
    public enum Quality
    {
        Mobile = 0,
        Standard = 1,
    }
}
