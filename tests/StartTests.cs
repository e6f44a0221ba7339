/*
 * Follows the start from the Main splash, through about 2.4 seconds of waiting and the loading
 * screen, to Home, with no engine errors logged.
 */
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void J1_SplashWaitsThenLoadsHomeThroughTheLoadingScreen()
    {
        Run(2.4f);
        Assert.Equal("Main", Scene);
        Assert.True(Game.MainPageState);
        Run(0.2f);
        Assert.True(LoadingUI.Instance.gameObject.activeSelf);
        Assert.True(Game.LoadState);
        ToHome();
        Assert.False(LoadingUI.Instance.gameObject.activeSelf);
        Assert.False(Game.MainPageState);
        Assert.Empty(EngineHost.Errors);
    }
}
