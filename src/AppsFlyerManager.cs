/*
 * Sends gameplay, ad and purchase analytics events through the AppsFlyer Unity plugin. Start
 * configures and initialises the plugin once. Every other public method builds a fresh
 * string-to-string dictionary of event values and passes it, with an event name, to
 * trackRichEvent. No state is kept between calls beyond the two inspector IDs, so the event
 * methods can be called in any order and any number of times.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyerManager : MonoBehaviour {
	/// <summary>
	/// Set in the inspector. Start passes this same value both to setAppsFlyerKey and as the first
	/// argument to init.
	/// </summary>
	public string androidID;
	public string iosID;
	// Use this for initialization
	void Start () {

        // Unity calls Start once, before the first Update. The setters come first and init comes
        // last, so any new setting belongs above init. Debug logging is switched on in every build
        // that runs this code.
        AppsFlyer.setIsDebug(true);
        AppsFlyer.setAppsFlyerKey(androidID);
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init(androidID, "AppsFlyerTrackerCallbacks");

        
    }
    /// <summary>
    /// The country string is appended to "stage_", so country "korea" gives the value "stage_korea"
    /// under stage_mode_start, next to game_mode = stage_mode. A null country still works, because
    /// C# concatenation treats null as empty and gives "stage_".
    /// </summary>
    public void StartStageCheck(string country)
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("game_mode", "stage_mode");
        eventValues.Add("stage_mode_start", "stage_" + country);
        AppsFlyer.trackRichEvent("stage_mode_start", eventValues);
    }

    /// <summary>
    /// Same shape as StartStageCheck but with no parameter. The constant "1" marks the start, and
    /// game_mode tells it apart from stage mode.
    /// </summary>
    public void EndlessModeStart()
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("game_mode", "endless_mode");
        eventValues.Add("endless_mode_start", "1");
        AppsFlyer.trackRichEvent("endless_mode_start", eventValues);
    }

    /// <summary>
    /// Clothing and equipment purchases share the event name buy_item. They differ only in the
    /// value of that one key, cloth or equipment.
    /// </summary>
    public void BuyCloth()
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("buy_item", "cloth");
        AppsFlyer.trackRichEvent("buy_item", eventValues);
    }

    public void BuyEquipment()
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("buy_item", "equipment");
        AppsFlyer.trackRichEvent("buy_item", eventValues);
    }

    /// <summary>
    /// Each of the three ad methods sends an event whose name, only key and value are the same
    /// string. No placement, reward amount or other data is attached.
    /// </summary>
    public void InterstitialAdsShow()
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("Interstitial_Ads_Show", "Interstitial_Ads_Show");
        AppsFlyer.trackRichEvent("Interstitial_Ads_Show", eventValues);
    }

    public void VideoAdsShow()
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("Video_Ads_Show", "Video_Ads_Show");
        AppsFlyer.trackRichEvent("Video_Ads_Show", eventValues);
    }

    public void VideoAdsReward()
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("Video_Ads_Reward", "Video_Ads_Reward");
        AppsFlyer.trackRichEvent("Video_Ads_Reward", eventValues);
    }

    /// <summary>
    /// Reports an in-app purchase by index: 0 to 3 are coin packs, 4 to 8 the five halloween sets,
    /// and 9 the ad-removal item. Each branch sends two events: first purchase, with name, revenue,
    /// currency and quantity, then af_level_achieved, with the same id and price under af_ keys.
    /// Prices are hard-coded USD strings rather than read from the store, so a price change has to
    /// be edited in both dictionaries of its branch. Any num below 0 or above 9 matches no branch
    /// and sends nothing, without error.
    /// </summary>
    public void PaymentCheck(int num)
    {
        // Example: num 0 sends purchase {name coin_500, revenue 0.99, currency USD, quantity 1},
        // then af_level_achieved {af_content_id coin_500, af_content_type coin, af_revenue 0.99,
        // af_currency USD}.
        if(num == 0) // 골드 500 in_app 상품 0번
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("name", "coin_500");
            // Revenue travels as a string with a period as the decimal separator, like every value
            // in these dictionaries.
            eventValues.Add("revenue", "0.99");
            eventValues.Add("currency", "USD");
            eventValues.Add("quantity", "1");
            AppsFlyer.trackRichEvent("purchase", eventValues);
            // The second event is built with a collection initializer. af_content_type groups
            // items, here as coin, while af_content_id repeats the name sent in the first event.
            AppsFlyer.trackRichEvent("af_level_achieved", new Dictionary<string, string>()
                {
                    {"af_content_id", "coin_500"},
                    {"af_content_type", "coin"},
                    {"af_revenue", "0.99"},
                    {"af_currency", "USD"}
                });
        }
        else if (num == 1) // 골드 3000 in_app 상품 1번
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("name", "coin_3000");
            eventValues.Add("revenue", "4.99");
            eventValues.Add("currency", "USD");
            eventValues.Add("quantity", "1");
            AppsFlyer.trackRichEvent("purchase", eventValues);
            AppsFlyer.trackRichEvent("af_level_achieved", new Dictionary<string, string>()
                {
                    {"af_content_id", "coin_3000"},
                    {"af_content_type", "coin"},
                    {"af_revenue", "4.99"},
                    {"af_currency", "USD"}
                });
        }
        else if (num == 2) // 골드 7000 in_app 상품 2번
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("name", "coin_7000");
            eventValues.Add("revenue", "9.99");
            eventValues.Add("currency", "USD");
            eventValues.Add("quantity", "1");
            AppsFlyer.trackRichEvent("purchase", eventValues);
            AppsFlyer.trackRichEvent("af_level_achieved", new Dictionary<string, string>()
                {
                    {"af_content_id", "coin_7000"},
                    {"af_content_type", "coin"},
                    {"af_revenue", "9.99"},
                    {"af_currency", "USD"}
                });
        }
        else if (num == 3) // 골드 20000 in_app 상품 3번
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("name", "coin_20000");
            eventValues.Add("revenue", "19.99");
            eventValues.Add("currency", "USD");
            eventValues.Add("quantity", "1");
            AppsFlyer.trackRichEvent("purchase", eventValues);
            AppsFlyer.trackRichEvent("af_level_achieved", new Dictionary<string, string>()
                {
                    {"af_content_id", "coin_20000"},
                    {"af_content_type", "coin"},
                    {"af_revenue", "19.99"},
                    {"af_currency", "USD"}
                });
        }
        else if (num == 4) // 할로윈 세트 01 in_app 상품 4번
        {
            // Halloween sets 01 to 05 all cost 2.99 and share af_content_type halloween_set, so
            // only the id tells them apart.
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("name", "halloween_set_01");
            eventValues.Add("revenue", "2.99");
            eventValues.Add("currency", "USD");
            eventValues.Add("quantity", "1");
            AppsFlyer.trackRichEvent("purchase", eventValues);
            AppsFlyer.trackRichEvent("af_level_achieved", new Dictionary<string, string>()
                {
                    {"af_content_id", "halloween_set_01"},
                    {"af_content_type", "halloween_set"},
                    {"af_revenue", "2.99"},
                    {"af_currency", "USD"}
                });
        }
        else if (num == 5) // 할로윈 세트 02 in_app 상품 5번
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("name", "halloween_set_02");
            eventValues.Add("revenue", "2.99");
            eventValues.Add("currency", "USD");
            eventValues.Add("quantity", "1");
            AppsFlyer.trackRichEvent("purchase", eventValues);
            AppsFlyer.trackRichEvent("af_level_achieved", new Dictionary<string, string>()
                {
                    {"af_content_id", "halloween_set_02"},
                    {"af_content_type", "halloween_set"},
                    {"af_revenue", "2.99"},
                    {"af_currency", "USD"}
                });
        }
        else if (num == 6) // 할로윈 세트 03 in_app 상품 6번
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("name", "halloween_set_03");
            eventValues.Add("revenue", "2.99");
            eventValues.Add("currency", "USD");
            eventValues.Add("quantity", "1");
            AppsFlyer.trackRichEvent("purchase", eventValues);
            AppsFlyer.trackRichEvent("af_level_achieved", new Dictionary<string, string>()
                {
                    {"af_content_id", "halloween_set_03"},
                    {"af_content_type", "halloween_set"},
                    {"af_revenue", "2.99"},
                    {"af_currency", "USD"}
                });
        }
        else if (num == 7) // 할로윈 세트 04 in_app 상품 7번
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("name", "halloween_set_04");
            eventValues.Add("revenue", "2.99");
            eventValues.Add("currency", "USD");
            eventValues.Add("quantity", "1");
            AppsFlyer.trackRichEvent("purchase", eventValues);
            AppsFlyer.trackRichEvent("af_level_achieved", new Dictionary<string, string>()
                {
                    {"af_content_id", "halloween_set_04"},
                    {"af_content_type", "halloween_set"},
                    {"af_revenue", "2.99"},
                    {"af_currency", "USD"}
                });
        }
        else if (num == 8) // 할로윈 세트 05 in_app 상품 8번
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("name", "halloween_set_05");
            eventValues.Add("revenue", "2.99");
            eventValues.Add("currency", "USD");
            eventValues.Add("quantity", "1");
            AppsFlyer.trackRichEvent("purchase", eventValues);
            AppsFlyer.trackRichEvent("af_level_achieved", new Dictionary<string, string>()
                {
                    {"af_content_id", "halloween_set_05"},
                    {"af_content_type", "halloween_set"},
                    {"af_revenue", "2.99"},
                    {"af_currency", "USD"}
                });
        }
        else if (num == 9) // 광고 제거 in_app 상품 9번
        {
            // The ad-removal item uses no_ads as both its id and its content type.
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("name", "no_ads");
            eventValues.Add("revenue", "2.99");
            eventValues.Add("currency", "USD");
            eventValues.Add("quantity", "1");
            AppsFlyer.trackRichEvent("purchase", eventValues);
            AppsFlyer.trackRichEvent("af_level_achieved", new Dictionary<string, string>()
                {
                    {"af_content_id", "no_ads"},
                    {"af_content_type", "no_ads"},
                    {"af_revenue", "2.99"},
                    {"af_currency", "USD"}
                });
        }
        

    }

}
