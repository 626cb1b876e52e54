/*
 * Checks that a start loads saved progress: a fresh file gives 1000 coins and the main scene, and
 * values written to PlayerPrefs before a restart come back.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartLoadsSavedProgressAndOpensTheMainMenu()
    {
        Play.Fresh();
        Assert.Equal(1000, GeneralSettings.TotalCoins);
        Assert.Equal("MainScene", Host.SceneName);
        Assert.Equal(3, GeneralSettings.AspectMode);

        PlayerPrefs.SetInt("TotalCoins", 2500);
        PlayerPrefs2.SetIntArray("KeysOnGames", new[] { 6, 4, 0, 0, 0, 0, 0, 0, 0, 1 });
        Play.Restart();

        Assert.Equal(2500, GeneralSettings.TotalCoins);
        Assert.Equal(new[] { 6, 4, 0, 0, 0, 0, 0, 0, 0, 1 }, GeneralSettings.KeysOnGames);
        // Adding the keys saved for each game gives 6 + 4 + 1 = 11.
        Assert.Equal(11, GeneralSettings.TotalKeysGlobal);
        Assert.False(GeneralSettings.isFirstTimeInApp);
        Assert.True(Play.Shown("GeneralSettings"));
        Assert.Empty(Host.Errors);
    }
}
