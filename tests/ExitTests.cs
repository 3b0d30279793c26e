using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ExitTests
{
    [Fact]
    public void QuitShowsTheExitAdOnceThenTheEscapeButtonQuits()
    {
        Menu.Open();
        int shown = Advertisement.ShownPlacements.Count;
        Host.Click("QuitButton");
        Assert.Equal(shown + 1, Advertisement.ShownPlacements.Count);
        Assert.False(Application.isQuitting);
        Host.Command("button escape");
        Host.Command("button escape up");
        Assert.True(Application.isQuitting);
        Assert.Equal(shown + 1, Advertisement.ShownPlacements.Count);
    }
}
