// Sign-in, leaderboards and achievements; share; map zoom.
using System.Linq;
using Xunit;

public class SocialTests
{
    /// <summary>
    /// Splitting on part yields one more piece than the number of non-overlapping matches, so the
    /// count is pieces minus one. For example, "a: not completed b: not completed" split on ": not
    /// completed" gives three pieces, so the count is 2.
    /// </summary>
    static int Count(string log, string part) => log.Split(part).Length - 1;

    [Fact]
    public void GooglePlaySignsOutAndInAgainAndOpensItsScreens()
    {
        var play = Play.OnMenu();
        // Signing out first means the next call starts from the signed-out state.
        Assert.Contains("GooglePlayGames: signed out", play.Run("call GooglePlayManager.OnGooglePlayLogoutButtonClick"));
        Assert.Equal("\"구글 플레이 로그아웃 성공함\"", play.Show("GooglePlayManager._messageText"));
        // One state per line for the two sign-in buttons. Signing in swaps them to "off\non", as
        // the test checks afterwards.
        Assert.Equal("on\noff", play.Show("GooglePlayManager.GPGSLogInOutButton"));

        // Opening the leaderboard while signed out only signs in. The board itself is not opened
        // by that call.
        string log = play.Run("call GooglePlayManager.OnGooglePlayGamesLeaderBoardUI");
        Assert.Contains("GooglePlayGames: signed in", log);
        Assert.DoesNotContain("leaderboard", log);
        Assert.Equal("\"Google Play Login Success\"", play.Show("GooglePlayManager._messageText"));
        Assert.Equal("off\non", play.Show("GooglePlayManager.GPGSLogInOutButton"));

        // Both of the other sign-in entry points are tried, each starting from a fresh sign-out.
        // Each must sign in and swap the buttons back.
        foreach (var signIn in new[] { "LigIne", "GooglePlayReActive" })
        {
            play.Run("call GooglePlayManager.OnGooglePlayLogoutButtonClick");
            Assert.Contains("GooglePlayGames: signed in", play.Run("call GooglePlayManager." + signIn));
            Assert.Equal("off\non", play.Show("GooglePlayManager.GPGSLogInOutButton"));
        }

        // Nothing has been reported yet, so the board has no score and all 14 achievements are
        // listed as not completed.
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: no score yet", play.Run("call GooglePlayManager.OnGooglePlayGamesLeaderBoardUI"));
        Assert.Equal(14, Count(play.Run("call GooglePlayManager.OnGooglePlayGamesAchievementUI"), ": not completed"));
        Assert.Equal("\"로그아웃 안됨\"", play.Show("GooglePlayManager._messageText"));
    }

    [Fact]
    public void CompletedAchievementIsNotReportedAgain()
    {
        var play = Play.OnMenu();
        // The first call reports achievement 3 in full and marks it completed.
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_03 reported 100%, completed", play.Run("call GooglePlayManager.ChallengeAchievementSet 3"));
        // Repeating achievement 3 and sending an endless score of 200 loads the 14 achievements,
        // but neither call reports anything.
        string again = play.Run("call GooglePlayManager.ChallengeAchievementSet 3", "call GooglePlayManager.EndelssAchievementSet 200");
        Assert.Contains("loaded 14 achievements", again);
        Assert.DoesNotContain("reported", again);
        Assert.Contains("YOUR_ACHIEVEMENT_ID_03: completed", play.Run("call GooglePlayManager.OnGooglePlayGamesAchievementUI"));
    }

    [Fact]
    public void SignedOutCallsReportNothing()
    {
        var play = Play.OnMenu();
        // While signed out, none of the three report calls may write any platform log line.
        play.Run("call GooglePlayManager.OnGooglePlayLogoutButtonClick");
        string log = play.Run("call GooglePlayManager.HighScoreReport 300", "call GooglePlayManager.EndelssAchievementSet 300",
            "call GooglePlayManager.ChallengeAchievementSet 6");
        Assert.DoesNotContain("GooglePlayGames", log);
        // After signing in again, the board and the achievement list show that nothing from the
        // signed-out calls was recorded.
        play.Run("call GooglePlayManager.LigIne");
        Assert.Contains("YOUR_LEADERBOARD_ID: no score yet", play.Run("call GooglePlayManager.OnGooglePlayGamesLeaderBoardUI"));
        Assert.Equal(14, Count(play.Run("call GooglePlayManager.OnGooglePlayGamesAchievementUI"), ": not completed"));
    }

    [Fact]
    public void GameCenterControlGoesThroughTheActivePlatform()
    {
        var play = Play.OnMenu();
        // The game is already signed in on the menu, so LogIn adds no new sign-in line.
        Assert.DoesNotContain("signed in", play.Run("call GameCenterControl.LogIn"));
        // GameCenterControl passes reports to the active platform under its own leaderboard id.
        // That board then shows 77 as the best score.
        Assert.Contains("score 77 reported to leaderboard CgkIhZCl-50eEAIQDw, best 77", play.Run("call GameCenterControl.HighScoreReport 77"));
        Assert.Contains("leaderboard CgkIhZCl-50eEAIQDw: best 77", play.Run("call GameCenterControl.LeaderBoardOpen"));
        // ShowAchievement prints one line for each of the 14 Google Play achievements.
        Assert.Equal(14, Count(play.Run("call GameCenterControl.ShowAchievement"), "GooglePlayGames: achievement "));
        // Its own achievement ids are not in the Google Play list: the platform refuses them.
        Assert.Contains("achievement CgkIhZCl50eEAIQAw refused", play.Run("call GameCenterControl.EndelssAchievementSet 120"));
        Assert.Contains("achievement CgkIhZCl50eEAIQBw refused", play.Run("call GameCenterControl.ChallengeAchievementSet 6"));

        // Once signed out, a new score is refused. Opening the board still logs the social state
        // line and keeps the best of 77 from before.
        play.Run("call GooglePlayManager.OnGooglePlayLogoutButtonClick");
        Assert.Contains("refused, not signed in", play.Run("call GameCenterControl.HighScoreReport 90"));
        string log = play.Run("call GameCenterControl.LeaderBoardOpen");
        Assert.Contains(" - Social:SingIn= True", log);
        Assert.Contains("best 77", log);
    }

    [Fact]
    public void ShareAsksForPermissionThenSharesTheScreenshot()
    {
        var play = Play.OnMenu();
        // The share text must equal entry 119 of the language table, which Show prints quoted.
        string text = play.Show("UniShare.ShareText");
        Assert.Equal("\"" + text + "\"", play.Show("LanguageManager.gameText[119]"));
        // Without permission, Share opens permission window 21 instead of the share sheet.
        Assert.DoesNotContain("Share sheet", play.Run("call UIManager.Share"));
        Assert.Equal("21", play.Show("UIManager.openWindow"));
        Assert.Equal("on", play.Show("UIManager.permissionWindow"));
        // The permission result has not arrived 0.15 s after the request. After 0.1 s more it is
        // granted and the sheet opens with the text and a screenshot.
        Assert.DoesNotContain("WRITE_EXTERNAL_STORAGE", play.Run("call PermissionRequest.Request", "wait 0.15"));
        string log = play.Run("wait 0.1");
        Assert.Contains("WRITE_EXTERNAL_STORAGE: Granted", log);
        Assert.Contains($"Share sheet: \"{text}\" with a screenshot", log);
        // With permission already granted, Share opens the sheet at once.
        Assert.Contains("Share sheet", play.Run("call UIManager.Share"));
    }

    [Fact]
    public void SharingNeverStartsWithoutPermission()
    {
        var play = Play.OnMenu();
        // "permission deny" makes the next request come back denied.
        play.Run("call UIManager.Share", "permission deny");
        string log = play.Run("call PermissionRequest.Request", "wait 0.3");
        Assert.Contains("Permission state: Denied", log);
        // The back button closes the permission window and clears openWindow to 0.
        play.Run("press UIManager.permissionBackButton");
        Assert.Equal("off", play.Show("UIManager.permissionWindow"));
        Assert.Equal("0", play.Show("UIManager.openWindow"));
        // Trying again reopens window 21. The log gathered over both tries must still hold no
        // share sheet.
        log += play.Run("call UIManager.Share", "call PermissionRequest.Request", "wait 0.3");
        Assert.Equal("21", play.Show("UIManager.openWindow"));
        Assert.DoesNotContain("Share sheet", log);
        // Two escape presses from the permission window end with the quit window open.
        play.Run("key escape", "key escape");
        Assert.Equal("on", play.Show("UIManager.quitWindow"));
    }

    [Fact]
    public void PinchZoomsTheMapAndLiftingScrollsAgain()
    {
        var play = Play.OnMenu();
        // Two touches 320 px apart start a pinch, and the scroll rect is disabled while it lasts.
        play.Run("call UIManager.MapOpen true", "touches 800 540 1120 540", "wait 0.1");
        Assert.Equal("False", play.Show("MapControl.mapScrollRect.enabled"));
        // Spreading the touches to 720 px apart scales the map to 1.4 and shows the mask image.
        play.Run("touches 600 540 1320 540", "wait 0.1");
        Assert.Equal("(1.4, 1.4, 1.4)", play.Show("MapControl.mapWorld.localScale"));
        Assert.Equal("on", play.Show("MapControl.mapMaskImage"));
        // An empty touch list ends the pinch, so scrolling comes back and the mask hides.
        play.Run("touches", "wait 0.1");
        Assert.Equal("True", play.Show("MapControl.mapScrollRect.enabled"));
        Assert.Equal("off", play.Show("MapControl.mapMaskImage"));
    }

    [Fact]
    public void ZoomStaysWithinItsBounds()
    {
        var play = Play.OnMenu();
        // Spreading straight from 320 px to 1720 px apart leaves the x scale at 1.
        play.Run("call UIManager.MapOpen true", "touches 800 540 1120 540", "wait 0.1", "touches 100 540 1820 540", "wait 0.1");
        Assert.Equal("1", play.Show("MapControl.mapWorld.localScale.x"));
        // After lifting, a new pinch that goes from 1520 px to 120 px apart also leaves the scale
        // at 1.
        play.Run("touches", "wait 0.1", "touches 200 540 1720 540", "wait 0.1", "touches 900 540 1020 540", "wait 0.1");
        Assert.Equal("1", play.Show("MapControl.mapWorld.localScale.x"));
        // Widening that same pinch to 1120 px apart gives 0.6.
        play.Run("touches 400 540 1520 540", "wait 0.1");
        Assert.Equal("0.6", play.Show("MapControl.mapWorld.localScale.x"));
    }
}
