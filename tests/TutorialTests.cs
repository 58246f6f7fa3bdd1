// The tutorial's three steps, its end and a crash in it.
using System.Linq;
using Xunit;

public class TutorialTests
{
    /// <summary>A first launch, in the tutorial's first step.</summary>
    static Play Tutorial()
    {
        // A new game, not started from the menu, is a first launch. After 5 s it is in the
        // tutorial, window 16.
        var play = new Play();
        play.Run("wait 5");
        return play;
    }

    static string Rails(Play play, int n) => play.Run(Enumerable.Repeat("contact rail", n).ToArray());

    /// <summary>Rides through every step and presses each release.</summary>
    static string AllSteps(Play play) =>
        Rails(play, 3) + play.Run("call GameManager.TutorialRelease") + Rails(play, 5) + play.Run("call GameManager.TutorialRelease")
        + Rails(play, 5) + play.Run("call GameManager.TutorialRelease");

    [Fact]
    public void FirstStepShowsTheReleaseAfterThreeRailsAndReleaseOpensTheNextPanel()
    {
        var play = Tutorial();
        Assert.Equal("16", play.Show("UIManager.openWindow"));
        Rails(play, 2);
        // Two rails are not enough. The release button appears on the third.
        Assert.Equal("off", play.Show("GameManager.tutorialReleaseButton"));
        Rails(play, 1);
        Assert.Equal("on", play.Show("GameManager.tutorialReleaseButton"));
        play.Run("call GameManager.TutorialRelease");
        // There is one tutorial panel per step, shown as in or out. After the first release, the
        // second panel is in and the go sign shows.
        Assert.Equal("out\nin\nout", play.Show("GameManager.tutorlalWindow"));
        Assert.Equal("off", play.Show("GameManager.tutorialReleaseButton"));
        Assert.Equal("on", play.Show("GameManager.tutorialGo"));
    }

    [Fact]
    public void ThirdReleaseSavesTheEndAndBlackMaskOffStartsTheRun()
    {
        var play = Tutorial();
        string log = AllSteps(play);
        // The third release reports achievement 00, saves TUTORIAL as -1 and turns the mask black,
        // with every panel out.
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_00 reported 100%", log);
        Assert.Equal("-1", play.Prefs("TUTORIAL"));
        Assert.Equal("{BlackOn=True}", play.Show("UIManager.blackMaskAnimator"));
        Assert.Equal("out\nout\nout", play.Show("GameManager.tutorlalWindow"));
        // Taking the mask off leaves the tutorial and starts a normal run in window 1.
        play.Run("wait 1", "call BlackMaskControl.BlackMaskOff");
        Assert.Equal("1", play.Show("UIManager.openWindow"));
        Assert.Equal("off", play.Show("GameManager.tutorialWindow"));
        Assert.Equal("True", play.Show("GameManager.gameStart"));
        Assert.Equal("{BlackOn=False}", play.Show("UIManager.blackMaskAnimator"));
    }

    [Fact]
    public void CrashInALaterStepBlacksOutAndRestartsTheTutorial()
    {
        var play = Tutorial();
        Rails(play, 3);
        play.Run("call GameManager.TutorialRelease", "contact land", "touch down", "wait 1", "contact crash", "wait 0.3");
        // Right after the crash in step 1 the dead rider shows but the mask has no state yet. It
        // turns black 0.15 s later.
        Assert.Equal("{}", play.Show("UIManager.blackMaskAnimator"));
        Assert.Equal("on", play.Show("PlayerControl.diePlayer"));
        play.Run("wait 0.15");
        Assert.Equal("{BlackOn=True}", play.Show("UIManager.blackMaskAnimator"));
        // Taking the mask off returns to step 0 with the first panel in.
        play.Run("call BlackMaskControl.BlackMaskOff", "wait 0.5");
        Assert.Equal("0", play.Show("GameManager.tutorial"));
        Assert.Equal("16", play.Show("UIManager.openWindow"));
        Assert.Equal("in\nout\nout", play.Show("GameManager.tutorlalWindow"));
        // The rider is back at the start, alive and free to ride.
        Assert.Equal("off", play.Show("PlayerControl.diePlayer"));
        Assert.Equal("position (0, 0.5, 0)", play.Show("PlayerControl.transform"));
        // The rider's rigidbody has no constraints left after the reset.
        Assert.Equal("None", play.Show("PlayerControl._rigidbody.constraints"));
    }

    [Fact]
    public void LaterStepsCountFourOfTheirOwnRailsNotTheLeftoverOfTheStepBefore()
    {
        var play = Tutorial();
        Rails(play, 3);
        foreach (int step in new[] { 1, 2 })
        {
            play.Run("call GameManager.TutorialRelease");
            // The count read right after a release must stay the same through the next rail.
            string count = play.Show("GameManager.tutorialNum");
            Rails(play, 1);
            Assert.Equal(count, play.Show("GameManager.tutorialNum"));
            Rails(play, 3);
            // Three more rails still leave the button off, and the fourth of the step's own rails
            // shows it.
            Assert.Equal("off", play.Show("GameManager.tutorialReleaseButton"));
            Rails(play, 1);
            Assert.Equal("on", play.Show("GameManager.tutorialReleaseButton"));
            Assert.Equal(step.ToString(), play.Show("GameManager.tutorial"));
        }
        // More rails once the button shows keep the count where it is.
        Rails(play, 1);
        // One more rail after the button shows leaves the count at 8.
        Assert.Equal("8", play.Show("GameManager.tutorialNum"));
    }

    [Fact]
    public void CrashInTheFirstStepIsAGameOver()
    {
        var play = Tutorial();
        play.Run("contact rail", "contact land", "touch down", "wait 1", "contact crash", "wait 1");
        // A crash in step 0 opens the game-over window, either window 3 or 4, with no black mask.
        Assert.Contains(play.Show("UIManager.openWindow"), new[] { "3", "4" });
        Assert.Equal("in", play.Show("GameManager.gameOverWindow[0]"));
        Assert.Equal("{}", play.Show("UIManager.blackMaskAnimator"));
    }
}
