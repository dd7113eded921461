/*
 * Checks that VersionComparer orders versions by major, then minor, build and revision, returning
 * exactly 1, -1 or 0.
 */
using System;
using AppLimit.NetSparkle;
using Xunit;

public class VersionComparerTests
{
    [Fact]
    public void OrdersByMajorMinorBuildThenRevision()
    {
        var comparer = new VersionComparer();
        Assert.Equal(1, comparer.Compare(new Version(1, 2, 4, 0), new Version(1, 2, 3, 9)));
        Assert.Equal(-1, comparer.Compare(new Version(1, 2, 3, 9), new Version(1, 2, 4, 0)));
        Assert.Equal(1, comparer.Compare(new Version(1, 2, 3, 5), new Version(1, 2, 3, 4)));
        Assert.Equal(-1, comparer.Compare(new Version(1, 2, 3, 4), new Version(1, 2, 3, 5)));
        Assert.Equal(0, comparer.Compare(new Version(1, 2, 3, 4), new Version(1, 2, 3, 4)));
        Assert.Equal(-1, comparer.Compare(new Version(1, 9, 0, 0), new Version(2, 0, 0, 0)));
        Assert.Equal(-1, comparer.Compare(new Version(2, 1, 9, 9), new Version(2, 2, 0, 0)));
    }
}
