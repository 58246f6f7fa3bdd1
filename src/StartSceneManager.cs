/*
 * Shows a loading screen while another scene loads in the background. The static LoadScene records
 * the target and opens the loading scene, whose Start loads that target asynchronously, fills the
 * bar, and activates it once the bar is full. Labels are localized from the saved language index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class StartSceneManager : MonoBehaviour
{
    /// <summary>
    /// Shared between the static entry point and the loading scene instance that reads it.
    /// </summary>
    public static string nextScene;
    [SerializeField]
    private Image progressBar;
    [SerializeField]
    private Text progressText;
    public Text TitleLabel;
    public Text loadingLabel;
    public Font[] font;
    private string nextSceneName;
    private WaitForSeconds delay = new WaitForSeconds(0.02f);
    void Start()
    {
        StartCoroutine(LoadScene());
        LanguageSet(ObscuredPrefs.GetInt("LANGUAGE", -1));
    }
    public static void LoadScene(string sceneName)
    {
        nextScene = sceneName;
        SceneManager.LoadScene("LoadingScene");
    }
    IEnumerator LoadScene()
    {
        yield return null;

       AsyncOperation op = SceneManager.LoadSceneAsync(nextScene);

        // Holds the scene back, so Unity stops progress at 0.9 until activation is allowed.
        op.allowSceneActivation = false;

        float timer = 0.0f;

        while (!op.isDone)
        {
            yield return delay;

            timer += Time.deltaTime;

            if (op.progress >= 0.9f)
            {
                // Timer is the lerp factor, so the bar eases faster each poll and lands exactly on
                // 1 once timer reaches 1.
                progressBar.fillAmount = Mathf.Lerp(progressBar.fillAmount, 1, timer);
                progressText.text = ((int)(progressBar.fillAmount * 100)).ToString() + "%";

                if (progressBar.fillAmount == 1.0f)
                {
                    op.allowSceneActivation = true;
                }
            }
            else
            {
                progressBar.fillAmount = Mathf.Lerp(progressBar.fillAmount, op.progress, timer);
                progressText.text = ((int)(progressBar.fillAmount * 100)).ToString() + "%";

                if (progressBar.fillAmount >= op.progress)
                {
                    // Resets easing once the bar catches up, so the next gain starts slowly again.
                    timer = 0f;
                }
            }

        }
    }
    public void LanguageSet(int num)
    {
        // -1 is the default when no language was saved.
        if(num== -1)
        {
            FirstLanguageSet();
            return;
        }
        else if (num == 6)
        {
            loadingLabel.text = "载入中...";
            TitleLabel.text = "滑板高手";
        }
        else if (num == 7)
        {
            loadingLabel.text = "載入中...";
            TitleLabel.text = "滑板高手";
        }
        else if (num == 9)
        {
            loadingLabel.text = "로딩중..";
            TitleLabel.text = "SKATER";
        }
        else
        {
            loadingLabel.text = "LOADING..";
            TitleLabel.text = "SKATER";
        }

        // The language index is also the font index, so font needs an entry at each index passed
        // here.
        loadingLabel.font = font[num];
        TitleLabel.font = font[num];
    }

    public void FirstLanguageSet()
    {
        if (Application.systemLanguage.ToString() == "ChineseSimplified")
        {
            LanguageSet(6);
           
        }
        else if (Application.systemLanguage.ToString() == "ChineseTraditional")
        {
            LanguageSet(7);
        }
        else
        {
            LanguageSet(0);
        }
    }
}
