// Launch, loading, first and later launches, reminders.
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void StartShowsLogoThenLoadingThenGame()
    {
        var play = new Play();
        play.Run("wait 0.1");
        // Show prints one line per element, so "off\non" means the first of the two logo objects
        // is hidden and the second is shown, 0.1 s after start with an English system language.
        Assert.Equal("off\non", play.Show("StartSceneObject.logo"));
        play.Run("wait 1.1");
        Assert.Equal("\"LOADING..\"", play.Show("StartSceneManager.loadingLabel"));
        play.Run("wait 0.5");
        // StartsWith checks only the fill part of the bar's printed value: 1.7 s after start it
        // reads 0.9, and the Game scene is checked only after 2 s more.
        Assert.StartsWith("fill 0.9", play.Show("StartSceneManager.progressBar"));
        play.Run("wait 2");
        Assert.Equal("Game", Engine.LoadedScene);
    }

    [Fact]
    public void ChineseSystemShowsLogoZeroAndChineseLoadingLabel()
    {
        var play = new Play(SystemLanguage.ChineseSimplified);
        play.Run("wait 0.1");
        // A Simplified Chinese system language reverses the logo pair: the first object is on and
        // the second off.
        Assert.Equal("on\noff", play.Show("StartSceneObject.logo"));
        play.Run("wait 1.1");
        Assert.Equal("\"载入中...\"", play.Show("StartSceneManager.loadingLabel"));
    }

    [Fact]
    public void FirstLaunchSignsInStartsSdksAndTheTutorial()
    {
        var play = new Play();
        string log = play.Run("wait 5");
        Assert.Equal("\"Google Play Login Success\"", play.Show("GooglePlayManager._messageText"));
        Assert.Equal("off\non", play.Show("GooglePlayManager.GPGSLogInOutButton"));
        Assert.Contains("Flurry session started", log);
        Assert.Contains("AppsFlyer session started", log);
        Assert.Contains("OnInitialized : PASS", log);
        // A fresh data folder gives a first launch, so window 16 is open, coins read 0 and the
        // first price is the default catalogue's $0.99.
        Assert.Equal("16", play.Show("UIManager.openWindow"));
        Assert.Equal("\"0\"", play.Show("GameManager.coinLabel[0]"));
        Assert.Equal("\"$0.99\"", play.Show("InAppPurchaser.price[0]"));
    }

    [Fact]
    public void LaterLaunchOpensTheMenu()
    {
        var play = Play.OnMenu();
        Assert.Equal("in", play.Show("UIManager.startCanvas[0]"));
        Assert.Equal("-1", play.Show("GameManager.tutorial"));
    }

    [Fact]
    public void FirstFiveLaunchesScheduleTwoRemindersTheSixthNone()
    {
        var play = new Play();
        // Launches 1 to 5 run inside the loop, and each Restart reuses the same data folder so
        // VISIT_TIME keeps counting; 259200 s is 3 × 86400, three days, and the sixth launch after
        // the loop schedules nothing.
        for (int i = 1; i < 6; i++)
        {
            Assert.Contains("Notification 2 scheduled in 259200 s", play.Run("wait 5"));
            play = play.Restart();
        }
        Assert.DoesNotContain("Notification", play.Run("wait 5"));
        Assert.Equal("6", play.Prefs("VISIT_TIME"));
    }
}
