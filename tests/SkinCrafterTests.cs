/*
 * Init and Terminate, called in that order, each return 0.
 */
using NorbeRel;
using Xunit;

public class SkinCrafterTests
{
    [Fact]
    public void InitStartsAndTerminateStopsTheNativeHalf()
    {
        Assert.Equal(0, SkinCrafter.Init());
        Assert.Equal(0, SkinCrafter.Terminate());
    }
}
