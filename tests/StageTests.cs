// Stage mode on the world map.
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
    /// <summary>
    /// Index of the last stage in each of the six lands. Land 0 has 12 stages, so its last is 11,
    /// which matches the "0 / 12" label. Land 4 has 4 stages, so its last is 3.
    /// </summary>
    static readonly int[] Last = { 11, 10, 5, 7, 3, 9 };

    /// <summary>A game on the menu with these records saved, as if edited into the prefs file.</summary>
    static Play Saved(params (string key, int value)[] prefs)
    {
        var play = Play.OnMenu();
        // The records are written after the first game has loaded. The game is then restarted so
        // that it starts from these saved values.
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        play = play.Restart();
        play.Run("wait 5");
        return play;
    }

    /// <summary>
    /// Turns the land's window and map on directly, then opens window 12, which is the map window
    /// id checked in the tests.
    /// </summary>
    static void OpenLand(Play play, int land) => play.Run("call UIManager.MapOpen true",
        $"set StageManager.landWindow[{land}] on", $"set StageManager.landMap[{land}] on", "call UIManager.OpenWindowSet 12");

    /// <summary>
    /// Clicks the stage and waits out the fade. BlackMaskOff then starts the run (it sets
    /// gameStart, as the crash test shows), and the first land contact follows. The log of all of
    /// this is returned.
    /// </summary>
    static string StartStage(Play play, int stage) =>
        play.Run($"call StageManager.StageStartClick {stage}", "wait 0.5", "call BlackMaskControl.BlackMaskOff", "wait 0.5", "contact land");

    /// <summary>Rolls a little, lets go, then jumps, turns and lands level.</summary>
    static void Trick(Play play, int flips) =>
        play.Run(new[] { "touch down", "wait 0.3", "touch up", "contact takeoff", "wait 0.1" }
            .Concat(Enumerable.Repeat("contact flip", flips)).Concat(new[] { "contact land", "wait 1" }).ToArray());

    /// <summary>
    /// The goal contact plus 3 s lets the clear screen and the saved records settle. The log is
    /// returned so achievement reports can be checked.
    /// </summary>
    static string Goal(Play play) => play.Run("contact goal", "wait 3");

    static string BackToMap(Play play) => play.Run("press UIManager.stageClearBackButton", "wait 0.7", "call BlackMaskControl.BlackMaskOff");

    /// <summary>
    /// The first coin label is quoted, so the quotes are trimmed before parsing.
    /// </summary>
    static int Coins(Play play) => int.Parse(play.Show("GameManager.coinLabel[0]").Trim('"'));

    [Fact]
    public void MapShowsTheFirstStageOpenAndTheRestLocked()
    {
        var play = Play.OnMenu();
        OpenLand(play, 0);
        Assert.Equal("12", play.Show("UIManager.openWindow"));
        // On a fresh save, land 0 shows 0 of its 12 stages cleared and land 4 shows 0 of 4.
        Assert.Equal("\"0 / 12\"", play.Show("StageManager.mapClearStageNumLabel[0]"));
        Assert.Equal("\"0 / 4\"", play.Show("StageManager.mapClearStageNumLabel[4]"));
        var masks = play.Show("StageManager.mapFlagMask_0").Split('\n');
        // Only stage 0's flag is unmasked, and the other 11 are locked.
        Assert.Equal(new[] { "off" }.Concat(Enumerable.Repeat("on", 11)), masks);
        Assert.EndsWith(play.Show("StageManager.stageOnColor[0]"), play.Show("StageManager.stageButtonImage_0[0]"));
        Assert.EndsWith(play.Show("StageManager.stageOffColor[0]"), play.Show("StageManager.stageButtonImage_0[1]"));
        Assert.Equal("on", play.Show("StageManager.mapLocalPos[0].gameObject"));
        Assert.EndsWith(play.Show("StageManager.starOffColor"), play.Show("StageManager.mapStar_0[0]"));
    }

    [Fact]
    public void StageStartSetsTheCityAndPlacesItsPiece()
    {
        var play = Play.OnMenu();
        OpenLand(play, 0);
        // Stage -1 has no stage behind it, so the coming-soon panel and the warning sound appear
        // instead of a start.
        play.Run("call StageManager.StageStartClick -1");
        Assert.Equal("on", play.Show("StageManager.comingSoon"));
        Assert.EndsWith("GameManager.warningSound", play.Show("GameManager._audioSource.played"));

        string city = play.Show("StageManager.cityName_0[0]"), stars = play.Show("StageManager.cityStarScore_0[0]");
        string log = StartStage(play, 0);
        Assert.Contains($"Flurry event STAGE_{city}_START", log);
        Assert.Contains($"stage_mode_start=stage_{city}", log);
        Assert.Equal($"\"{city}\"", play.Show("StageManager.cityName[0]"));
        Assert.Equal(play.Show("StageManager.cityFlag_0[0]"), play.Show("StageManager.cityFlag.sprite"));
        // The city star score holds two two-digit thresholds, for two stars and then for three.
        // For example, "0510" gives 5 and 10; int.Parse drops the leading zeros, so the values
        // read "5\n10".
        Assert.Equal($"{int.Parse(stars.Substring(0, 2))}\n{int.Parse(stars.Substring(2, 2))}", play.Show("StageManager.starScoreNum"));
        Assert.Equal(play.Show("StageManager.cityColorNum_0[0]"), play.Show("GameManager.railColorNum"));
        Assert.Equal("on", play.Show("StageManager.cityBack[0]"));
        // Stage 0's rail piece from the first pool is enabled and placed at x 3.
        Assert.Equal("on", play.Show("GameManager.stageRailPool[0].stageRailPool[0]"));
        Assert.Equal("position (3, 0, 0)", play.Show("GameManager.stageRailPool[0].stageRailPool[0].transform"));
        // Window 1 is the run. In stage mode it shows the stage score label and the left flag
        // instead of the normal score.
        Assert.Equal("1", play.Show("UIManager.openWindow"));
        Assert.Equal("on", play.Show("GameManager.stageScoreLabel[0].gameObject"));
        Assert.Equal("off", play.Show("GameManager.scoreLabel[0].gameObject"));
        Assert.Equal("on", play.Show("GameManager.leftFlag"));
        Assert.Equal("on", play.Show("GameManager.starGaugeBox"));
    }

    [Fact]
    public void TricksFillTheStarGaugeAndLightItsStars()
    {
        var play = Play.OnMenu();
        OpenLand(play, 0);
        StartStage(play, 0); // thresholds 5 and 10
        string lit = play.Show($"GameManager.railColor[{play.Show("GameManager.railColorNum")}]");
        Trick(play, 3);
        Assert.Equal("\"6\"", play.Show("GameManager.stageScoreLabel[0]"));
        // The gauge fill is score over the three-star threshold, so 6 / 10 gives 0.6. The first
        // gauge star takes the rail colour because 6 reaches the two-star threshold of 5.
        Assert.StartsWith("fill 0.6,", play.Show("GameManager.starGauge"));
        Assert.EndsWith(lit, play.Show("GameManager.starGaugeImage[0]"));
        Assert.DoesNotContain(lit, play.Show("GameManager.starGaugeImage[1]"));
        Trick(play, 2);
        // The second trick brings the score to at least 10. The fill stops at 1, and the second
        // gauge star and its effect come on.
        Assert.StartsWith("fill 1,", play.Show("GameManager.starGauge"));
        Assert.EndsWith(lit, play.Show("GameManager.starGaugeImage[1]"));
        Assert.Equal("on", play.Show("GameManager.starEffect[2].gameObject"));
    }

    [Fact]
    public void GoalClearsTheStageWithStarsCoinsAndTheNextStageOpen()
    {
        var play = Play.OnMenu();
        OpenLand(play, 0);
        StartStage(play, 0);
        Trick(play, 3); // 6: two stars
        string camera = play.Show("CameraControl.transform"), rider = play.Show("GameManager.playerTransform");
        // After camerastop the camera holds still while the rider keeps moving, and the left flag
        // turns off.
        play.Run("contact camerastop", "touch down", "wait 0.5");
        Assert.Equal("off", play.Show("GameManager.leftFlag"));
        Assert.Equal(camera, play.Show("CameraControl.transform"));
        Assert.NotEqual(rider, play.Show("GameManager.playerTransform"));
        int coins = Coins(play);
        Goal(play);
        // CLEAR_STAGE_0 keeps the index of the highest cleared stage, so clearing stage 0 saves 0.
        Assert.Equal("0", play.Prefs("CLEAR_STAGE_0"));
        // Each earned star gets its own key. The third is never set because 6 is below 10, and
        // Prefs gives null for a missing key.
        Assert.Equal(new[] { "1", "1", null }, new[] { 0, 1, 2 }.Select(i => play.Prefs("STAR_0_0_" + i)));
        Assert.Equal("on\non\noff", play.Show("StageManager.starOn"));
        // Two new stars pay 100 coins each, so 200 in all.
        Assert.Equal(coins + 200, Coins(play));
        Assert.Equal("\"5\"\n\"10\"", play.Show("StageManager.stageStarCountLabel"));
        Assert.Equal("on", play.Show("StageManager.nextButton"));
        // Window 14 is the clear screen. The map unlocks stage 1 and counts 1 of 12.
        Assert.Equal("14", play.Show("UIManager.openWindow"));
        Assert.Equal("off", play.Show("StageManager.mapFlagMask_0[1]"));
        Assert.Equal("\"1 / 12\"", play.Show("StageManager.mapClearStageNumLabel[0]"));
        Assert.EndsWith(play.Show("StageManager.stageOnColor[0]"), play.Show("StageManager.mapStar_0[1]"));
        Assert.EndsWith(play.Show("StageManager.starOffColor"), play.Show("StageManager.mapStar_0[2]"));
    }

    [Fact]
    public void NextStageCrashRestartAndBackToTheMap()
    {
        var play = Play.OnMenu();
        OpenLand(play, 0);
        StartStage(play, 0);
        Goal(play);
        // NextStageStart moves to stage 1, with that city's event, rail colour and rail piece.
        string log = play.Run("call StageManager.NextStageStart", "wait 0.7", "call BlackMaskControl.BlackMaskOff", "wait 0.5");
        Assert.Contains($"STAGE_{play.Show("StageManager.cityName_0[1]")}_START", log);
        Assert.Equal("1", play.Show("StageManager.stageNum"));
        Assert.Equal(play.Show("StageManager.cityColorNum_0[1]"), play.Show("GameManager.railColorNum"));
        Assert.Equal("on", play.Show("GameManager.stageRailPool[0].stageRailPool[1]"));
        Assert.Equal("1", play.Show("UIManager.openWindow"));

        play.Run("contact land", "touch down", "wait 0.5", "contact crash", "wait 0.3");
        // Just after the crash the mask has not gone black yet. It turns black 0.2 s later, with
        // the run stopped.
        Assert.Equal("{BlackOn=False}", play.Show("UIManager.blackMaskAnimator"));
        play.Run("wait 0.2");
        Assert.Equal("{BlackOn=True}", play.Show("UIManager.blackMaskAnimator"));
        Assert.Equal("False", play.Show("GameManager.gameStart"));
        // Taking the mask off restarts stage 1 itself, with the rider back at the start.
        play.Run("call BlackMaskControl.BlackMaskOff");
        Assert.Equal("True", play.Show("GameManager.gameStart"));
        Assert.Equal("1", play.Show("StageManager.stageNum"));
        Assert.Equal("position (0, 0.5, 0)", play.Show("GameManager.playerTransform"));

        // The restarted run needs its land contact before the goal. Back on the map, land 0 now
        // counts 2 cleared.
        play.Run("contact land");
        Goal(play);
        BackToMap(play);
        Assert.Equal("12", play.Show("UIManager.openWindow"));
        Assert.Equal("on", play.Show("StageManager.landWindow[0]"));
        Assert.Equal("on", play.Show("StageManager.mapWIndow"));
        Assert.Equal("\"2 / 12\"", play.Show("StageManager.mapClearStageNumLabel[0]"));
    }

    [Fact]
    public void StageOpensOnlyAfterTheOneBeforeAndTheRecordNeverDrops()
    {
        var play = Saved(("CLEAR_STAGE_0", 2));
        OpenLand(play, 0);
        // A saved record of 2 opens stages 0 to 3, so the count is the record plus one: 3 of 12.
        // Stage 4 is still masked.
        Assert.Equal("\"3 / 12\"", play.Show("StageManager.mapClearStageNumLabel[0]"));
        Assert.Equal("off\non", play.Show("StageManager.mapFlagMask_0[3]") + "\n" + play.Show("StageManager.mapFlagMask_0[4]"));
        string mask = play.Show("UIManager.blackMaskAnimator");
        // Clicking locked stage 4 only plays the click sound. No fade starts and the map stays
        // open.
        play.Run("call StageManager.StageStartClick 4", "wait 1");
        Assert.Equal(mask, play.Show("UIManager.blackMaskAnimator"));
        Assert.EndsWith("GameManager.clickSound", play.Show("GameManager._audioSource.played"));
        Assert.Equal("12", play.Show("UIManager.openWindow"));

        StartStage(play, 1);
        Goal(play);
        // Clearing stage 1 again leaves the record at 2, since it only rises. Stage 4 therefore
        // stays locked.
        Assert.Equal("2", play.Prefs("CLEAR_STAGE_0"));
        Assert.Equal("on", play.Show("StageManager.mapFlagMask_0[4]"));
        BackToMap(play);
        StartStage(play, 3);
        Goal(play);
        // Clearing stage 3 raises the record to 3, unlocks stage 4 and counts 4 of 12.
        Assert.Equal("3", play.Prefs("CLEAR_STAGE_0"));
        Assert.Equal("off", play.Show("StageManager.mapFlagMask_0[4]"));
        Assert.Equal("\"4 / 12\"", play.Show("StageManager.mapClearStageNumLabel[0]"));
    }

    [Fact]
    public void StarsCountAgainstBothThresholdsAndPayOnlyOnce()
    {
        var play = Play.OnMenu();
        OpenLand(play, 0);
        // Stage 0 asks 5 for two stars and 10 for three; each new star pays 100 coins.
        foreach (var (flips, stars, paid) in new[] { (2, "on\noff\noff", 100), (3, "on\non\noff", 100), (5, "on\non\non", 100), (0, "on\non\non", 0) })
        {
            // Each round pays only for stars not saved before. For example, the second round's 6
            // adds only the second star, so it pays 100. The last round, with no flips, adds
            // nothing.
            int coins = Coins(play);
            StartStage(play, 0);
            if (flips > 0) Trick(play, flips);
            Goal(play);
            Assert.Equal(stars, play.Show("StageManager.starOn"));
            Assert.Equal(coins + paid, Coins(play));
            BackToMap(play);
        }
        // After all four rounds, every one of the three star keys for stage 0 is saved.
        Assert.Equal(new[] { "1", "1", "1" }, new[] { 0, 1, 2 }.Select(i => play.Prefs("STAR_0_0_" + i)));
    }

    [Fact]
    public void LastStageOfEachLandHasNoNextButtonAndReportsTheLandAchievement()
    {
        // Each land's record is set to one below its last stage, so the last stage is open and not
        // yet cleared.
        var play = Saved(Enumerable.Range(0, 6).Select(land => ("CLEAR_STAGE_" + land, Last[land] - 1)).ToArray());
        for (int land = 0; land < 6; land++)
        {
            OpenLand(play, land);
            StartStage(play, Last[land]);
            string log = Goal(play);
            // The land achievement id is 8 plus the land number, written as two digits: land 0
            // gives 08 and land 5 gives 13.
            Assert.Contains($"achievement YOUR_ACHIEVEMENT_ID_{8 + land:00} reported", log);
            Assert.Equal("off", play.Show("StageManager.nextButton"));
            // Once the last stage is cleared, the land's map marker is hidden and the record
            // equals that last index.
            Assert.Equal("off", play.Show($"StageManager.mapLocalPos[{land}].gameObject"));
            Assert.Equal(Last[land].ToString(), play.Prefs("CLEAR_STAGE_" + land));
            BackToMap(play);
            // The land's own back button leaves its map before the next land is opened.
            play.Run($"press UIManager.mapBackButton[{land}]");
        }
    }

    [Fact]
    public void TenAndTwentyClearedStagesReportAchievementsSixAndSeven()
    {
        // Land 0 up to stage 6 and land 1 stage 0: 8 cleared.
        var play = Saved(("CLEAR_STAGE_0", 6), ("CLEAR_STAGE_1", 0));
        OpenLand(play, 0);
        StartStage(play, 7);
        // Clearing stage 7 makes 9 cleared stages, one short of 10, so achievement 6 is not
        // reported.
        Assert.DoesNotContain("ACHIEVEMENT_ID_06", Goal(play));
        play.Run("call StageManager.NextStageStart", "wait 0.7", "call BlackMaskControl.BlackMaskOff", "wait 0.5", "contact land");
        // Stage 8 makes 10 cleared stages, which reports achievement 6.
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_06 reported", Goal(play));

        PlayerPrefs.SetInt("CLEAR_STAGE_1", 9); // 19 cleared
        play = play.Restart();
        play.Run("wait 5");
        OpenLand(play, 0);
        StartStage(play, 9);
        // Stage 9 of land 0 brings the total from 19 to 20, which reports achievement 7.
        // Achievement 6 is not reported again.
        string log = Goal(play);
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_07 reported", log);
        Assert.DoesNotContain("ACHIEVEMENT_ID_06", log);
    }
}
