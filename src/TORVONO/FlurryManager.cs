/*
 * Sends analytics through a cross-scene singleton. Start turns on debug logging and opens a
 * session with the two platform ids. Each other method logs one named event, and stage starts
 * embed the country string in the event name. PaymentCheck maps a purchase index from 0 to 9 to a
 * fixed item name, product id and USD price, and records it through the Android payment call
 * together with the device identifier.
 */
using UnityEngine;

namespace TORVONO
{
    /// <summary>
    /// 플러리 코드 관리.
    /// </summary>
    public class FlurryManager : MonoBehaviour
    {
        /// <summary>
        /// These ids are read once, by Start; changing them later affects no session.
        /// </summary>
        public string androidID;
        public string iosID;

        private void Start()
        {
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.SetDebugLogEnabled(true);
            // The iOS id is passed before the Android id, the reverse of the field order.
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.StartSession(iosID, androidID, true);
        }

        public void StartStageCheck(string country)
        {
            // For country "JP" this logs STAGE_JP_START; the argument is inserted unchanged.
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("STAGE_" + country + "_START");
        }

        public void EndlessModeStart()
        {
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("ENDLESS_MODE_START");
        }

        public void BuyCloth()
        {
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("BUY_CLOTH");
        }

        public void BuyEquipmemt()
        {
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("BUY_EQUIPMENT");
        }

        /// <summary>
        /// This method and the ones around it each log a fixed name with no parameters.
        /// </summary>
        public void InterstitialAdsShow()
        {
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("Interstitial_Ads_Show");
        }

        public void VideoAdsShow()
        {
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("Video_Ads_Show");
        }

        public void VideoAdsReward()
        {
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("Video_Ads_Reward");
        }

        public void PaymentCheck(int num)
        {
            // Indices 4 to 8 all log a 2.99 USD set, with consecutive product ids 05 to 09; a num
            // outside 0 to 9 logs nothing.
            if (num == 0)
            {
                // Every branch reports quantity 1 at a fixed price in USD, along with the device's
                // unique identifier; the last argument is null.
                FlurryAnalyticsAndroid.LogPayment("Coin_500", "skater_iap_01", 1, 0.99, "USD",
                    SystemInfo.deviceUniqueIdentifier, null);
            }

            else if (num == 1)
            {
                FlurryAnalyticsAndroid.LogPayment("Coin_3000", "skater_iap_02", 1, 4.99, "USD",
                    SystemInfo.deviceUniqueIdentifier, null);
            }
            else if (num == 2)
            {
                FlurryAnalyticsAndroid.LogPayment("Coin_7000", "skater_iap_03", 1, 9.99, "USD",
                    SystemInfo.deviceUniqueIdentifier, null);
            }
            else if (num == 3)
            {
                FlurryAnalyticsAndroid.LogPayment("Coin_20000", "skater_iap_04", 1, 19.99, "USD",
                    SystemInfo.deviceUniqueIdentifier, null);
            }
            else if (num == 4)
            {
                FlurryAnalyticsAndroid.LogPayment("Holloween_Set_0", "skater_iap_05", 1, 2.99, "USD",
                    SystemInfo.deviceUniqueIdentifier, null);
            }
            else if (num == 5)
            {
                FlurryAnalyticsAndroid.LogPayment("Holloween_Set_1", "skater_iap_06", 1, 2.99, "USD",
                    SystemInfo.deviceUniqueIdentifier, null);
            }
            else if (num == 6)
            {
                FlurryAnalyticsAndroid.LogPayment("Holloween_Set_2", "skater_iap_07", 1, 2.99, "USD",
                    SystemInfo.deviceUniqueIdentifier, null);
            }
            else if (num == 7)
            {
                FlurryAnalyticsAndroid.LogPayment("Holloween_Set_3", "skater_iap_08", 1, 2.99, "USD",
                    SystemInfo.deviceUniqueIdentifier, null);
            }
            else if (num == 8)
            {
                FlurryAnalyticsAndroid.LogPayment("Holloween_Set_4", "skater_iap_09", 1, 2.99, "USD",
                    SystemInfo.deviceUniqueIdentifier, null);
            }
            else if (num == 9)
            {
                FlurryAnalyticsAndroid.LogPayment("No_Ads", "skater_iap_10", 1, 2.99, "USD",
                    SystemInfo.deviceUniqueIdentifier, null);
            }
        }
    }
}
