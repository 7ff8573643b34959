using Unity.JalvoDor.Utils;
using Xunit;

public class UtilsTests
{
    [Fact]
    public void ValueRulesMapClampAndWrap()
    {
        Assert.Equal(150f, Misc.MapValue(5, 0, 10, 100, 200));
        Assert.Equal(200f, Misc.MapValue(20, 0, 10, 100, 200));
        Assert.Equal(0f, (-0.5f).Clamp());
        Assert.Equal(3f, Misc.PhaseValue(6f, 3f));
        Assert.Equal(2f, Misc.PhaseValue(-1f, 3f));
        Assert.Equal(2, Misc.PhaseValue(-1, 3));
        Assert.Equal(32, Misc.SizeForResolution(37.6f));
        Assert.Equal(-8, Misc.SizeForResolution(-13f));
    }
}
