/*
 * Drives the game screen's UI around one integer, openWindow, which records which window is
 * showing. Update reads it to send the Escape key to the matching back or close button, and
 * several codes are ignored while the camera is moving. Start begins the opening sequence: FadeIn
 * turns on the logo and Google Play buttons, then FadeOutCoroutine fades the logos, resets the
 * GameManager, and either starts the tutorial or slides in the start canvases. The class also
 * pauses and resumes play through Time.timeScale with a 3-2-1 countdown, and runs the black
 * overlay animators. Pop-ups save the current code in a single previousOpenWindow slot and restore
 * it on close, and sound and music flags are stored in ObscuredPrefs and applied by OptionSet.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{

    public Animator CameraPosAnimator;
    public GameManager _gameManager;
    public RectTransform[] halloweenSwichButton;
    public GameObject quitWindow;
    public Button pauseButton;
    public Button pauseWindowCloseButton;
    public Button gameOverNextButton;
    public Button reviveNextButton;
    public Button optionBackButton;
    public Button quitBackButton;
    public Button customizingBackButton;
    public Button languageBackButton;
    public Button openBoxButton;
    public Button boxOkButton;
    public Button mapCloseButton;
    public Button[] mapBackButton;
    public Button creditBackButton;
    public Button stageClearBackButton;
    public Button tutorialPauseBackButton;
    public Button tutorialPauseButton;
    public Button rateWindowBackButton;
    public Button dailyRewardOkButton;
    public Button openItemWindowBackButton;
    public Button permissionBackButton;
    public Button tryItBackButton;
    public Button haloweenBackButton;
    public Button haloweenPopUpBackButton;
    private Vector2 screenSize;
    public GAui[] gameCanvas;
    public Image logoImage;
    public Image startLogo;
    public GAui[] startCanvas;
    public GameObject[] googlePlayButton;
    public GameObject[] gameCenterButton;
    public Button halloweenPopUpButton;
    public Animator mapWindow;
    public NativeShareManager _nativeShareManager;
    public GameObject permissionWindow;
    /// <summary>
    /// Window code read by Update and OnApplicationPause: 0 is the start screen, 1 is play (Escape
    /// presses pause), 17 the pop-up, 18 the rate window, 21 the permission window; -1 marks a
    /// transition in which Escape does nothing.
    /// </summary>
    public int openWindow;
    public Animator[] black;
    public GameObject touchMask;
    public GameObject[] blackImage;
    public Animator musicAnimator;
    public Text resumeTimeCount;
    public Animator blackMaskAnimator;
    public int blackMaskOffNum;
    public Button[] blackMaskOffButton;
    /// <summary>
    /// One slot only, so a second save before a load overwrites the first; nested windows cannot be
    /// unwound more than one level.
    /// </summary>
    private int previousOpenWindow;
    public GameObject[] popUpContents;
    public GameObject popUpWindow;
    public GameObject rateWindow;
    public RectTransform buttonBox;
    public Animator buttonBoxAnimator;
    public Animator buttonBoxAnimator2;
    /// <summary>
    /// Subtracted from the logo colours once per fade step; 50 steps of 0.02 take alpha from 1 to
    /// 0, with RGB clamped at zero.
    /// </summary>
    private Color alpaControl = new Color(0, 0, 0, 0.02f);
    /// <summary>
    /// Cached and reused by OpenWindowDelaySetCoroutine; it counts scaled time, so the delay
    /// stretches while timeScale is 0.
    /// </summary>
    private WaitForSeconds openWindowDelay = new WaitForSeconds(0.5f);
    /// <summary>
    /// Cached copies of the MUSIC_ON and SOUND_ON prefs, refreshed only by OptionSet.
    /// </summary>
    private int soundOn, musicOn;
    public GameObject soundBox;
    public AudioSource toggleAudio;
    public Image musicOnOff;
    public Image soundOnOff;
    public Sprite musicOnSprite, musicOffSprite;
    public Sprite soundOnSprite, soundOffSprite;
    public AudioSource[] _audioSource;
    private string iosVersion;

    void Start()
    {
        // FadeIn is started by name, so it could be stopped only by a name-based StopCoroutine.
        StartCoroutine("FadeIn");
        OptionSet();
        screenSize = new Vector2(Screen.width, Screen.height);
    }

    private void Update()
    {
        // Unity reports the Android back button as Escape. Codes with no branch (such as -1) make
        // the press do nothing, and where a camera check applies a press during camera movement is
        // dropped, not queued.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (openWindow == 0)
            {
                // From the start screen the quit dialog opens and the code becomes 6, so a second
                // Escape reaches quitBackButton and closes it.
                if (!_gameManager._cameraControl.cameraMoving)
                {
                    quitWindow.SetActive(true);
                    openWindow = 6;
                    _gameManager.ClickSoundPlay();
                }
            }
            else if (openWindow == 1)
            {
                if (!_gameManager._cameraControl.cameraMoving)
                {
                    pauseButton.onClick.Invoke();
                }
            }
            else if (openWindow == 2)
            {
                if (!_gameManager._cameraControl.cameraMoving)
                {
                    pauseWindowCloseButton.onClick.Invoke();
                }
            }
            else if (openWindow == 3)
            {
                gameOverNextButton.onClick.Invoke();
            }
            else if (openWindow == 4)
            {
                reviveNextButton.onClick.Invoke();
            }
            else if (openWindow == 5)
            {
                if (!_gameManager._cameraControl.cameraMoving)
                {
                    optionBackButton.onClick.Invoke();
                }
            }
            else if (openWindow == 6)
            {
                quitBackButton.onClick.Invoke();
            }
            else if (openWindow == 7)
            {
                if (!_gameManager._cameraControl.cameraMoving)
                {
                    customizingBackButton.onClick.Invoke();
                }
            }
            else if (openWindow == 8)
            {
                if (!_gameManager._cameraControl.cameraMoving)
                {
                    languageBackButton.onClick.Invoke();
                }
            }
            else if (openWindow == 9)
            {
                openBoxButton.onClick.Invoke();
            }
            else if (openWindow == 10)
            {
                boxOkButton.onClick.Invoke();
            }
            else if (openWindow == 11)
            {
                if (!_gameManager._cameraControl.cameraMoving)
                {
                    mapCloseButton.onClick.Invoke();
                }
            }
            else if (openWindow == 12)
            {
                if (!_gameManager._cameraControl.cameraMoving)
                {
                    // Every active back button is invoked, so if more than one is active, each one
                    // fires for a single press.
                    for (int i = 0; i < mapBackButton.Length; i++)
                    {
                        if (mapBackButton[i].gameObject.activeSelf)
                        {
                            mapBackButton[i].onClick.Invoke();
                        }
                    }
                }
            }
            else if (openWindow == 13)
            {
                if (!_gameManager._cameraControl.cameraMoving)
                {
                    creditBackButton.onClick.Invoke();
                }
            }
            else if (openWindow == 14)
            {
                stageClearBackButton.onClick.Invoke();
            }
            else if (openWindow == 15)
            {
                tutorialPauseBackButton.onClick.Invoke();
            }
            else if (openWindow == 16)
            {
                tutorialPauseButton.onClick.Invoke();
            }
            else if (openWindow == 17)
            {
                PopUpWindowClose();
            }
            else if (openWindow == 18)
            {
                rateWindowBackButton.onClick.Invoke();
            }
            else if (openWindow == 19)
            {
                dailyRewardOkButton.onClick.Invoke();
            }
            else if (openWindow == 20)
            {
                openItemWindowBackButton.onClick.Invoke();
            }
            else if (openWindow == 21)
            {
                permissionBackButton.onClick.Invoke();
            }
            else if (openWindow == 22)
            {
                tryItBackButton.onClick.Invoke();
            }
            else if (openWindow == 23)
            {
                haloweenBackButton.onClick.Invoke();
            }
            else if (openWindow == 24)
            {
                haloweenPopUpBackButton.onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Animator bools "0" to "3" are cleared first so that only one position is set; for num 2,
    /// "0", "1" and "3" end false and "2" true.
    /// </summary>
    public void CameraMove(int num)
    {
        for (int i = 0; i < 4; i++)
        {
            CameraPosAnimator.SetBool(i.ToString(), false);
        }
        CameraPosAnimator.SetBool(num.ToString(), true);
    }

    public void GameStart()
    {
        // Game canvases are enabled before MoveIn so the move animation has an active object to
        // run on.
        for (int i = 0; i < gameCanvas.Length; i++) {
            gameCanvas[i].gameObject.SetActive(true);
            gameCanvas[i].MoveIn();
        }

        for (int i = 0; i < startCanvas.Length; i++)
        {
            startCanvas[i].MoveOut();
        }
    }

    IEnumerator FadeIn()
    {
        // Everything up to the yield runs in the first frame; the yield only ends the coroutine.
        startLogo.gameObject.SetActive(true);

        _gameManager._googlePlayManager.StartGooglePlayActivate();
        for (int i = 0; i < googlePlayButton.Length; i++)
        {
            googlePlayButton[i].SetActive(true);
        }

        for (int i = 0; i < gameCenterButton.Length; i++)
        {
            gameCenterButton[i].SetActive(false);
        }

        // Started from inside FadeIn, so the fade begins in the same frame as the Google Play
        // activation call.
        FadeOut();

        yield return null;
    }

    public void FadeOut()
    {
        StartCoroutine("FadeOutCoroutine");
    }

    IEnumerator FadeOutCoroutine()
    {
        // Realtime waits let the fade run whatever Time.timeScale is; 50 steps of at least 0.01 s
        // give about half a second.
        WaitForSecondsRealtime delay = new WaitForSecondsRealtime(0.01f);

        _gameManager._heyzapManager.HeyzapStart();

        for (int i = 0; i < 50; i++)
        {
            logoImage.color -= alpaControl;
            startLogo.color -= alpaControl;
            yield return delay;
            // The Reset call comes after the last wait, when both logos have reached zero alpha.
            if (i == 49)
            {
                _gameManager.Reset();
            }
            // The check runs after the second step's wait, so the camera "Start" trigger fires
            // about 0.02 s into the fade.
            if(i == 1)
            {
                _gameManager._cameraControl.cameraAnimator.SetTrigger("Start");
            }
        }
        GC.Collect();

        // A TUTORIAL value of 0, including a missing key, means the tutorial has not been
        // finished, so it starts instead of the start menu.
        if (ObscuredPrefs.GetInt("TUTORIAL", 0) == 0)
        {
            _gameManager.TutorialStart();
        }
        else
        {
            startCanvas[0].gameObject.SetActive(true);
            startCanvas[1].gameObject.SetActive(true);
            startCanvas[0].MoveIn();
            startCanvas[1].MoveIn();
            openWindow = 0;
            // Any other stored value shows the two start canvases, makes Escape open the quit
            // dialog (code 0), and sets tutorial to -1.
            _gameManager.tutorial = -1;
        }

        yield return new WaitForSecondsRealtime(0.25f);

        logoImage.gameObject.SetActive(false);
        startLogo.gameObject.SetActive(false);

        _gameManager.musicManager.enabled = true;
        // Code 0 takes BlackOutCoroutine's default branch, which blocks touches for 0.6 s while
        // the camera starts.
        StartCoroutine(BlackOutCoroutine(0));
        _gameManager._cameraControl.StartCamera();

        yield return new WaitForSecondsRealtime(1.0f);
        // GetPrice waits a further real second after the camera starts.
        _gameManager._inAppPurchaser.GetPrice();
    }

    public void MapOpen(bool OnOff)
    {
        mapWindow.SetBool("Open", OnOff);
        if (OnOff)
        {
            _gameManager.ScrollOpenSoundPlay();
        }
        else
        {
            _gameManager.ScrollCloseSoundPlay();
        }
        
    }

    public void Share()
    {
        // Sharing needs storage write permission. Without it the current state is saved and the
        // permission window opens as state 21.
        AndroidRuntimePermissions.Permission result = AndroidRuntimePermissions.CheckPermission("android.permission.WRITE_EXTERNAL_STORAGE");
        if (result == AndroidRuntimePermissions.Permission.Granted)
        {
            _nativeShareManager.SSShare();
        }
        else
        {
            permissionWindow.SetActive(true);
            PreviousOpenWindowSave();
            OpenWindowSet(21);
        }
    }

    public void OpenWindowSet(int num)
    {
        openWindow = num;
    }

    public void OpenWindowDelasySet(int num)
    {
        StartCoroutine(OpenWindowDelaySetCoroutine(num));
    }
    IEnumerator OpenWindowDelaySetCoroutine(int num)
    {
        // Setting -1 makes Update ignore Escape, and the touch mask blocks input until the 0.5 s
        // delay ends and the new code applies.
        openWindow = -1;
        touchMask.SetActive(true);
        yield return openWindowDelay;
        openWindow = num;
        touchMask.SetActive(false);
    }

    /// <summary>
    /// -1 raises only the touch mask and no black animator; BlackOut(-1) later lowers it after 0.6
    /// s through BlackOutCoroutine.
    /// </summary>
    public void BlackIn(int num)
    {
        if (num == -1)
        {
            touchMask.SetActive(true);
        }
        else
        {
            black[num].SetBool("BlackOn", true);
        }
    }

    public void BlackOut(int num)
    {
        // -3 or lower fades black[0] and moves the camera; -2 and -1 run only the coroutine; 0 and
        // above fade black[num], so num must be a valid index.
        if(num < -2)
        {
            black[0].SetBool("BlackOn", false);
            StartCoroutine(BlackOutCoroutine(num));
        }
        else if(num < 0)
        {
           
            StartCoroutine(BlackOutCoroutine(num));
        }
        else
        {
            black[num].SetBool("BlackOn", false);
            StartCoroutine(BlackOutCoroutine(num));
        }
        
    }

    IEnumerator BlackOutCoroutine(int num)
    {
        // -2 and -3 do the same camera move; every other value, including -4 or lower, masks
        // touches for 0.6 real seconds.
        if(num == -2)
        {
            _gameManager._cameraControl.CameraMoveStart();
            yield return new WaitForSecondsRealtime(0.6f);
            _gameManager._cameraControl.CameraMoveComplete();
        }
        else if(num == -3)
        {
            _gameManager._cameraControl.CameraMoveStart();
            yield return new WaitForSecondsRealtime(0.6f);
            _gameManager._cameraControl.CameraMoveComplete();
        }
        else
        {
            touchMask.SetActive(true);

            yield return new WaitForSecondsRealtime(0.6f);

            touchMask.SetActive(false);
        }
    }

    public void MusicOnOff(bool OnOff)
    {
        musicAnimator.SetBool("VolumeUp", OnOff);
    }

    public void Pause()
    {
        Time.timeScale = 0;
        // Stops a countdown already running, which would otherwise set timeScale back to 1 during
        // the pause. The name-based stop matches because TimeScaleReset starts it by name.
        StopCoroutine("TimeScaleResetCoroutine");
        
        MusicOnOff(false);
    }

    public void TimeScaleZero()
    {
        Time.timeScale = 0;
    }

    /// <summary>
    /// Realtime waits are needed because timeScale is 0 during the countdown; play resumes 0.3 + 4
    /// × 0.5 = 2.3 s after the call.
    /// </summary>
    IEnumerator TimeScaleResetCoroutine()
    {
        MusicOnOff(true);
        yield return new WaitForSecondsRealtime(0.3f);

        resumeTimeCount.gameObject.SetActive(true);
        resumeTimeCount.text = "3";
        _gameManager.TimeCountSoundPlay();

        yield return new WaitForSecondsRealtime(0.5f);

        resumeTimeCount.text = "2";
        _gameManager.TimeCountSoundPlay();

        yield return new WaitForSecondsRealtime(0.5f);

        resumeTimeCount.text = "1";
        _gameManager.TimeCountSoundPlay();

        yield return new WaitForSecondsRealtime(0.5f);

        resumeTimeCount.text = "GO!";
        _gameManager.TimeCountEndSoundPlay();
        // At "GO!" the first black overlay fades, 0.5 s before time starts again.
        BlackOut(0);

        yield return new WaitForSecondsRealtime(0.5f);
        
        resumeTimeCount.gameObject.SetActive(false);
        Time.timeScale = 1;
        
    }

    public void TimeScaleReset()
    {
        // Restarting, rather than only starting, keeps two countdowns from overlapping when resume
        // is pressed twice.
        StopCoroutine("TimeScaleResetCoroutine");
        StartCoroutine("TimeScaleResetCoroutine");
    }

    public void TimeScaleOne()
    {
        MusicOnOff(true);
        Time.timeScale = 1;
    }

    public void BlackMaskOnOf(bool OnOff)
    {
        blackMaskAnimator.SetBool("BlackOn", OnOff);
    }

    public void BlackMaskOffSet(int num)
    {
        blackMaskOffNum = num;
    }

    public void BlackMaskOff()
    {
        // blackMaskOffNum must have been set by BlackMaskOffSet to a valid index before a tap on
        // the mask arrives here.
        blackMaskOffButton[blackMaskOffNum].onClick.Invoke();
    }

    public void PopUpWindowOpen(int num)
    {
        popUpWindow.SetActive(true);
        // The window underneath is saved so PopUpWindowClose can return Escape handling to it.
        // Opening a pop-up over a pop-up saves 17, so closing goes back to the pop-up code.
        previousOpenWindow = openWindow;
        // All contents are hidden first so only entry num is showing; num must be within
        // popUpContents.
        for (int i = 0; i < popUpContents.Length; i++)
        {
            popUpContents[i].SetActive(false);
        }
        popUpContents[num].SetActive(true);
        openWindow = 17;
    }

    public void PopUpWindowClose()
    {
        popUpWindow.SetActive(false);
        openWindow = previousOpenWindow;
        _gameManager.ClickSoundPlay();
    }

    public void PreviousOpenWindowSave()
    {
        previousOpenWindow = openWindow;
    }

    public void PreviousOpenWindowLoad()
    {
        openWindow = previousOpenWindow;
    }

    public void RateWindowOpen()
    {
        // The counter rises on every call, but the window shows only when it was exactly 10
        // beforehand, which is the eleventh call. Past 10 it never equals 10 again, so the window
        // shows once.
        if (ObscuredPrefs.GetInt("RATE_COUNT", 0) == 10)
        {
            PreviousOpenWindowSave();
            rateWindow.SetActive(true);
            openWindow = 18;
        }
        ObscuredPrefs.SetInt("RATE_COUNT", ObscuredPrefs.GetInt("RATE_COUNT", 0) + 1);
    }

    void OnApplicationPause(bool state)
    {
        // state is true when the app goes to the background; during play (code 1) this presses
        // pause so the game is stopped on return.
        if (state)
        {
            if(openWindow == 1)
            {
                pauseButton.onClick.Invoke();
            }
        }
    }

    public void ButtonBoxOnOff()
    {
        // Exact float checks: x at -120 opens the box and x at 360 closes it. Any position in
        // between, such as mid-animation, matches neither, so the tap is ignored.
        if(buttonBox.anchoredPosition.x == -120f)
        {
            buttonBoxAnimator.SetBool("Open", true);
            // The second animator moves only on narrower screens: 1024×768 gives 1.33 and moves
            // both, while 1920×1080 gives 1.78 and moves only the first.
            if ((float)Screen.width / Screen.height < 1.55f)
            {
                buttonBoxAnimator2.SetBool("Open", true);
            }
            _gameManager.ClickSoundPlay();
            
            return;
        }

        if (buttonBox.anchoredPosition.x == 360f)
        {
            buttonBoxAnimator.SetBool("Open", false);
            if ((float)Screen.width / Screen.height < 1.55f)
            {
                buttonBoxAnimator2.SetBool("Open", false);
            }
            _gameManager.ClickSoundPlay();
            return;
        }
    }

    public void SoundOnOff()
    {
        // A missing SOUND_ON key counts as on, so the first toggle turns sound off. The click
        // plays only when switching back on, before OptionSet unmutes the sources.
        if (ObscuredPrefs.GetInt("SOUND_ON", 1) == 1)
        {
            ObscuredPrefs.SetInt("SOUND_ON", 0);
        }
        else
        {
            toggleAudio.Play();
            ObscuredPrefs.SetInt("SOUND_ON", 1);
        }
        OptionSet();
    }

    public void MusicOnOff()
    {
        // Works like SoundOnOff for MUSIC_ON; OptionSet then applies the new value to the music
        // source.
        if (ObscuredPrefs.GetInt("MUSIC_ON", 1) == 1)
        {
            ObscuredPrefs.SetInt("MUSIC_ON", 0);
        }
        else
        {
            toggleAudio.Play();
            ObscuredPrefs.SetInt("MUSIC_ON", 1);
        }
        OptionSet();
    }

    void OptionSet()
    {
        musicOn = ObscuredPrefs.GetInt("MUSIC_ON", 1);
        soundOn = ObscuredPrefs.GetInt("SOUND_ON", 1);

        // Only the value 1 counts as on; any other stored number mutes and shows the off sprite.
        if (musicOn == 1)
        {
            musicOnOff.sprite = musicOnSprite;
            _gameManager.musicManager.mute = false;
        }
        else
        {
            musicOnOff.sprite = musicOffSprite;
            _gameManager.musicManager.mute = true;
        }

        if (soundOn == 1)
        {
            soundOnOff.sprite = soundOnSprite;
            _gameManager._audioSource.mute = false;
            for (int i = 0; i < _audioSource.Length; i++)
            {
                _audioSource[i].mute = false;
            }
            // soundBox is shown or hidden together with the sound flag.
            soundBox.SetActive(true);
        }
        else
        {
            soundOnOff.sprite = soundOffSprite;
            _gameManager._audioSource.mute = true;
            for (int i = 0; i < _audioSource.Length; i++)
            {
                _audioSource[i].mute = true;
            }
            soundBox.SetActive(false);
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// This method and the ones below hand a fixed address to Application.OpenURL, which leaves it
    /// to the operating system's browser or mail handler.
    /// </summary>
    public void ReviewURLOpen()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public void SendEmail()
    {
        Application.OpenURL("mailto:support@studio.example");
    }


    public void OpenWeibo()
    {
        Application.OpenURL("http://weibo.studio.example/official");
    }

    public void OpenFaceBook()
    {
        Application.OpenURL("https://social.studio.example/official");
    }

    public void OpenRalleLin()
    {
        Application.OpenURL("https://store.studio.example/developer");
    }

    public void OpenPrivacyPolicyLink()
    {
        Application.OpenURL("http://games.studio.example/en/PrivacyPolicy.html");
    }

    public void OpenTermsOfService()
    {
        Application.OpenURL("http://games.studio.example/en/TermsOfService.html");
    }

    public void OpenADChoies()
    {
        Application.OpenURL("http://games.studio.example/en/AdvertisingChoices.html");
    }
}
