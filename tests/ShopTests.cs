// The shop, the outfit trial, the daily reward and the reward star.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    // On the menu, today's reward window closed; a new start on the same data.
    static Play Menu() { var p = Play.OnMenu(); p.Run("press UIManager.dailyRewardOkButton"); return p; }
    /// <summary>
    /// Starts again on the same data and waits 5 s for the start scene to hand over to the game.
    /// </summary>
    static Play Again(Play p) { p = p.Restart(); p.Run("wait 5"); return p; }

    // One run: start, crash, no revive, next.
    static void RunOnce(Play play) => play.Run("call GameManager.GameStart", "wait 0.5", "contact crash", "wait 1",
        "press UIManager.reviveNextButton", "press UIManager.gameOverNextButton");

    /// <summary>
    /// The set of item keys whose pref is 1, such as "ITEM_HAIR_3", read from the prefs listing.
    /// </summary>
    static HashSet<string> Owned(Play play) => play.Run("prefs").Split('\n').Select(l => l.Trim())
        .Where(l => l.StartsWith("ITEM_") && l.EndsWith(" = 1")).Select(l => l.Split(' ')[0]).ToHashSet();

    // The item a step granted, as its sprite is named: "hairSprite[n]".
    static string Granted(Play play, HashSet<string> before)
    {
        // Exactly one key may be new, and Single throws on none or several; "ITEM_HAIR_3" splits
        // into HAIR and 3, giving "hairSprite[3]".
        var key = Owned(play).Except(before).Single().Split('_');
        return key[1].ToLower() + "Sprite[" + key[2] + "]";
    }

    /// <summary>
    /// Returns the number between the brackets: "hairSprite[3]" gives 3.
    /// </summary>
    static int Drawn(string sprite) => int.Parse(sprite.Split('[', ']')[1]);

    static int TodayItem(Play play) => int.Parse(play.Prefs("DAILY_REWARD_ITEM"));

    [Fact]
    public void SelectWearsAnOwnedItemAndNeverALockedOne()
    {
        var play = Menu();
        // The day-0 reward owns top item + 1, so that top can be worn, as the daily reward test
        // below checks.
        int top = TodayItem(play) + 1;
        play.Run($"call ShopManager.SelectTop {top}");
        Assert.Equal(top.ToString(), play.Prefs("SELECTED_TOP"));
        Assert.Equal("on", play.Show($"ShopManager.topSelectBox[{top}].gameObject"));
        Assert.Equal($"PlayerControl.topSprite_0[{top}]", play.Show("PlayerControl.playerSpriteRenderer[1].sprite"));

        foreach (var kind in new[] { "Hair", "Top", "Bottom", "Shoes", "Board", "Accessori" })
        {
            // Boards and accessories share random box 1, and the other kinds use box 0.
            int box = kind == "Board" || kind == "Accessori" ? 1 : 0;
            if (kind == "Hair" || kind == "Board") Assert.Equal("{}", play.Show($"ShopManager.randomBoxAnimator[{box}]"));
            // Item 10 of each kind isn't owned, so selecting it keeps the earlier choice (the worn
            // top, 0 elsewhere), hides select box 10, opens shop window 7 and triggers the random
            // box.
            play.Run("press UIManager.customizingBackButton", $"call ShopManager.Select{kind} 10");
            Assert.Equal(kind == "Top" ? top.ToString() : "0", play.Prefs("SELECTED_" + kind.ToUpper()));
            Assert.Equal("off", play.Show($"ShopManager.{kind.ToLower()}SelectBox[10].gameObject"));
            Assert.Equal("7", play.Show("UIManager.openWindow"));
            Assert.Contains("Shop=True", play.Show("ShopManager._animator"));
            Assert.Contains("On=trigger", play.Show($"ShopManager.randomBoxAnimator[{box}]"));
        }
        Assert.Equal("PlayerControl.boardSprite[0]", play.Show("PlayerControl.playerSpriteRenderer[12].sprite"));
    }

    [Fact]
    public void BoardAndAccessorySetTheStarsAndTheRidersBonusForces()
    {
        var first = Menu();
        // Boards 1 to 14 and accessories 1 to 13 are marked owned in prefs, and the restart loads
        // them.
        for (int i = 1; i < 15; i++) PlayerPrefs.SetInt("ITEM_BOARD_" + i, 1);
        for (int i = 1; i < 14; i++) PlayerPrefs.SetInt("ITEM_ACCESSORI_" + i, 1);
        var play = Again(first);
        string Stats() => play.Show("ShopManager.speed") + "/" + play.Show("ShopManager.trick");
        // Expected speed and trick stars for boards 0 to 14, each paired with accessory 0.
        int[] speed = { 1, 2, 2, 1, 1, 2, 2, 2, 2, 2, 3, 3, 2, 3, 3 }, trick = { 1, 1, 1, 2, 2, 2, 2, 2, 2, 3, 2, 2, 3, 2, 3 };
        for (int b = 0; b < 15; b++)
        {
            play.Run($"call ShopManager.SelectBoard {b}");
            Assert.Equal($"{speed[b]}/{trick[b]}", Stats());
        }
        // Each accessory adds to board 0's 1/1; accessory 10 adds 2 and 1, giving 3/2.
        int[] speedUp = { 0, 1, 1, 0, 0, 1, 1, 1, 1, 1, 2, 2, 2, 2 }, trickUp = { 0, 0, 0, 1, 1, 1, 1, 1, 1, 2, 1, 2, 2, 2 };
        play.Run("call ShopManager.SelectBoard 0");
        for (int a = 0; a < 14; a++)
        {
            play.Run($"call ShopManager.SelectAccessori {a}");
            Assert.Equal($"{1 + speedUp[a]}/{1 + trickUp[a]}", Stats());
        }

        play.Run("call ShopManager.SelectBoard 14");
        Assert.Equal("14", play.Prefs("SELECTED_BOARD"));
        Assert.Equal("13", play.Prefs("SELECTED_ACCESSORI"));
        // Board 14 (3/3) with accessory 13 (+2/+2) gives 5/5, so no star image is left at half
        // alpha.
        Assert.DoesNotContain("0.5)", play.Show("ShopManager.speedStar") + play.Show("ShopManager.trickStar"));
        // speed and trick 5: 0.5 × 4 × 8 start force, 0.5 × 4 max speed, 2 × 4 air turn, 5 × 4 turn and max turn.
        Assert.Equal("16 2 8 20 20", string.Join(" ", new[] { "bonusSpeed", "bonusMaxSpeed", "bonusAirRotateSpeed", "bonusRotateSpeed", "bonusRotateMaxSpeed" }
            .Select(f => play.Show($"PlayerControl.{f}[0]"))));
    }

    [Fact]
    public void ClothBoxNeedsItsPriceThenGrantsOneUnownedItem()
    {
        var play = Menu();
        // With 0 coins the box can't be bought, so the not-enough box shows and its sound is the
        // last one played.
        play.Run("call ShopManager.OpenClothBox");
        Assert.Equal("on", play.Show("ShopManager.notEnoughCoinBox"));
        Assert.EndsWith("GameManager.notEnoughCoinSound", play.Show("GameManager._audioSource.played"));

        // Video 1 adds 50 coins, enough for the 50-coin first cloth box; after it is paid the
        // label reads 0 and the next price 100.
        play.Run("call HeyzapManager.ShowVideo 1", "wait 1", "call UIManager.PopUpWindowClose", "call ShopManager.OpenClothBox");
        Assert.Equal("20", play.Show("UIManager.openWindow"));
        Assert.Equal("on", play.Show("ShopManager.clothesOpenWindow"));
        var before = Owned(play);
        // OpenClothBoxReal pays, grants one unowned item shown on the roulette, opens window 9 and
        // logs the BUY_CLOTH event.
        string log = play.Run("call ShopManager.OpenClothBoxReal");
        string item = Granted(play, before);
        Assert.Equal("ShopManager." + item, play.Show("ShopManager.getColothImage[0].sprite"));
        Assert.Equal("on", play.Show("ShopManager.clothRoulette.gameObject"));
        Assert.Equal("\"0\"", play.Show("GameManager.coinLabel[0]"));
        Assert.Equal("\"100\"", play.Show("ShopManager.boxPriceLabel[0]"));
        Assert.Equal("9", play.Show("UIManager.openWindow"));
        Assert.Contains("Flurry event BUY_CLOTH", log);

        // The open button triggers Get, stopping the roulette shows OK as window 10, and OK
        // returns to shop window 7 with the item window closed.
        play.Run("press UIManager.openBoxButton");
        Assert.Contains("Get=trigger", play.Show("ShopManager.clothRoulette"));
        play.Run("call RouletteControl.Stop");
        Assert.Equal("on", play.Show("RouletteControl.ok"));
        Assert.Equal("10", play.Show("UIManager.openWindow"));
        play.Run("press UIManager.boxOkButton");
        Assert.Equal("7", play.Show("UIManager.openWindow"));
        Assert.Equal("off", play.Show("ShopManager.openItemWindow"));
    }

    [Fact]
    public void BoxPricesClimbToTheirCapsAndResetOnANewDay()
    {
        var first = Menu();
        // The label reads stored COIN minus 123, as in the purchase test, so this starts the shop
        // with 10000 shown.
        PlayerPrefs.SetInt("COIN", 123 + 10000);
        var play = Again(first);
        var prices = new List<string>();
        for (int i = 0; i < 10; i++)
        {
            play.Run("call ShopManager.OpenClothBox", "call ShopManager.OpenClothBoxReal", "press UIManager.boxOkButton");
            prices.Add(play.Show("ShopManager.boxPriceLabel[0]").Trim('"'));
        }
        for (int i = 0; i < 5; i++)
        {
            play.Run("call ShopManager.OpenEquipmentBox", "call ShopManager.OpenEquipmentBoxReal", "press UIManager.boxOkButton");
            prices.Add(play.Show("ShopManager.boxPriceLabel[1]").Trim('"'));
        }
        // Cloth boxes rise by 50 per open to a cap of 500 and equipment boxes by 200 to 1000; each
        // price is read after an open, so the lists start at 100 and 400.
        Assert.Equal("100 150 200 250 300 350 400 450 500 500 400 600 800 1000 1000", string.Join(" ", prices));
        // 50 + … + 500 for clothes, 200 + … + 1000 for equipment.
        Assert.Equal("\"4250\"", play.Show("GameManager.coinLabel[0]"));

        // "00" is never a day of the month, so it never matches today's "dd" and the restart
        // counts as a new day.
        PlayerPrefs.SetString("DAILY_REWARD_DATE", "00");
        play = Again(play);
        Assert.StartsWith("\"50\"\n\"200\"\n", play.Show("ShopManager.boxPriceLabel"));
    }

    [Fact]
    public void EquipmentBoxGrantsOnlyUnownedItemsThenGivesWayToAllOwned()
    {
        var first = Menu();
        // Everything but board 3 and accessory 6 is owned, so those two each get 50% and owned
        // board 4 gets 0%.
        for (int i = 1; i < 15; i++) if (i != 3) PlayerPrefs.SetInt("ITEM_BOARD_" + i, 1);
        for (int i = 1; i < 14; i++) if (i != 6) PlayerPrefs.SetInt("ITEM_ACCESSORI_" + i, 1);
        // The label shows 600 coins, exactly enough for the 200 and 400 of two equipment boxes.
        PlayerPrefs.SetInt("COIN", 123 + 600);
        var play = Again(first);
        Assert.Equal("\"50%\" \"50%\" \"0%\"", string.Join(" ", play.Show("ShopManager.boardPercentLabel[3]"),
            play.Show("ShopManager.accessoriPercentLabel[6]"), play.Show("ShopManager.boardPercentLabel[4]")));

        var got = new List<string>();
        for (int box = 0; box < 2; box++)
        {
            Assert.Equal("on\noff", play.Show("ShopManager.equipmentGetButton"));
            Assert.Equal(box == 0 ? "off" : "on", play.Show("ShopManager.newLabel[1]"));
            var before = Owned(play);
            play.Run("call ShopManager.OpenEquipmentBox", "call ShopManager.OpenEquipmentBoxReal");
            got.Add(Granted(play, before));
            Assert.Equal("ShopManager." + got[box], play.Show("ShopManager.getEquipmentImage[0].sprite"));
            play.Run("press UIManager.boxOkButton");
            // After the first box the granted item reads 0% and the other 100%; ordering by length
            // puts "0%" first whichever was drawn.
            if (box == 0)
                Assert.Equal(new[] { "\"0%\"", "\"100%\"" }, new[] { play.Show("ShopManager.boardPercentLabel[3]"),
                    play.Show("ShopManager.accessoriPercentLabel[6]") }.OrderBy(s => s.Length));
        }
        Assert.Equal(new[] { "accessoriSprite[6]", "boardSprite[3]" }, got.OrderBy(s => s));
        // With every equipment item owned the equipment button pair swaps, the cloth pair doesn't,
        // and the last two of the six ad reward buttons turn off.
        Assert.Equal("off\non", play.Show("ShopManager.equipmentGetButton"));
        Assert.Equal("on\noff", play.Show("ShopManager.clothGetButton"));
        Assert.Equal("on on on on off off", play.Show("ShopManager.adsRewardUpButton").Replace('\n', ' '));
    }

    [Fact]
    public void ThirdClothingOrFifthEquipmentAdWatchOpensABoxOfThatKind()
    {
        var play = Menu();
        // Video 2 counts clothing ad watches out of 3; the third grants one hair item at once and
        // resets the count to 0.
        play.Run("call HeyzapManager.ShowVideo 2", "call HeyzapManager.ShowVideo 2");
        Assert.Equal("\"2 / 3\"", play.Show("ShopManager.adsRewardCountLabel[0]"));
        var before = Owned(play);
        play.Run("call HeyzapManager.ShowVideo 2");
        string hair = Granted(play, before);
        Assert.StartsWith("hairSprite", hair);
        Assert.Equal("ShopManager." + hair, play.Show("ShopManager.getColothImage[0].sprite"));
        Assert.Equal("\"0 / 3\"", play.Show("ShopManager.adsRewardCountLabel[0]"));
        Assert.Equal("on", play.Show("ShopManager.clothRoulette.gameObject"));
        Assert.Equal("9", play.Show("UIManager.openWindow"));
        play.Run("press UIManager.openBoxButton", "call RouletteControl.Stop", "press UIManager.boxOkButton");

        // Video 6 counts on label 4 out of 5; the fifth watch grants a board, opens the equipment
        // roulette and stores ADS_REWARD_COUNT_4 as 0.
        for (int i = 0; i < 4; i++) play.Run("call HeyzapManager.ShowVideo 6");
        Assert.Equal("\"4 / 5\"", play.Show("ShopManager.adsRewardCountLabel[4]"));
        before = Owned(play);
        play.Run("call HeyzapManager.ShowVideo 6");
        Assert.StartsWith("boardSprite", Granted(play, before));
        Assert.Equal("\"0 / 5\"", play.Show("ShopManager.adsRewardCountLabel[4]"));
        Assert.Equal("on", play.Show("ShopManager.equipmentRoulette.gameObject"));
        Assert.Equal("0", play.Prefs("ADS_REWARD_COUNT_4"));
    }

    [Fact]
    public void CenterSetScrollsEachRowToItsWornItemAndLoadsTheAdCounts()
    {
        var first = Menu();
        int top = TodayItem(first) + 1;
        // The top is worn and video 3 watched once before the restart, so the scroll position and
        // the count are both loaded from prefs.
        first.Run($"call ShopManager.SelectTop {top}", "call HeyzapManager.ShowVideo 3");
        var play = Again(first);
        play.Run("press ShopManager.shopButton", "call ShopManager.SelectedButtonCenterSet");
        // Items sit 150 apart, so wearing top t scrolls row 1 to x = -150 × t; top 2 gives -300.
        Assert.Equal($"position ({-150 * top}, 0, 0)", play.Show("ShopManager.itemContents[1]"));
        Assert.Equal("\"1 / 3\"", play.Show("ShopManager.adsRewardCountLabel[1]"));
    }

    [Fact]
    public void EverySixthRunStartStopsTheRiderAndOffersATrialOutfit()
    {
        var play = Menu();
        // The tutorial's run was counted too.
        int runs = 6 - int.Parse(play.Prefs("TRY_IT_COUNT"));
        // TRY_IT_COUNT already holds the tutorial's run, so runs − 1 full runs are played here and
        // the start after the loop is the sixth.
        for (int i = 1; i < runs; i++)
        {
            RunOnce(play);
            Assert.Equal("out", play.Show("GameManager.tryItWindow"));
        }
        // The sixth start opens trial window 22 and stops the rider, and TRY_IT_COUNT goes back to
        // 0.
        play.Run("call GameManager.GameStart", "touch down", "wait 1");
        Assert.Equal("22", play.Show("UIManager.openWindow"));
        Assert.Equal("in", play.Show("GameManager.tryItWindow"));
        Assert.Equal("False", play.Show("PlayerControl.goStop"));
        Assert.Equal("0", play.Prefs("TRY_IT_COUNT"));
        int outfit = Drawn(play.Show("GameManager.tryItPlayer.sprite"));
        // Trial item sprites come five per outfit, so slot 4 of outfit o is o × 5 + 4; outfit 2
        // gives 14.
        Assert.Equal($"GameManager.tryItItemSprite[{outfit * 5 + 4}]", play.Show("GameManager.tryItItemImage[4].sprite"));
    }

    [Fact]
    public void TrialOutfitIsWornForTwoRunStartsThenTheSavedOneReturns()
    {
        var first = Menu();
        int top = TodayItem(first) + 1;
        first.Run($"call ShopManager.SelectTop {top}");
        // A count of 5 makes the first start after the restart the sixth one, which offers the
        // trial.
        PlayerPrefs.SetInt("TRY_IT_COUNT", 5);
        var play = Again(first);
        play.Run("call GameManager.GameStart", "wait 1");
        int outfit = Drawn(play.Show("GameManager.tryItPlayer.sprite"));
        // Each outfit's hair and top share one index and its board has another; outfit 1 gives
        // clothes 7 and board 10.
        int clothes = new[] { 3, 7, 2, 4 }[outfit], board = new[] { 9, 10, 11, 12 }[outfit];

        // Watching video 8 takes the trial: window 1, "2 / 3" left, and the trial items overwrite
        // the saved selections.
        play.Run("call HeyzapManager.ShowVideo 8");
        Assert.Equal("1", play.Show("UIManager.openWindow"));
        Assert.Equal("\"2 / 3\"", play.Show("GameManager.tryItCountLabel"));
        Assert.Equal($"{clothes} {clothes} {board}", $"{play.Prefs("SELECTED_HAIR")} {play.Prefs("SELECTED_TOP")} {play.Prefs("SELECTED_BOARD")}");
        Assert.Equal($"PlayerControl.hairSprite[{clothes}]", play.Show("PlayerControl.playerSpriteRenderer[0].sprite"));
        Assert.Equal($"PlayerControl.boardSprite[{board}]", play.Show("PlayerControl.playerSpriteRenderer[12].sprite"));
        // Ending a run leaves the count at 2 / 3; only run starts lower it.
        play.Run("contact crash", "wait 1", "press UIManager.reviveNextButton", "press UIManager.gameOverNextButton");
        Assert.Equal("\"2 / 3\"", play.Show("GameManager.tryItCountLabel"));

        RunOnce(play);
        Assert.Equal("\"1 / 3\"", play.Show("GameManager.tryItCountLabel"));
        Assert.Equal("on", play.Show("GameManager.tryItBox"));
        RunOnce(play);
        Assert.Equal("off", play.Show("GameManager.tryItBox"));
        // After the last trial start the saved selections return (hair 0, the worn top, board 0)
        // and TRY_COUNT reads -1.
        Assert.Equal($"0 {top} 0 -1", $"{play.Prefs("SELECTED_HAIR")} {play.Prefs("SELECTED_TOP")} {play.Prefs("SELECTED_BOARD")} {play.Prefs("TRY_COUNT")}");
        Assert.Equal("PlayerControl.boardSprite[0]", play.Show("PlayerControl.playerSpriteRenderer[12].sprite"));
        // Runs in a trial don't count toward the next offer.
        Assert.Equal("0", play.Prefs("TRY_IT_COUNT"));
    }

    [Fact]
    public void EachNewDayGrantsThatDaysItemUntilDayFour()
    {
        var play = Play.OnMenu();
        int item = TodayItem(play);
        // Days 0 to 3 grant a clothing item at index item + 1 and day 4 a board at item + 5.
        string[] grants = { $"TOP_{item + 1}", $"BOTTOM_{item + 1}", $"SHOES_{item + 1}", $"HAIR_{item + 1}", $"BOARD_{item + 5}" };
        for (int day = 0; day < 6; day++)
        {
            if (day > 0)
            {
                // A date of "00" forces a new day, and a cloth open count of 3 checks that the new
                // day resets the price to 50.
                PlayerPrefs.SetString("DAILY_REWARD_DATE", "00");
                PlayerPrefs.SetInt("BOX_OPEN_COUNT_CLOTH", 3);
                play = Again(play);
            }
            Assert.Equal(day.ToString(), play.Prefs("DAILY_REWARD_DAY"));
            Assert.Equal("\"50\"", play.Show("ShopManager.boxPriceLabel[0]"));
            // The reward window opens on days 0 to 4 only, so day 5 ends the loop before any grant
            // is checked.
            Assert.Equal(day < 5 ? "on" : "off", play.Show("GameManager.dailyRewardWindow"));
            if (day == 5) break;
            Assert.Equal("1", play.Prefs("ITEM_" + grants[day]));
            string Days(Func<int, bool> on) => string.Join("\n", Enumerable.Range(0, 5).Select(d => on(d) ? "on" : "off"));
            // Days builds five on/off lines: the today marker is on only at the current day, and
            // the check marks are on for the days before it.
            Assert.Equal(Days(d => d == day), play.Show("GameManager.todayReward"));
            Assert.Equal(Days(d => d < day), play.Show("GameManager.rewardCheck"));
        }
    }

    [Fact]
    public void LaterChecksTheSameDayShowNoRewardAndTheSeasonalPopUpOnce()
    {
        var play = Menu();
        // On the same day, a run's end keeps the reward window shut but shows the seasonal window
        // once as window 23 and stores today's day of the month.
        RunOnce(play);
        Assert.Equal("off", play.Show("GameManager.dailyRewardWindow"));
        Assert.Equal("in", play.Show("GameManager.halloweenWindowGaui"));
        Assert.Equal("23", play.Show("UIManager.openWindow"));
        Assert.Equal(DateTime.Now.ToString("dd"), play.Prefs("DAILY_HALLOWEEN_DATE"));

        play.Run("press UIManager.haloweenBackButton");
        // After that window is closed, a later run and a restart on the same day don't show it
        // again.
        RunOnce(play);
        Assert.Equal("out", play.Show("GameManager.halloweenWindowGaui"));
        Assert.Equal("0", play.Show("UIManager.openWindow"));
        play = Again(play);
        Assert.Equal("out", play.Show("GameManager.halloweenWindowGaui"));
    }

    [Fact]
    public void RewardVideoGivesFiftyCoinsInTenStepsAndANinetySecondCooldown()
    {
        var play = Menu();
        // Video 1 adds 50 coins in ten steps of 5, so the label reads 5 at once and 50 a second
        // later, and the 90 s cooldown already shows 1:29.
        play.Run("call HeyzapManager.ShowVideo 1");
        Assert.Equal("\"5\"", play.Show("GameManager.coinLabel[0]"));
        play.Run("wait 1");
        Assert.Equal("\"50\"", play.Show("GameManager.coinLabel[0]"));
        Assert.Equal("on\noff\noff\noff\noff", play.Show("UIManager.popUpContents"));
        Assert.Equal("17", play.Show("UIManager.openWindow"));
        Assert.Equal("\"1:29\"", play.Show("GameManager.rewardStarCountLabel"));
        Assert.Equal("off on", play.Show("GameManager.rewardStarButton") + " " + play.Show("GameManager.rewardStarWaitButton"));
        // 89 s later the label reads 0:00, and one more second swaps the wait button back to the
        // star button.
        play.Run("wait 89");
        Assert.Equal("\"0:00\"", play.Show("GameManager.rewardStarCountLabel"));
        play.Run("wait 1");
        Assert.Equal("on off", play.Show("GameManager.rewardStarButton") + " " + play.Show("GameManager.rewardStarWaitButton"));
    }

    [Fact]
    public void CooldownTakesOffAGapUnderAMinuteAndClearsAtAMinute()
    {
        var play = Menu();
        play.Run("call HeyzapManager.ShowVideo 1", "pause");
        // Pausing stores the 90 s cooldown in prefs.
        Assert.Equal("90", play.Prefs("REWARD_STAR_COUNT"));
        // Twenty seconds in the background.
        PlayerPrefs.SetString("sysString", DateTime.Now.AddSeconds(-20).ToBinary().ToString());
        // Resuming subtracts the 20 s gap from the stored 90, leaving 70, and a second later the
        // label shows 69 s as 1:09.
        play.Run("resume");
        Assert.Equal("70", play.Prefs("REWARD_STAR_COUNT"));
        play.Run("wait 1");
        Assert.Equal("\"1:09\"", play.Show("GameManager.rewardStarCountLabel"));

        // Closed a minute ago, started again.
        PlayerPrefs.SetString("sysString", DateTime.Now.AddSeconds(-60).ToBinary().ToString());
        // A gap of a full minute on a restart clears the cooldown to 0 and shows the star button
        // again.
        play = Again(play);
        Assert.Equal("0", play.Prefs("REWARD_STAR_COUNT"));
        Assert.Equal("on", play.Show("GameManager.rewardStarButton"));
    }
}
