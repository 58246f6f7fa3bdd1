// Stand-in for the AppsFlyer and Flurry analytics SDKs: each session start and each event is printed
// on one line with its values. SingletonCrossSceneAutoCreate<T> makes its component on first use.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    private static bool isDebug;
    private static string appsFlyerKey;
    private static string appID;

    public static void setIsDebug(bool shouldEnable) { isDebug = shouldEnable; }
    public static void setAppsFlyerKey(string key) { appsFlyerKey = key; }
    public static void setAppID(string appId) { appID = appId; }

    public static void init(string key, string callbackObject)
    {
        appsFlyerKey = key;
        Debug.Log("AppsFlyer session started: key " + appsFlyerKey + ", app " + appID + ", callbacks " + callbackObject + (isDebug ? ", debug" : ""));
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("AppsFlyer event " + eventName + " " + AnalyticsText.Format(eventValues));
    }
}

public class FlurryAnalytics : MonoBehaviour
{
    private bool debugLog;

    public void SetDebugLogEnabled(bool enabled)
    {
        debugLog = enabled;
    }

    public void StartSession(string iosApiKey, string androidApiKey, bool sendErrorsToFlurry)
    {
        string key = Application.platform == RuntimePlatform.Android ? androidApiKey : iosApiKey;
        Debug.Log("Flurry session started: key " + key + (debugLog ? ", debug" : ""));
    }

    public void LogEvent(string eventName)
    {
        Debug.Log("Flurry event " + eventName);
    }
}

public static class FlurryAnalyticsAndroid
{
    public static void LogPayment(string productName, string productId, int quantity, double price, string currency, string transactionId, Dictionary<string, string> parameters)
    {
        Debug.Log("Flurry payment " + productName + " (" + productId + ") x" + quantity + " " + price.ToString(CultureInfo.InvariantCulture) + " " + currency + ", transaction " + transactionId + " " + AnalyticsText.Format(parameters));
    }
}

public static class SingletonCrossSceneAutoCreate<T> where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                instance = go.AddComponent<T>();
                Object.DontDestroyOnLoad(go);
            }
            return instance;
        }
    }
}

static class AnalyticsText
{
    // {key=value, key=value}, in the order the game added them.
    public static string Format(Dictionary<string, string> values)
    {
        if (values == null) return "{}";
        return "{" + string.Join(", ", values.Select(v => v.Key + "=" + v.Value)) + "}";
    }
}
