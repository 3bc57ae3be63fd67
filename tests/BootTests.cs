using Xunit;

public class BootTests
{
    [Fact]
    public void TheGameBootsIntoTheMenuWithItsDataLoaded()
    {
        string log = Session.Start("wait 0.5");
        Assert.DoesNotContain("Error:", log);
        Assert.Contains("Episode episode1 added...", log);
        Assert.Contains("Episode episode2 added...", log);
    }
}
