// In-app purchases. The store answers unpaid; only Pay (the test's own call) makes it pay.
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests
{
    /// <summary>
    /// Reads the output by its length before and after instead of going through Run;
    /// CompletePaidPurchase is the test-side call that makes the store report id as paid.
    /// </summary>
    static string Pay(Play play, string id)
    {
        int from = play.All.Length;
        UnityPurchasing.Controller.CompletePaidPurchase(id);
        return play.All.Substring(from);
    }

    /// <summary>
    /// Keeps only "key = value" lines and drops sysString, the stored time value, so
    /// before-and-after comparisons cover game state only.
    /// </summary>
    static string Prefs(Play play) =>
        string.Join("\n", play.Run("prefs").Split('\n').Where(l => l.Contains(" = ") && !l.StartsWith("sysString")));

    [Fact]
    public void UnpaidPurchaseGrantsNothingAndPrintsTheFailure()
    {
        var play = Play.OnMenu();
        string before = Prefs(play);
        // An unpaid purchase prints a PaymentDeclined failure and never reaches ProcessPurchase,
        // so no coins are added and no popup opens.
        string log = play.Run("call InAppPurchaser.BuyProductID skater_iap_01", "wait 1");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'skater_iap_01', PurchaseFailureReason: PaymentDeclined", log);
        Assert.DoesNotContain("ProcessPurchase", log);
        Assert.Equal("\"0\"", play.Show("GameManager.coinLabel[0]"));
        Assert.Equal("off", play.Show("UIManager.popUpWindow"));
        // Packs 05 and 10 fail the same way: the no-ads button pair keeps its first state and
        // every pref matches the earlier snapshot.
        play.Run("call InAppPurchaser.BuyProductID skater_iap_05", "call InAppPurchaser.BuyProductID skater_iap_10", "wait 1");
        Assert.Equal("on\noff", play.Show("GameManager.noAdsButton"));
        Assert.Equal(before, Prefs(play));
    }

    [Fact]
    public void PaidProductsAreDeliveredWithTheirPaymentEvents()
    {
        var play = Play.OnMenu();
        string[] flurry = { "Coin_500", "Coin_3000", "Coin_7000", "Coin_20000", "Holloween_Set_0", "Holloween_Set_1",
            "Holloween_Set_2", "Holloween_Set_3", "Holloween_Set_4", "No_Ads" };
        string[] appsFlyer = { "coin_500", "coin_3000", "coin_7000", "coin_20000", "halloween_set_01", "halloween_set_02",
            "halloween_set_03", "halloween_set_04", "halloween_set_05", "no_ads" };
        // i = 0..9 gives the ids skater_iap_01 to skater_iap_10, and entry i of each event-name
        // array is the name that product's log lines must carry.
        for (int i = 0; i < 10; i++)
        {
            string id = $"skater_iap_{i + 1:00}";
            string log = Pay(play, id);
            Assert.Contains($"ProcessPurchase: PASS. Product: '{id}'", log);
            Assert.Contains($"Flurry payment {flurry[i]} ({id}) x1", log);
            Assert.Contains($"AppsFlyer event purchase {{name={appsFlyer[i]}, revenue=", log);
            Assert.Contains($"AppsFlyer event af_level_achieved {{af_content_id={appsFlyer[i]},", log);
            play.Run("wait 1");
        }
        // The label shows 500 + 3000 + 7000 + 20000 = 30500 bought coins, while the stored COIN is
        // 123 higher at 30623.
        Assert.Equal("\"30500\"", play.Show("GameManager.coinLabel[0]"));
        Assert.Equal("30623", play.Prefs("COIN"));
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal("1", play.Prefs("HALLOWEEN_ITEM_BUY_" + i)));
        Assert.Equal("1", play.Prefs("NO_ADS"));
    }

    [Fact]
    public void CoinPackAddsItsCoinsInTenEqualStepsAndOpensItsPopUp()
    {
        var play = Play.OnMenu();
        // Pack 02 adds 3000 coins: the label shows 300, a tenth, at once, then rises by 300 every
        // 0.06 s up to 3000.
        Pay(play, "skater_iap_02");
        Assert.Equal("on", play.Show("UIManager.popUpWindow"));
        Assert.Equal("off\noff\non\noff\noff", play.Show("UIManager.popUpContents"));
        Assert.Equal("17", play.Show("UIManager.openWindow"));
        Assert.Equal("\"300\"", play.Show("GameManager.coinLabel[0]"));
        for (int step = 2; step <= 10; step++)
        {
            play.Run("wait 0.06");
            Assert.Equal($"\"{300 * step}\"", play.Show("GameManager.coinLabel[0]"));
        }
        play.Run("wait 1");
        Assert.Equal("\"3000\"", play.Show("GameManager.coinLabel[0]"));
        // Closing the pack's popup returns to window 0.
        play.Run("call UIManager.PopUpWindowClose");
        Assert.Equal("0", play.Show("UIManager.openWindow"));
    }

    [Fact]
    public void SeasonalSetGrantsAndWearsItsItemsAndMasksItsButton()
    {
        var play = Play.OnMenu();
        Pay(play, "skater_iap_06");
        // Pack 06 grants one item of each kind at the listed index, and each of them is both owned
        // and selected.
        foreach (var (kind, n) in new[] { ("HAIR", 19), ("TOP", 12), ("BOTTOM", 12), ("SHOES", 11), ("BOARD", 13) })
        {
            Assert.Equal("1", play.Prefs($"ITEM_{kind}_{n}"));
            Assert.Equal(n.ToString(), play.Prefs("SELECTED_" + kind));
        }
        Assert.Equal("off", play.Show("ShopManager.hairLock[19]"));
        Assert.Equal("on", play.Show("ShopManager.hairSelectBox[19].gameObject"));
        // Pack 06 is the second of the five seasonal packs, so only mask 1 is enabled, and it
        // stays enabled after the restart because it is read back from prefs.
        Assert.Equal("False\nTrue\nFalse\nFalse\nFalse",
            string.Join("\n", Enumerable.Range(0, 5).Select(i => play.Show($"GameManager.halloweenBuyMask[{i}].enabled"))));
        Assert.Equal("on", play.Show("GameManager.halloweenPopUpWindow"));
        Assert.Equal("off\non\noff\noff\noff", play.Show("GameManager.halloweenPopUpContents"));
        Assert.Equal("24", play.Show("UIManager.openWindow"));
        play = play.Restart();
        play.Run("wait 5");
        Assert.Equal("True", play.Show("GameManager.halloweenBuyMask[1].enabled"));
    }

    [Fact]
    public void NoAdsSwapsItsButtonsAndStopsInterstitials()
    {
        var play = Play.OnMenu();
        // One run: start, crash, turn down the revive and go on; it is repeated five times below.
        string[] run = { "call GameManager.GameStart", "wait 1", "contact crash", "wait 1",
            "press UIManager.reviveNextButton", "press UIManager.gameOverNextButton", "wait 1" };
        Assert.Equal("on\noff", play.Show("GameManager.noAdsButton"));
        Pay(play, "skater_iap_10");
        Assert.Equal("off\non", play.Show("GameManager.noAdsButton"));
        Assert.Equal("True", play.Show("GameManager.noAds"));
        string log = string.Concat(Enumerable.Range(0, 5).Select(_ => play.Run(run)));
        // Splitting on "Die" gives one more piece than there are matches, so 5 proves five runs
        // ended, none of them showing an interstitial.
        Assert.Equal(5, log.Split("Die").Length - 1);
        Assert.DoesNotContain("interstitial", log.ToLowerInvariant());
        play = play.Restart();
        Assert.DoesNotContain("Interstitial", play.Run("wait 5"));
        Assert.Equal("off\non", play.Show("GameManager.noAdsButton"));
    }

    [Fact]
    public void PricesComeFromTheStoresCatalogue()
    {
        var play = new Play();
        // The scene builder is wrapped so that once each scene is built, the catalogue's price for
        // 01 is replaced and 05 is removed before the prices are read.
        var build = UnityEngine.Engine.SceneBuilder;
        UnityEngine.Engine.SceneBuilder = name =>
        {
            build(name);
            UnityPurchasing.Catalogue["skater_iap_01"] = "1,19 €";
            UnityPurchasing.Catalogue.Remove("skater_iap_05");
        };
        play.Run("wait 5");
        Assert.Equal("\"1,19 €\"", play.Show("InAppPurchaser.price[0]"));
        Assert.Equal("\"$4.99\"", play.Show("InAppPurchaser.price[1]"));
        // The removed product shows an empty price label, and buying it fails with "Not purchasing
        // product".
        Assert.Equal("\"\"", play.Show("InAppPurchaser.price[4]"));
        Assert.Contains("BuyProductID: FAIL. Not purchasing product", play.Run("call InAppPurchaser.BuyProductID skater_iap_05"));
    }

    [Fact]
    public void RestoreIsNotSupportedOnAndroid()
    {
        var play = Play.OnMenu();
        // The host reports Android as its platform, so restoring purchases fails at once.
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android",
            play.Run("call InAppPurchaser.RestorePurchase"));
    }
}
