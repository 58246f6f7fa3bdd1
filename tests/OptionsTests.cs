// Options, language, seasonal theme, pause, back key, windows, links and maintenance calls.
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionsTests
{
    /// <summary>
    /// Returns the open-window index as printed text, so callers compare it with strings such as
    /// "0".
    /// </summary>
    static string Window(Play play) => play.Show("UIManager.openWindow");

    /// <summary>
    /// Leaves a run in progress: it starts the game from the menu, feeds a landing contact and a
    /// touch, then waits a second.
    /// </summary>
    static Play InRun()
    {
        var play = Play.OnMenu();
        play.Run("call GameManager.GameStart", "contact land", "touch down", "wait 1");
        return play;
    }

    [Fact]
    public void SoundAndMusicOffAreSavedMutedAndKeptOverARestart()
    {
        var play = Play.OnMenu();
        // One call to each toggle from the menu leaves both settings stored as 0.
        play.Run("call UIManager.SoundOnOff", "call UIManager.MusicOnOff");
        Assert.Equal("0", play.Prefs("SOUND_ON"));
        Assert.Equal("0", play.Prefs("MUSIC_ON"));
        // Restart keeps the data folder, so the muted state seen below must come back from prefs;
        // the wait of 5 s lets the start scene hand over to the game.
        play = play.Restart();
        play.Run("wait 5");
        Assert.Equal("UIManager.soundOffSprite", play.Show("UIManager.soundOnOff.sprite"));
        Assert.Equal("UIManager.musicOffSprite", play.Show("UIManager.musicOnOff.sprite"));
        Assert.Equal("True", play.Show("GameManager.musicManager.mute"));
        Assert.Equal("True", play.Show("GameManager._audioSource.mute"));
        Assert.Equal("True", play.Show("UIManager._audioSource[1].mute"));
        Assert.Equal("off", play.Show("UIManager.soundBox"));
        // Turning sound back on unmutes the effects source, shows the sound box and plays exactly
        // one toggle sound.
        play.Run("call UIManager.SoundOnOff");
        Assert.Equal("False", play.Show("GameManager._audioSource.mute"));
        Assert.Equal("on", play.Show("UIManager.soundBox"));
        Assert.Equal("1", play.Show("UIManager.toggleAudio.played.Count"));
    }

    [Fact]
    public void KoreanRelabelsEverythingAndTheNextLoadingFollows()
    {
        var play = Play.OnMenu();
        // Language 9 is stored under LANGUAGE and selects the Korean column, font slot 9 and
        // language button 9.
        play.Run("call LanguageManager.LanguageSet 9");
        Assert.Equal("9", play.Prefs("LANGUAGE"));
        Assert.Equal("\"SKATER에서 같이 스케이트 타요!\"", play.Show("LanguageManager.gameText[119]"));
        Assert.Equal("SKATER에서 같이 스케이트 타요!", play.Show("GameManager._unishare.ShareText"));
        // City names come from the same string table, so the first city's label equals entry 0
        // with its quotes removed.
        Assert.Equal(play.Show("LanguageManager.gameText[0]").Trim('"'), play.Show("StageManager.cityName_0[0]"));
        Assert.Equal("LanguageManager.font[9]", play.Show("LanguageManager.gameText[60].font"));
        Assert.Equal("LanguageManager.font[9]", play.Show("LanguageManager.fontChangeText[0].font"));
        // The chosen language's button text is at full alpha and the others at half, while the
        // button images are the reverse: 0.5 alpha for the chosen one, 1 for the rest.
        Assert.Equal("RGBA(1, 1, 1, 1)", play.Show("LanguageManager.languageButtonText[9].color"));
        Assert.Equal("RGBA(1, 1, 1, 0.5)", play.Show("LanguageManager.languageButtonText[0].color"));
        Assert.EndsWith("0.5)", play.Show("LanguageManager.languageButton[9]"));
        Assert.EndsWith(", 1)", play.Show("LanguageManager.languageButton[0]"));
        // Korean shows both objects of the first share-button group and hides both of the second.
        Assert.Equal("on\non", play.Show("LanguageManager.facebookButton"));
        Assert.Equal("off\noff", play.Show("LanguageManager.weiboButton"));
        // After a restart with an English system language, the loading label 1.3 s in still
        // follows the saved language 9 and uses the start scene's own font 9.
        play = play.Restart();
        play.Run("wait 1.3");
        Assert.Equal("\"로딩중..\"", play.Show("StartSceneManager.loadingLabel"));
        Assert.Equal("StartSceneManager.font[9]", play.Show("StartSceneManager.loadingLabel.font"));
    }

    [Fact]
    public void EachLanguageTakesItsColumnFontAndSize()
    {
        var play = Play.OnMenu();
        // The CSV the game reads supplies the expected text: every gameText entry must equal its
        // row's cell in the chosen column, wrapped in quotes.
        var data = CSVReader.Read("StringData");
        // Each tuple is (language number, CSV column, font size); the two Chinese columns use size
        // 12 and English uses 14.
        foreach (var (num, column, size) in new[] { (6, "CN_S", 12), (7, "CN_T", 12), (0, "EN", 14) })
        {
            play.Run("call LanguageManager.LanguageSet " + num);
            Assert.Equal(string.Join("\n", data.Select(row => $"\"{row[column]}\"")), play.Show("LanguageManager.gameText"));
            Assert.Equal("LanguageManager.font[" + num + "]", play.Show("LanguageManager.gameText[119].font"));
            Assert.Equal(size.ToString(), play.Show("LanguageManager.gameText[119].fontSize"));
            Assert.Equal(size.ToString(), play.Show("LanguageManager.fontChangeText[0].fontSize"));
            // Only language 6 shows the first button of the second share group and hides the first
            // of the other; languages 7 and 0 do the opposite.
            Assert.Equal(num == 6 ? "on" : "off", play.Show("LanguageManager.weiboButton[0]"));
            Assert.Equal(num == 6 ? "off" : "on", play.Show("LanguageManager.facebookButton[0]"));
        }
    }

    [Fact]
    public void SeasonalOffSavesSwapsButtonsRecoloursAndResetsTheRun()
    {
        var play = InRun();
        // Switched off from the seasonal theme, the game draws an ordinary theme in 0..7 and
        // stores HALLOWEEN as 0.
        play.Run("call GameManager.HaloweenOnOff");
        int theme = int.Parse(play.Show("GameManager.railColorNum"));
        Assert.InRange(theme, 0, 7);
        Assert.Equal("0", play.Prefs("HALLOWEEN"));
        Assert.Equal("on\noff", play.Show("GameManager.halloweenOnOffButton"));
        // The theme number indexes the music, rail, light and middle colour arrays, and each
        // checked element must carry the entry at that index.
        Assert.Equal("GameManager.gameMusic[" + theme + "]", play.Show("GameManager.musicManager.clip"));
        string rail = play.Show("GameManager.railColor[" + theme + "]");
        Assert.Equal(rail, play.Show("GameManager.uiImage[0].color"));
        Assert.Equal(rail, play.Show("GameManager.startRail[0].color"));
        Assert.Equal(play.Show("GameManager.lightColor[" + theme + "]"), play.Show("ShopManager.hairSelectBox[0].color"));
        Assert.Equal(play.Show("GameManager.middleColor[" + theme + "]"), play.Show("GameManager.middleColorImage[0].color"));
        // The switch also ends the run in progress: window 0, gameStart False and the rider back
        // at (0, 0.5, 0).
        Assert.Equal("0", Window(play));
        Assert.Equal("False", play.Show("GameManager.gameStart"));
        Assert.Equal("position (0, 0.5, 0)", play.Show("PlayerControl.transform"));
    }

    [Fact]
    public void SeasonalThemesAreEightAndNineOthersZeroToSeven()
    {
        var play = Play.OnMenu();
        // The first of the eight toggle passes starts with the seasonal theme on, so even passes
        // must show theme 8 or 9 and odd passes 0 to 7.
        for (int i = 0; i < 8; i++)
        {
            int theme = int.Parse(play.Show("GameManager.railColorNum"));
            Assert.InRange(theme, i % 2 == 0 ? 8 : 0, i % 2 == 0 ? 9 : 7);
            var back = play.Show("GameManager.backObject").Split('\n');
            // backObject holds eight entries per theme, and entry k is on only when k / 8 equals
            // the theme; for theme 9 only entries 72 to 79 are on.
            Assert.All(back.Select((on, k) => (on, k)), b => Assert.Equal(b.k / 8 == theme ? "on" : "off", b.on));
            play.Run("call GameManager.HaloweenOnOff");
        }
    }

    [Fact]
    public void PauseStopsTheRunAndTheCountdownResumesIt()
    {
        var play = InRun();
        // Pausing opens window 2 and freezes the rider; the saved position proves later that it
        // has not moved.
        play.Run("press UIManager.pauseButton");
        Assert.Equal("2", Window(play));
        string at = play.Show("PlayerControl.transform");
        play.Run("wait 1", "press UIManager.pauseWindowCloseButton");
        Assert.Equal("1", Window(play));
        // The first label, 3, appears 0.35 s after the close button and each later label 0.5 s
        // apart; the rider stays put the whole time.
        foreach (var count in new[] { "3", "2", "1", "GO!" })
        {
            play.Run(count == "3" ? "wait 0.35" : "wait 0.5");
            Assert.Equal($"\"{count}\"", play.Show("UIManager.resumeTimeCount"));
            Assert.Equal(at, play.Show("PlayerControl.transform"));
        }
        // 0.7 s after GO! the label is hidden and the rider has moved, and a host pause event then
        // opens window 2 again.
        play.Run("wait 0.7");
        Assert.Equal("off", play.Show("UIManager.resumeTimeCount.gameObject"));
        Assert.NotEqual(at, play.Show("PlayerControl.transform"));
        play.Run("pause");
        Assert.Equal("2", Window(play));
    }

    [Fact]
    public void PauseDuringTheCountdownStopsIt()
    {
        var play = InRun();
        // The countdown is paused 1 s in, between 0.85 s (label 2) and 1.35 s (label 1), so after
        // 3 s more it still reads 2 and the rider hasn't moved.
        play.Run("press UIManager.pauseButton", "press UIManager.pauseWindowCloseButton", "wait 1", "press UIManager.pauseButton");
        string at = play.Show("PlayerControl.transform");
        play.Run("wait 3");
        Assert.Equal("\"2\"", play.Show("UIManager.resumeTimeCount"));
        Assert.Equal(at, play.Show("PlayerControl.transform"));
    }

    [Fact]
    public void BackKeyOpensTheQuitWindowOnTheMenuAndPausesARun()
    {
        var play = Play.OnMenu();
        // On the menu the first escape opens quit window 6 and the second returns to 0; during a
        // run escape opens the pause window, 2.
        play.Run("key escape");
        Assert.Equal("6", Window(play));
        Assert.Equal("on", play.Show("UIManager.quitWindow"));
        play.Run("key escape");
        Assert.Equal("0", Window(play));
        Assert.Equal("off", play.Show("UIManager.quitWindow"));
        play.Run("call GameManager.GameStart", "key escape");
        Assert.Equal("2", Window(play));
    }

    [Fact]
    public void BackKeyActsPerWindowAndWaitsForTheCamera()
    {
        var play = Play.OnMenu();
        // Each pair is (window opened, window escape must leave open); each step opens its window
        // directly, so the order of pairs doesn't matter.
        var back = new[] { (5, 0), (7, 0), (8, 5), (11, 0), (13, 5), (16, 15), (15, 16), (19, 0), (20, 7), (22, 1), (23, 0), (24, 23), (4, 3), (2, 1) };
        foreach (var (from, to) in back)
        {
            play.Run("call UIManager.OpenWindowSet " + from, "key escape");
            Assert.Equal(to.ToString(), Window(play));
        }
        // With a popup over window 5, escape closes only the popup and window 5 stays open; the
        // wait of 3 s comes first.
        play.Run("wait 3", "call UIManager.OpenWindowSet 5", "call UIManager.PopUpWindowOpen 1", "key escape");
        Assert.Equal("5", Window(play));
        foreach (int waiting in new[] { 0, 5, 7, 8, 11, 13 })
        {
            // BlackOut -2 keeps the camera moving, and while it does escape leaves each of these
            // windows as it is; 0.7 s later the same key closes it.
            play.Run("call UIManager.BlackOut -2", "call UIManager.OpenWindowSet " + waiting, "key escape");
            Assert.Equal(waiting.ToString(), Window(play));
            play.Run("wait 0.7", "key escape");
            Assert.NotEqual(waiting.ToString(), Window(play));
        }
    }

    [Fact]
    public void RateWindowOpensOnTheEleventhCallOnlyAndClosesBack()
    {
        var play = Play.OnMenu();
        play.Run("call UIManager.OpenWindowSet 5");
        // Ten calls leave the rate window shut; the eleventh opens it as window 18, escape returns
        // to window 5, and a twelfth call doesn't open it again.
        play.Run(Enumerable.Repeat("call UIManager.RateWindowOpen", 10).ToArray());
        Assert.Equal("off", play.Show("UIManager.rateWindow"));
        play.Run("call UIManager.RateWindowOpen");
        Assert.Equal("on", play.Show("UIManager.rateWindow"));
        Assert.Equal("18", Window(play));
        play.Run("key escape");
        Assert.Equal("off", play.Show("UIManager.rateWindow"));
        Assert.Equal("5", Window(play));
        play.Run("call UIManager.RateWindowOpen");
        Assert.Equal("off", play.Show("UIManager.rateWindow"));
    }

    [Fact]
    public void PopUpClosesBackAndButtonBoxTogglesOnlyWhereItRests()
    {
        var play = Play.OnMenu();
        play.Run("call UIManager.OpenWindowSet 7", "call UIManager.PopUpWindowOpen 2");
        // Popup 2 shows the third of its five contents as window 17, and closing it returns to
        // window 7, the one it was opened over.
        Assert.Equal("off\noff\non\noff\noff", play.Show("UIManager.popUpContents"));
        Assert.Equal("17", Window(play));
        play.Run("call UIManager.PopUpWindowClose");
        Assert.Equal("off", play.Show("UIManager.popUpWindow"));
        Assert.Equal("7", Window(play));

        // The test holds the button box's transform so it can set where the box rests before each
        // toggle.
        var box = Engine.FindAll<UIManager>().Single().buttonBox;
        play.Run("call UIManager.ButtonBoxOnOff");
        Assert.Equal("{Open=True}", play.Show("UIManager.buttonBoxAnimator"));
        box.anchoredPosition = new Vector2(100, 0); // mid-way
        // A second toggle at x 100 leaves Open true; only at x 360 does the third toggle set Open
        // to false.
        play.Run("call UIManager.ButtonBoxOnOff");
        Assert.Equal("{Open=True}", play.Show("UIManager.buttonBoxAnimator"));
        box.anchoredPosition = new Vector2(360, 0); // where the open animation ends
        play.Run("call UIManager.ButtonBoxOnOff");
        Assert.Equal("{Open=False}", play.Show("UIManager.buttonBoxAnimator"));
    }

    [Fact]
    public void LinksPrintTheirAddressAndQuitEnds()
    {
        var play = Play.OnMenu();
        // Every link method must print an OpenURL line with an http, https or mailto address, and
        // the review link must point at play.google.com.
        var links = new[] { "ReviewURLOpen", "SendEmail", "OpenWeibo", "OpenFaceBook", "OpenRalleLin", "OpenPrivacyPolicyLink", "OpenTermsOfService", "OpenADChoies" };
        foreach (var link in links)
            Assert.Matches("Application.OpenURL: (https?:|mailto:)\\S+", play.Run("call UIManager." + link));
        Assert.Contains("play.google.com", play.Run("call UIManager.ReviewURLOpen"));
        // QuitGame ends the host; Host.Ended reports it.
        play.Run("call UIManager.QuitGame");
        Assert.True(play.Host.Ended);
    }

    [Fact]
    public void MaintenanceCallsClearPlaceDressAndOpenTheTestSuite()
    {
        var play = InRun();
        // RailTest puts the rider back at (0, 0.5, 0) and leaves a single active rail control:
        // element 0 of pool 22, placed at (3, 0, 0).
        play.Run("call GameManager.RailTest");
        Assert.Equal("position (0, 0.5, 0)", play.Show("PlayerControl.transform"));
        Assert.Single(Engine.FindAll<RailControl>(), r => r.gameObject.activeInHierarchy);
        Assert.Equal("on", play.Show("GameManager.railPool[22].railPool[0]"));
        Assert.Equal("position (3, 0, 0)", play.Show("GameManager.railPool[22].railPool[0].transform"));
        play.Run("call PlayerControl.PlayerSpriteTest");
        // PlayerSpriteTest picks a test number n, and the hair, top and shoe renderers checked
        // below all show sprite n.
        string n = play.Show("PlayerControl.testNum");
        Assert.Equal($"PlayerControl.hairSprite[{n}]", play.Show("PlayerControl.playerSpriteRenderer[0].sprite"));
        Assert.Equal($"PlayerControl.topSprite_0[{n}]", play.Show("PlayerControl.playerSpriteRenderer[1].sprite"));
        Assert.Equal($"PlayerControl.shoesSprite_1[{n}]", play.Show("PlayerControl.diePlayerSpriteRenderer[11].sprite"));
        Assert.Contains("test suite", play.Run("call HeyzapManager.TestMode"));
        // Clear deletes every pref, so the prefs command prints nothing but its own echoed line.
        play.Run("call GameManager.Clear");
        Assert.Equal("> prefs", play.Run("prefs").Trim());
    }
}
