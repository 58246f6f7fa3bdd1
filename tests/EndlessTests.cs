// The endless run; and its effects, the destroyer, the light, the step sound.
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class EndlessTests
{
    static GameManager Gm => GameManager.me;
    static Vector3 Rider => Gm.player.transform.position;
    /// <summary>
    /// Only active rail pieces count, sorted by x, so the first is the leftmost and Last() is the
    /// newest piece laid.
    /// </summary>
    static RailControl[] Rails() =>
        Engine.FindAll<RailControl>().Where(r => r.gameObject.activeInHierarchy).OrderBy(r => r.transform.position.x).ToArray();

    /// <summary>A run started from the menu, the rider on the first rail piece.</summary>
    static Play Riding()
    {
        var play = Play.OnMenu();
        play.Run("call GameManager.GameStart", "contact land");
        return play;
    }

    /// <summary>A launch past its tutorial, on the menu before the ad service has fetched its first video.</summary>
    static Play EarlyMenu()
    {
        var first = new Play();
        first.Run("wait 5");
        // Written to PlayerPrefs between the two launches, so the relaunch reads it and starts
        // past the tutorial.
        PlayerPrefs.SetInt("TUTORIAL", -1);
        var play = first.Restart();
        while (Engine.LoadedScene != "Game" || play.Show("UIManager.startCanvas[0]") != "in") play.Run("wait 0.05");
        return play;
    }

    /// <summary>A run from the menu that ends at distance score ~boost/7, down to the plain game over.</summary>
    static string RunTo(Play play, int boost) => play.Run("call GameManager.GameStart", "contact land", $"contact booster {boost}",
        "wait 1", "contact booster 0", "wait 0.2", "contact crash", "wait 1", "press UIManager.reviveNextButton", "press UIManager.gameOverNextButton");

    static void Near(Vector3 expected, Vector3 actual)
    {
        // xUnit rounds both doubles to 3 decimals, so the vectors must match within about 0.0005
        // in length.
        Assert.Equal(0, (expected - actual).magnitude, 3);
    }

    [Fact]
    public void GameStartOpensTheRunAndFetchesAVideo()
    {
        var play = EarlyMenu();
        Assert.Equal("0", play.Show("UIManager.openWindow"));
        Assert.False(Heyzap.HZIncentivizedAd.IsAvailable());
        int played = Gm.musicManager.played.Count;
        string log = play.Run("call GameManager.GameStart");
        Assert.Equal("1", play.Show("UIManager.openWindow"));
        Assert.Equal("in\nin", play.Show("UIManager.gameCanvas"));
        Assert.True(Gm.musicManager.isPlaying);
        Assert.Equal(played + 1, Gm.musicManager.played.Count);
        Assert.Equal("on", play.Show("GameManager.scoreLabel[0].gameObject"));
        Assert.Contains("Flurry event ENDLESS_MODE_START", log);
        Assert.Contains("AppsFlyer event endless_mode_start", log);
        // Game start is what made a rewarded video available here.
        Assert.True(Heyzap.HZIncentivizedAd.IsAvailable());
    }

    [Fact]
    public void RideSpeedsUpScoresDistanceAndLaysRails()
    {
        var play = Riding();
        var first = Rails().Single();
        play.Run("touch down", "wait 3");
        float v = Gm._playerControl._rigidbody.velocity.magnitude;
        Assert.InRange(v, 12f, 12.5f);
        play.Run("wait 0.1");
        // The label is the integer part of x divided by 7; for example, a rider at x 90.4 shows
        // "12".
        Assert.Equal($"\"{(int)Rider.x / 7}\"", play.Show("GameManager.scoreLabel[0]"));

        play.Run("contact rail");
        var rails = Rails();
        Assert.Equal(2, rails.Length);
        // Each new piece sits exactly 24 units after the previous one, and early pieces come from
        // kinds 0 to 4.
        Assert.Equal(first.transform.position.x + 24, rails[1].transform.position.x, 3);
        Assert.NotEqual(first.railNum, rails[1].railNum);
        Assert.InRange(rails[1].railNum, 0, 4);

        play.Run("contact railmaker");
        Assert.False(first.gameObject.activeSelf);
        Near(new Vector3(rails[1].transform.position.x, 0.5f), Gm._playerControl.revivePos);
    }

    [Fact]
    public void CoinFliesToTheCounterAndCounts()
    {
        var play = Riding();
        play.Run("contact coin");
        Assert.DoesNotContain(Gm.coinPool, c => c.activeSelf);
        Assert.Single(Gm.introCoinPool, c => c.activeSelf);
        Assert.Contains(Gm.coinSound, Gm._audioSource.played);
        play.Run("wait 0.2", "contact coingoal");
        Assert.Equal("\"1\"", play.Show("GameManager.coinLabel[0]"));
        Assert.Equal("124", play.Prefs("COIN"));
        Assert.Equal("1", play.Show("GameManager.curruntCoinCout"));
        Assert.DoesNotContain(Gm.introCoinPool, c => c.activeSelf);
    }

    [Fact]
    public void FlipsScoreDoubleOnACleanLandingSingleOnATiltedOne()
    {
        var play = Riding();
        // Two flips in the air show "+2"; a clean landing doubles them to 4.
        play.Run("touch down", "wait 1", "contact takeoff", "touch up", "wait 0.1", "contact flip", "contact flip");
        Assert.Equal("\"+2\"", play.Show("PlayerControl.plusScoreLabel"));
        play.Run("contact land");
        Assert.Equal("4", play.Show("GameManager.plusScore"));
        Assert.Equal("\"+4\"", play.Show("PlayerControl.landPlusScoreLabel"));

        // The second jump lands with the board still tilted (up.y strictly inside ±0.9), so its
        // single flip adds only 1, making 5.
        play.Run("contact takeoff", "touch down", "wait 0.3", "contact flip");
        Assert.InRange(Gm.player.transform.up.y, -0.9f, 0.9f);
        play.Run("contact land");
        Assert.Equal("5", play.Show("GameManager.plusScore"));

        play.Run("contact booster 20");
        Assert.Equal(new Vector2(20, 0), Gm._playerControl._rigidbody.velocity);
    }

    [Fact]
    public void CrashEndsTheRunWithScoresAndTheReviveOffer()
    {
        var play = Riding();
        play.Run("touch down", "wait 2", "contact rail", "touch up", "contact takeoff", "wait 0.1", "contact flip", "contact land", "wait 0.2");
        // The test reads the run score as Gm.score minus 123: the BEST_SCORE pref holds the larger
        // number and the labels show the smaller one.
        int score = Gm.score - 123;
        string log = play.Run("contact crash", "wait 1");
        Assert.Equal((score + 123).ToString(), play.Prefs("BEST_SCORE"));
        Assert.Equal($"\"{score}\"", play.Show("GameManager.bestScoreLabel"));
        // The distance label is the total minus the 2 trick points from the one doubled flip.
        Assert.Equal($"\"{score - 2}\"", play.Show("GameManager.distanceScoreLabel"));
        Assert.Equal("\"2\"", play.Show("GameManager.trickScoreLabel"));
        Assert.Equal("\"0\"", play.Show("GameManager.curruntCoinLabel"));
        Assert.Contains($"score {score} reported to leaderboard", log);
        Assert.Equal("4", play.Show("UIManager.openWindow"));
        Assert.Equal("in\nout\nin", play.Show("GameManager.gameOverWindow"));
        Assert.Equal("out\nout", play.Show("UIManager.gameCanvas"));
        play.Run("wait 1");
        // A second later the revive gauge shows a fractional fill, so it is draining.
        Assert.StartsWith("fill 0.", play.Show("GameManager.reviveGauge"));
    }

    [Fact]
    public void ReviveBringsTheRiderBackThenTheGaugeRunsOut()
    {
        var play = Riding();
        play.Run("touch down", "wait 2", "contact rail", "contact railmaker", "contact crash", "wait 1");
        Vector2 revivePos = Gm._playerControl.revivePos;
        // Reviving puts the rider back at the last saved revive position and reopens the run
        // window.
        play.Run("call HeyzapManager.ShowVideo 0");
        Assert.Equal(revivePos, (Vector2)Rider);
        Assert.Equal("1", play.Show("UIManager.openWindow"));
        Assert.Equal("True", play.Show("GameManager.gameStart"));
        Assert.Equal("out\nout\nout", play.Show("GameManager.gameOverWindow"));
        play.Run("contact land", "touch down", "wait 1");
        Assert.True(Rider.x > revivePos.x + 5);

        play.Run("contact crash", "wait 1");
        Assert.Equal("4", play.Show("UIManager.openWindow"));
        // Left alone, the gauge empties within 5.5 s and the revive offer gives way to window 3.
        play.Run("wait 5.5");
        Assert.Equal("3", play.Show("UIManager.openWindow"));
        Assert.Equal("in\nin\nout", play.Show("GameManager.gameOverWindow"));
    }

    [Fact]
    public void NextGoesBackToTheMenu()
    {
        var play = Riding();
        play.Run("contact crash", "wait 1", "press UIManager.reviveNextButton");
        Assert.Equal("3", play.Show("UIManager.openWindow"));
        play.Run("press UIManager.gameOverNextButton", "wait 1");
        Assert.Equal("0", play.Show("UIManager.openWindow"));
        Assert.Equal("out\nout\nout", play.Show("GameManager.gameOverWindow"));
        Assert.Equal("False", play.Show("GameManager.gameStart"));
        Near(new Vector3(0, 0.5f, 0), Rider);
        Assert.Single(Rails());
    }

    [Fact]
    public void CameraFollowsRisesZoomsScrollsAndShakes()
    {
        var play = Riding();
        var camera = Gm._cameraControl;
        // Parallax rate for each background layer; index 0 is not checked, since the loop starts
        // at 1.
        float[] rates = { 0, 0.02f, 0.06f, 0.1f, 0.14f, 0.18f, 0.22f, 0.3f, 0.25f };
        play.Run("touch down", "wait 2");
        float x = Gm._playerControl.cameraPos.position.x;
        Assert.Equal(Rider.x - 4, x, 3);
        Near(new Vector3(x + 6.4f, 7.5f, -10), camera.transform.position);
        Assert.Equal(7f, camera._camera.orthographicSize);
        // Each layer's expected offset is the negated camera target x times its rate, wrapped at
        // 60; for example, x 20 with rate 0.1 gives -2.
        for (int i = 1; i < 9; i++) Assert.Equal(-(x * rates[i] % 60), camera.back[i].localPosition.x, 3);

        play.Run("contact takeoff", "touch up");
        Gm.player.transform.position = new Vector3(Rider.x, 12, 0);
        play.Run("wait 0.1");
        // At height 12 the expected camera y is 7.5 + 12 - 8.5 = 11, and the expected zoom is 7 +
        // (12 - 5) × 0.5 = 10.5.
        Assert.Equal(7.5f + 12 - 8.5f, camera.transform.position.y, 3);
        Assert.Equal(7 + (12 - 5) * 0.5f, camera._camera.orthographicSize, 3);

        Gm.player.transform.position = new Vector3(Rider.x, 0.5f, 0);
        play.Run("contact land", "contact crash", "wait 0.1");
        Vector3 follow = new Vector3(Gm._playerControl.cameraPos.position.x + 6.4f, 7.5f, -10);
        // Right after the crash the camera is off its follow point (the shake), and a second later
        // it is back on it.
        Assert.NotEqual(follow, camera.transform.position);
        play.Run("wait 1");
        Near(follow, camera.transform.position);
    }

    [Fact]
    public void EffectsSwitchOffDestroyerHidesACoinLightFadesStepSounds()
    {
        var play = new Play();
        while (Engine.LoadedScene != "Game") play.Run("wait 0.05");
        play.Run("wait 0.05");
        string intensity = play.Show("Light.intensity");
        // Show returns text, so the invariant culture keeps the decimal point; a value strictly
        // between the bounds means the light is mid-fade.
        Assert.InRange(float.Parse(intensity, System.Globalization.CultureInfo.InvariantCulture), 0.01f, 6.99f);
        play.Run("call UIManager.Pause", "wait 0.1");
        Assert.Equal(intensity, play.Show("Light.intensity"));
        play.Run("call UIManager.TimeScaleReset", "wait 3");
        // After resuming and 3 s more, every light script object has been destroyed.
        Assert.Empty(Engine.FindAll<lightScript>());

        play = Riding();
        play.Run("contact coin");
        Assert.Equal("on", play.Show("PlayerColliderControl.coinEffect[0]"));
        play.Run("wait 0.2", "contact coingoal");
        Assert.Equal("on", play.Show("GameManager.coinCollectEffect[0]"));
        play.Run("wait 0.6");
        Assert.Equal("off\noff", play.Show("PlayerColliderControl.coinEffect"));
        Assert.Equal("off\noff\noff", play.Show("GameManager.coinCollectEffect"));

        play.Run("contact rail");
        Assert.Single(Gm.coinPool, c => c.activeSelf);
        play.Run("contact destroyer");
        Assert.DoesNotContain(Gm.coinPool, c => c.activeSelf);

        play.Run("call PlayerAnimationControl.Step");
        Assert.Equal(Gm.stepSound, Gm._playerControl.boardSound.played.Last());
    }

    // Rules the run rests on.

    [Fact]
    public void DistanceScoreOnlyRatchetsUpAndFlipsScoreOnlyAheadOfTheLastScoredX()
    {
        var play = Riding();
        play.Run("touch down", "wait 2", "touch up", "wait 0.2");
        int dis = Gm.disScore;
        // Boosting backwards puts the rider behind the furthest distance reached, yet disScore and
        // the label keep their peak.
        play.Run("contact booster -20", "wait 0.5", "wait 0.2");
        Assert.True((int)Rider.x / 7 + 123 < dis);
        Assert.Equal(dis, Gm.disScore);
        Assert.Equal($"\"{dis - 123}\"", play.Show("GameManager.scoreLabel[0]"));

        play.Run("contact booster 0", "contact takeoff", "wait 0.1", "contact flip", "contact land");
        Assert.Equal("2", play.Show("GameManager.plusScore"));
        // A flip behind the x where flips last scored earns nothing, so the total stays 2.
        play.Run("contact takeoff", "wait 0.1", "contact flip");
        Assert.Equal("0", play.Show("PlayerControl.plusScore"));
        play.Run("contact land");
        Assert.Equal("2", play.Show("GameManager.plusScore"));
    }

    [Fact]
    public void ThreeRevivesAtMost()
    {
        var play = Riding();
        // Each of the first three crashes offers a revive, and each accepted video raises the
        // revive count by one.
        for (int i = 1; i <= 3; i++)
        {
            play.Run("contact crash", "wait 1");
            Assert.Equal("4", play.Show("UIManager.openWindow"));
            play.Run("call HeyzapManager.ShowVideo 0", "contact land");
            Assert.Equal(i.ToString(), play.Show("GameManager.revive"));
        }
        Assert.Equal("True", play.Show("GameManager.noRevive"));
        play.Run("contact crash", "wait 1");
        // A video is ready, yet after three revives the crash skips the offer and goes straight to
        // window 3.
        Assert.True(Heyzap.HZIncentivizedAd.IsAvailable());
        Assert.Equal("3", play.Show("UIManager.openWindow"));
        // Showing a video now neither revives nor restarts the run.
        play.Run("call HeyzapManager.ShowVideo 0");
        Assert.Equal("3", play.Show("GameManager.revive"));
        Assert.Equal("False", play.Show("GameManager.gameStart"));
    }

    [Fact]
    public void ReviveOfferNeedsAReadyVideo()
    {
        var play = EarlyMenu();
        // The video fetched at game start is used up before the crash, so none is ready when the
        // rider falls.
        play.Run("call GameManager.GameStart", "call HeyzapManager.ShowVideo 1");
        Assert.False(Heyzap.HZIncentivizedAd.IsAvailable());
        play.Run("contact land", "contact crash", "wait 0.85");
        Assert.Equal("3", play.Show("UIManager.openWindow"));
        Assert.Equal("in\nin\nout", play.Show("GameManager.gameOverWindow"));
    }

    [Fact]
    public void BestScoreOnlyRisesAndTheHighestEndlessTierIsReported()
    {
        var play = Play.OnMenu();
        // Boost 345 for about a second gives a distance score of about 345 / 7 ≈ 49, below any
        // achievement tier.
        string log = RunTo(play, 345);
        Assert.Equal("\"49\"", play.Show("GameManager.bestScoreLabel"));
        Assert.DoesNotContain("achievement", log);

        // 352 / 7 ≈ 50, stored as 50 + 123 = 173, which reaches the first tier.
        log = RunTo(play, 352);
        Assert.Equal("173", play.Prefs("BEST_SCORE"));
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_01 reported", log);

        // A lower run (73 / 7 ≈ 10) leaves the stored best at 173 and the best label at 50, but
        // still reports that run's own score of 50 to the leaderboard.
        log = RunTo(play, 73);
        Assert.Equal("173", play.Prefs("BEST_SCORE"));
        Assert.Equal("\"50\"", play.Show("GameManager.bestScoreLabel"));
        Assert.Equal("\"10\"", play.Show("GameManager.distanceScoreLabel"));
        Assert.Contains("score 50 reported", log);

        // 7003 / 7 = 1000, stored as 1123; only the highest tier passed is reported, not the ones
        // below it.
        log = RunTo(play, 7003);
        Assert.Equal("1123", play.Prefs("BEST_SCORE"));
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_05 reported", log);
        Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID_04", log);
        Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID_02", log);
    }

    [Fact]
    public void RailsFarOutComeFromTheLastKindsNeverTheSameTwice()
    {
        var play = Riding();
        play.Run("contact booster 1500", "wait 1", "contact booster 0", "wait 0.2");
        // Distance score past 190 is what moves rail choice to the far-out kinds, 18 to 22.
        Assert.True(Gm.disScore - 123 > 190);
        for (int i = 0; i < 15; i++)
        {
            var last = Rails().Last();
            play.Run("contact rail", "contact railmaker");
            var next = Rails().Last();
            Assert.Equal(last.transform.position.x + 24, next.transform.position.x, 3);
            // A piece never repeats the kind before it, even within that narrow range.
            Assert.NotEqual(last.railNum, next.railNum);
            Assert.InRange(next.railNum, 18, 22);
        }
    }

    [Fact]
    public void InterstitialShowsOnceTheCountPasses3Or4AndNeverWithNoAds()
    {
        var play = Play.OnMenu();
        string Next() => RunTo(play, 20);
        int Shown(string log) => log.Split("Heyzap interstitial ad shown").Length - 1;
        // Neither of the first two game overs shows an interstitial, and the next two show exactly
        // one between them.
        Assert.Equal(0, Shown(Next() + Next()));
        Assert.Equal(1, Shown(Next() + Next()));

        // Throws unless the store initialized with this product available; otherwise it makes the
        // listener deliver the purchase.
        UnityPurchasing.Controller.CompletePaidPurchase("skater_iap_10");
        int count = Gm._heyzapManager.interstitialCount;
        string log = Next();
        Assert.DoesNotContain("Interstitial", log);
        Assert.DoesNotContain("interstitial", log);
        // After the purchase a game over neither shows an interstitial nor advances the count.
        Assert.Equal(count, Gm._heyzapManager.interstitialCount);
    }
}
