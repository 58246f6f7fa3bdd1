// Stand-in for the UniShare plug-in: the device's share sheet. ShareScreenshot prints the text and the
// screenshot it would share.
using UnityEngine;

public class UniShare : MonoBehaviour
{
    public string ShareText;

    public void ShareScreenshot()
    {
        Debug.Log("Share sheet: \"" + ShareText + "\" with a screenshot " + Screen.width + "x" + Screen.height);
    }
}
