using UnityEngine;

/// <summary>
/// Shares a screenshot with the share text LanguageManager put into GameManager._unishare, through
/// the UniShare plug-in. The callers check the storage permission first.
/// </summary>
public class NativeShareManager : MonoBehaviour
{
    public void SSShare()
    {
        GameManager.me._unishare.ShareScreenshot();
    }
}
