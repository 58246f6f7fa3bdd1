/*
 * Drives the game's runs: it fills pools of rails and coins, puts the player back at the start
 * with one starting rail, starts endless, stage or tutorial runs, turns the player's x position
 * into a throttled score, and handles game over and revive. Coins, best score, try-on outfits,
 * daily rewards, Halloween purchases and a reward countdown persist through ObscuredPrefs keys;
 * coins and best score carry an offset of 123 that every label subtracts. BackChange picks a
 * background block and recolors rails, UI, shop boxes, star gauge and particles from the shared
 * color tables, and it swaps the music clip. MAKE must fill the pools before Reset or the start
 * methods can place rails; Reset runs before each run and GameOver ends one, while coroutines
 * started in Start keep the score and reward timer ticking for the object's lifetime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameManager : MonoBehaviour {


    /// <summary>
    /// 0 is the endless run and 1 the stage run, as GameStart and StageGameStart set it through
    /// GameModeSet; PlusSocre only fills the star gauge while it is 1.
    /// </summary>
    public int gameMode = 0;

    /// <summary>
    /// Holder for one pool index; each of the three arrays below fills and reads only the list that
    /// shares its own name.
    /// </summary>
    [System.Serializable]
    public class railPool_Mother
    {
        public List<GameObject> railPool = new List<GameObject>();
        public List<GameObject> stageRailPool = new List<GameObject>();

        public List<GameObject> tutorialRailPool = new List<GameObject>();
    }

    /// <summary>
    /// One entry per railPrefab index; CreateRail puts five inactive copies of railPrefab[i] into
    /// railPool[i].railPool, so railPrefab needs at least as many entries as this array.
    /// </summary>
    public railPool_Mother[] railPool = new railPool_Mother[23];
    /// <summary>
    /// Entry k holds one copy of each prefab in stageRailPrefab_k, so StageGameStart can reach a
    /// stage's rail directly by land map and stage number.
    /// </summary>
    public railPool_Mother[] stageRailPool = new railPool_Mother[6];

    /// <summary>
    /// Filled with five copies per tutorialRailPrefab entry; Reset and TutorialStart place rails
    /// only from pool 0.
    /// </summary>
    public railPool_Mother[] tutorialRailPool = new railPool_Mother[3];

    public GameObject[] railPrefab;

    public GameObject[] stageRailPrefab_0;

    public GameObject[] stageRailPrefab_1;

    public GameObject[] stageRailPrefab_2;

    public GameObject[] stageRailPrefab_3;

    public GameObject[] stageRailPrefab_4;

    public GameObject[] stageRailPrefab_5;

    public GameObject[] tutorialRailPrefab;

    public GameObject coinPrefab;
    public GameObject introCoinPrefab;

    /// <summary>
    /// Fixed set of 50 coins built by CreateCoin; RailFalse hides every one of them between runs.
    /// </summary>
    public List<GameObject> coinPool = new List<GameObject>();
    public List<GameObject>[] stageRailPools = new List<GameObject>[6] 
    { 
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>()
    };


    public List<GameObject>[] tutorialRailPools = new List<GameObject>[3] 
    { 
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>()
    };

    public List<GameObject>[] railPools = new List<GameObject>[23] 
    { 
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>()
    };

    public List<GameObject> introCoinPool = new List<GameObject>();

    public Transform startPos;

    public GameObject player;
    public PlayerControl _playerControl;
    public UIManager _uiManager;
    public AudioSource _audioSource;
    public AudioSource musicManager;
    public CameraControl _cameraControl;
    public ShopManager _shopManager;
    public LanguageManager _languageManager;
    public StageManager _stageManager;
    public GooglePlayManager _googlePlayManager;
    public UniShare _unishare;
    public InAppPurchaser _inAppPurchaser;
    public TORVONO.FlurryManager _flurryManager;
    public AppsFlyerManager _appsflyerManager;
    public HeyzapManager _heyzapManager;
    public GameCenterControl _gameCenterControl;
    public UniShare _uniShare;



    public Transform railBox;
    public Transform introCoinBox;
    public Transform objectBox;

    public Transform coinGoalPos;

    /// <summary>
    /// Cached so the score loop yields every 0.1 s without allocating a new wait object on each
    /// pass; the other WaitForSeconds fields are cached the same way.
    /// </summary>
    WaitForSeconds lateUpdateDelay = new WaitForSeconds(0.1f);

    public AudioClip[] gameMusic;
    
    /// <summary>
    /// Index of the current background as set by BackChange; it selects the entry in railColor,
    /// lightColor, middleColor and gameMusic, and RandomBack re-rolls so it does not pick this
    /// value again.
    /// </summary>
    public int railColorNum = 0;

    public Color[] railColor;
    public Color[] lightColor;
    public Color[] middleColor;

    public Text[] scoreBoxLabel;

    /// <summary>
    /// Points at the instance that Awake assigns.
    /// </summary>
    public static GameManager me;

    public bool noAds;
    public GameObject[] noAdsButton;

    private int randomBackNum;

    /// <summary>
    /// Pool index that Reset or RailTest last used for the starting rail.
    /// </summary>
    private int startRailNum = 0;


    public GameObject moveButton;
    public bool gameStart = false;
    public GameObject startCanvasMask;
    public GameObject backCanvas;
    public GameObject leftFlag;
    public GameObject starGaugeBox;


    public Sprite[] tryItPlayerSprite;
    public Sprite[] tryItItemSprite;
    public GAui tryItWindow;
    public Image[] tryItItemImage;
    public Image tryItPlayer;
    private int tryItNum;
    public Text tryItCountLabel;
    public GameObject tryItBox;
    public Image tryItFace;

    /// <summary>
    /// Balance stored with an offset of 123: Start reads COIN with 123 as default and each label
    /// shows coin - 123, so a fresh install displays 0.
    /// </summary>
    public int coin;
    public Text[] coinLabel;
    public GameObject[] coinCollectEffect;
    public Text[] scoreLabel;
    public int score;
    /// <summary>
    /// Distance score from the latest ScoreSet pass, before it is compared with disScore.
    /// </summary>
    private int newScore;
    /// <summary>
    /// Highest distance score of the run; ScoreSet only ever raises it, so moving backwards never
    /// lowers it. It carries the same 123 offset as newScore.
    /// </summary>
    public int disScore = 0;
	/// <summary>
	/// Trick points of the run added by PlusSocre, kept without any offset.
	/// </summary>
	public int plusScore = 0;
    private Transform playerTransform;
    public Text leftDistance;
    public Transform flagPos;

    public Text plusScoreLabel;

    public Text[] stageScoreLabel;
    public Image starGauge;
    public Image starGaugeBack;
    public Image[] starGaugeImage;
    private float starGaugeValue;
    public ParticleSystem[] starEffect;

    WaitForSeconds tryWindowDelay = new WaitForSeconds(0.01f);
    WaitForSeconds plusScoreDelay = new WaitForSeconds(0.01f);

    /// <summary>
    /// Coins picked up one at a time during this run; CoinUp counts only calls with num 1, and
    /// Reset clears it.
    /// </summary>
    private int curruntCoinCout;

    public GAui[] gameOverWindow;
    WaitForSeconds gameOverDelay = new WaitForSeconds(0.8f);

    private bool haloweenOn = false;
    public GameObject[] halloweenOnOffButton;
    
    WaitForSeconds HaloweenOnOffDelay = new WaitForSeconds(0.5f);
    public GAui halloweenWindowGaui;
    public GameObject halloweenPopUpWindow;
    public GameObject[] halloweenPopUpContents;
    public Image[] halloweenBuyMask;

	public Image reviveGauge;
    public Button noReviveButton;
	float reviveGaugeFloat;
    WaitForSeconds reviveGaugeDownDelay0 = new WaitForSeconds(0.3f);
    WaitForSeconds reviveGaugeDownDelay1 = new WaitForSeconds(0.04f);
    /// <summary>
    /// Revives used in this run; GameOver offers the revive window only while it is below 3.
    /// </summary>
    public int revive;
    /// <summary>
    /// Set by NoRevive; while true, Revive ignores calls, and Reset clears it for the next run.
    /// </summary>
    public bool noRevive;

    public int bestScore;
    public Text bestScoreLabel;
    public Text distanceScoreLabel;
    public Text trickScoreLabel;
    public Text curruntCoinLabel;

    private int dailyRewardItemNum;
    private int dayNum;
    public Image[] dailyRewardImage;
    public Sprite[] dailyRewardSprite_0;
    public Sprite[] dailyRewardSprite_1;
    public Sprite[] dailyRewardSprite_2;
    public Sprite[] dailyRewardSprite_3;
    public Sprite[] dailyRewardSprite_4;
    public GameObject[] todayReward;
    public GameObject[] rewardCheck;
    public GameObject dailyRewardWindow;
    public GameObject newImage;
    public GameObject freeImage;

    /// <summary>
    /// Awake runs before any Start in the scene, so me is already assigned when other components
    /// start.
    /// </summary>
    public void Awake()
    {
        me = this;
    }


    public void Clear()
    {
        // Erases every ObscuredPrefs key, including coins, best score, tutorial state, trial
        // outfit and reward dates that this class reads later.
        ObscuredPrefs.DeleteAll();
    }
	/// <summary>
	/// The order matters: haloweenOn must be read before RandomBack picks a background range, and
	/// CheckCountTime must correct the saved countdown before TimeCount begins decrementing it.
	/// </summary>
	void Start () {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Halloween backgrounds are on until HaloweenOnOff stores false.
        haloweenOn = ObscuredPrefs.GetBool("HALLOWEEN", true);//할로윈 체크

        RandomBack();//랜덤배경


        // Cached for ScoreSet, which reads the player's x position ten times a second.
        playerTransform = player.GetComponent<Transform>();

        // Started by name, the score loop runs every 0.1 s instead of every frame and never ends
        // on its own.
        StartCoroutine("LateUpdateCoroutine");


        NoAdsCheck();//노 에즈체크

        // With no saved value the balance starts at 123, which the labels show as 0.
        coin = ObscuredPrefs.GetInt("COIN", 123);

        for (int i = 0; i < coinLabel.Length; i++)
        {
            coinLabel[i].text = (coin - 123).ToString();
        }


        // Adjusts the stored countdown for the time since the last saved timestamp before
        // TimeCount's first tick.
        CheckCountTime();
        StartCoroutine("TimeCount");
        // Writes a timestamp every second so CheckCountTime can measure how long the app was
        // closed or paused.
        StartCoroutine("SaveNowTime");

        HalloweenItemBuyCheck();
    }


    /// <summary>
    /// Stores the flag first because NoAdsCheck reads it back to swap the buttons and refresh
    /// noAds.
    /// </summary>
    public void NoAds()
    {
        ObscuredPrefs.SetBool("NO_ADS", true);
        NoAdsCheck();
    }

    void NoAdsCheck() {

        // Button 0 is shown while ads are on and button 1 once NO_ADS is stored.
        if (ObscuredPrefs.GetBool("NO_ADS", false))
        {
            noAdsButton[0].SetActive(false);
            noAdsButton[1].SetActive(true);
        }
        else
        {
            noAdsButton[0].SetActive(true);
            noAdsButton[1].SetActive(false);
        }

        noAds = ObscuredPrefs.GetBool("NO_ADS", false);
    }


    /// <summary>
    /// Fills every pool once; a second call adds another full set of copies to each list instead of
    /// replacing them.
    /// </summary>
    public void MAKE()
    {
        CreateRail();
        CreateTutorialRail();
        CreateCoin();
        CreateIntroCoin();
        CreateStageRail();
    }

    /// <summary>
    /// Mode 0 hides backCanvas and every city background of _stageManager; any other value only
    /// shows backCanvas and leaves the city backgrounds untouched.
    /// </summary>
    public void GameModeSet(int num)
    {
        gameMode = num;

        if (num == 0)
        {
            backCanvas.SetActive(false);
            for (int i = 0; i < _stageManager.cityBack.Length; i++)
            {
                _stageManager.cityBack[i].SetActive(false);
            }
        }
        else {

    
            backCanvas.SetActive(true);
        }
        
    }

    IEnumerator LateUpdateCoroutine()
    {

        while (true)
        {
            ScoreSet();

            yield return lateUpdateDelay;

        }
    }

    



    /// <summary>
    /// Each copy is named by pool and slot, so Rail_0_4_2 is the third copy of railPrefab[4];
    /// copies start inactive under railBox, which lets a later search for an inactive copy claim
    /// one.
    /// </summary>
    void CreateRail() {

        for (int i = 0; i < railPool.Length; i++)
        {
            for (int j = 0; j < 5; j++)
            {

                GameObject go = Instantiate(railPrefab[i]);
                go.name = "Rail_0_" + i.ToString() + "_" + j.ToString();
                go.transform.SetParent(railBox);
                go.SetActive(false);
                railPool[i].railPool.Add(go);
            }


        }
    }

    void CreateTutorialRail()
    {

        for (int i = 0; i < tutorialRailPool.Length; i++)
        {
            for (int j = 0; j < 5; j++)
            {

                GameObject go = Instantiate(tutorialRailPrefab[i]);
                go.name = "TutorialRail_" + i.ToString() + "_" + j.ToString();
                go.transform.SetParent(railBox);
                go.SetActive(false);
                tutorialRailPool[i].tutorialRailPool.Add(go);
            }


        }
    }

    /// <summary>
    /// Coins start inactive under objectBox; the count is fixed at 50 and the pool does not grow.
    /// </summary>
    void CreateCoin() {

        int coinPoolNum = 50;

        for (int i = 0; i < coinPoolNum; i++)
        {
            GameObject go = Instantiate(coinPrefab);
            go.name = "Coin_" + i.ToString();
            go.SetActive(false);
            go.transform.SetParent(objectBox);
            coinPool.Add(go);
        }
    }

    void CreateIntroCoin()
    {

        int coinPoolNum = 20;

        for (int i = 0; i < coinPoolNum; i++)
        {
            GameObject go = Instantiate(introCoinPrefab);
            go.name = "IntroCoin_" + i.ToString();
            go.SetActive(false);
            go.transform.SetParent(introCoinBox);
            // The scale is applied after parenting, so the 0.77 on x and y is relative to
            // introCoinBox.
            go.transform.localScale = introCoinScale;
            introCoinPool.Add(go);
        }
    }

    Vector3 introCoinScale = new Vector3(0.77f, 0.77f, 1);

    /// <summary>
    /// Each stage prefab gets exactly one copy, unlike the five per prefab in CreateRail, so a
    /// stage rail is addressed as stageRailPool[land].stageRailPool[stage]. The six loops differ
    /// only in source array, name and target index.
    /// </summary>
    void CreateStageRail()
    {
        for (int i = 0; i < stageRailPrefab_0.Length; i++)
        {
            GameObject go = Instantiate(stageRailPrefab_0[i]);
            go.name = "Stage_Rail_0_" + i.ToString();
            go.SetActive(false);
            go.transform.SetParent(railBox);
            stageRailPool[0].stageRailPool.Add(go);

        }

        for (int i = 0; i < stageRailPrefab_1.Length; i++)
        {
            GameObject go = Instantiate(stageRailPrefab_1[i]);
            go.name = "Stage_Rail_1_" + i.ToString();
            go.SetActive(false);
            go.transform.SetParent(railBox);
            stageRailPool[1].stageRailPool.Add(go);

        }

        for (int i = 0; i < stageRailPrefab_2.Length; i++)
        {
            GameObject go = Instantiate(stageRailPrefab_2[i]);
            go.name = "Stage_Rail_2_" + i.ToString();
            go.SetActive(false);
            go.transform.SetParent(railBox);
            stageRailPool[2].stageRailPool.Add(go);

        }

        for (int i = 0; i < stageRailPrefab_3.Length; i++)
        {
            GameObject go = Instantiate(stageRailPrefab_3[i]);
            go.name = "Stage_Rail_3_" + i.ToString();
            go.SetActive(false);
            go.transform.SetParent(railBox);
            stageRailPool[3].stageRailPool.Add(go);

        }

        for (int i = 0; i < stageRailPrefab_4.Length; i++)
        {
            GameObject go = Instantiate(stageRailPrefab_4[i]);
            go.name = "Stage_Rail_4_" + i.ToString();
            go.SetActive(false);
            go.transform.SetParent(railBox);
            stageRailPool[4].stageRailPool.Add(go);

        }
        for (int i = 0; i < stageRailPrefab_5.Length; i++)
        {
            GameObject go = Instantiate(stageRailPrefab_5[i]);
            go.name = "Stage_Rail_5_" + i.ToString();
            go.SetActive(false);
            go.transform.SetParent(railBox);
            stageRailPool[5].stageRailPool.Add(go);

        }
    }


    /// <summary>
    /// Integer Random.Range excludes its upper bound, so Halloween draws 8 or 9 and the normal
    /// range draws 0 to 7. The loop re-rolls until the pick differs from railColorNum; in the
    /// two-value Halloween range that simply switches to the other value, e.g. from 8 to 9.
    /// </summary>
    public void RandomBack() {

        if (haloweenOn)
        {
            randomBackNum = UnityEngine.Random.Range(8, 10);

            while (railColorNum == randomBackNum)
            {
                randomBackNum = UnityEngine.Random.Range(8, 10);
            }

            halloweenOnOffButton[0].SetActive(false);
            halloweenOnOffButton[1].SetActive(true);
        }
        else
        {
            randomBackNum = UnityEngine.Random.Range(0, 8);

            while (railColorNum == randomBackNum)
            {
                randomBackNum = UnityEngine.Random.Range(0, 8);
            }

            halloweenOnOffButton[0].SetActive(true);
            halloweenOnOffButton[1].SetActive(false);
        }

            BackChange(randomBackNum);
    }

    

	/// <summary>
	/// Returns the scene to the pre-run state: clears run counters, hides all rails and coins, puts
	/// the player at startPos with zero velocity and upright, and places one starting rail at x =
	/// 3. It also refreshes the trial box, checks the daily reward, updates shop prices and asks
	/// _heyzapManager for an interstitial.
	/// </summary>
	public void Reset () {



        
        _playerControl.CameraFollow(true);

        starGauge.fillAmount = 0;

        revive = 0;
        noRevive = false;

        moveButton.SetActive(true);
        curruntCoinCout = 0;

        // Runs before a starting rail is claimed so that no rail or coin from the previous run
        // stays in the scene.
        RailFalse();

        gameStart = false;        

		// Position, velocity and orientation are reset together; moving the player alone would
		// keep the speed and tilt of the last run.
		player.transform.position = startPos.position;
        _playerControl._rigidbody.velocity = Vector2.zero;
        player.transform.up = Vector3.up;

        plusScoreLabel.gameObject.SetActive(false);

        _playerControl.plusScoreLabel.gameObject.SetActive(false);

        _playerControl.plusScore = 0;
        _playerControl._rotateChecker.plusScore = 0;
        
        _playerControl.land = false;
        _playerControl.goStop = false;

        // The constraints end as None; the FreezeAll set just before is replaced within the same
        // call.
        _playerControl._rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;

        _playerControl._rigidbody.constraints = RigidbodyConstraints2D.None;

        _playerControl.Reset();

        _uiManager.CameraMove(3);



        _uiManager.buttonBoxAnimator.SetBool("Open", false);
        _uiManager.buttonBoxAnimator2.SetBool("Open", false);
        _uiManager.openWindow = 0;

        TryItCheck();

        DailyReward();



        _shopManager.PriceSet();

        // tutorial is negative once TutorialEnd has run; until then the first tutorial rail is
        // placed instead of a random one.
        if (tutorial < 0)
        {
     

            // With 23 pools, (int)(23 * 0.2f) is (int)4.6 = 4, and the exclusive upper bound gives
            // pool 0 to 3. The loop takes the first inactive copy of that pool; if none is
            // inactive, no starting rail appears.
            startRailNum = UnityEngine.Random.Range(0, (int)(railPool.Length * 0.2f));
            for (int i = 0; i < railPool[startRailNum].railPool.Count; i++)
            {
                if (!railPool[startRailNum].railPool[i].activeSelf)
                {
                    railPool[startRailNum].railPool[i].transform.position = Vector2.right * 3;
                    railPool[startRailNum].railPool[i].SetActive(true);
                    break;
                }
            }
        }
        else {

            for (int i = 0; i < tutorialRailPool[0].tutorialRailPool.Count; i++)
            {
                if (!tutorialRailPool[0].tutorialRailPool[i].activeSelf)
                {
                    tutorialRailPool[0].tutorialRailPool[i].transform.position = Vector2.right * 3;
                    tutorialRailPool[0].tutorialRailPool[i].SetActive(true);
                    break;
                }
            }

        }

        // Reset returns to endless mode 0 even after a stage run.
        GameModeSet(0);
        
        // Counters are zeroed without the 123 offset; ScoreSet puts the offset back on its first
        // pass once gameStart is true.
        score = 0;
        disScore = 0;
        plusScore = 0;
        newScore = 0;

        for (int i = 0; i < stageScoreLabel.Length; i++)
        {
            stageScoreLabel[i].text = plusScore.ToString();
        }
       
        _uiManager.MusicOnOff(true);

        _heyzapManager.ShowInterstitial();
	}


    

    /// <summary>
    /// Clears gameStart without a full Reset, so the next GameStart or StageGameStart passes its
    /// guard again.
    /// </summary>
    public void GameStartFalse() {

        gameStart = false;
        _uiManager.openWindow = -1;
    }
	/// <summary>
	/// The gameStart guard makes repeated calls during a run do nothing. Stop followed by Play
	/// restarts the track from the beginning, picking up any clip BackChange assigned.
	/// </summary>
	public void GameStart () {

        if (!gameStart)
        {
            startCanvasMask.SetActive(true);

            _uiManager.openWindow = 1;
            gameStart = true;

            _uiManager.CameraMove(2);
            _uiManager.GameStart();
            musicManager.Stop();
            musicManager.Play();
            GameModeSet(0);
            scoreLabel[0].gameObject.SetActive(true);
            stageScoreLabel[0].gameObject.SetActive(false);
            leftFlag.SetActive(false);
            starGaugeBox.SetActive(false);

            _flurryManager.EndlessModeStart();
            _appsflyerManager.EndlessModeStart();


            // A rewarded video is requested at the start when none is ready, because GameOver
            // offers a revive only while one is available.
            if (!Heyzap.HZIncentivizedAd.IsAvailable())
            {
                _heyzapManager.LoadVideo();
            }

      
            // Each endless start lowers TRY_COUNT by one; with no trial active the default -1
            // becomes -2, -3 and so on, which TryItCount and TryItCheck still treat as no trial.
            ObscuredPrefs.SetInt("TRY_COUNT", ObscuredPrefs.GetInt("TRY_COUNT", -1) - 1);
            TryItCount();
        
        }
	}

    /// <summary>
    /// Counts starts made without an active trial in TRY_IT_COUNT: the count goes 1 to 6, and on
    /// the sixth such start it wraps to 0 and the try-on window opens after a short delay.
    /// </summary>
    void TryItCount()
    {
        if (ObscuredPrefs.GetInt("TRY_COUNT", -1) <= -1) {

            ObscuredPrefs.SetInt("TRY_IT_COUNT", ObscuredPrefs.GetInt("TRY_IT_COUNT", 0) + 1);
            if (ObscuredPrefs.GetInt("TRY_IT_COUNT", 0) > 5) {
                ObscuredPrefs.SetInt("TRY_IT_COUNT", 0);
                StartCoroutine(TryWindowOpenCoroutine());
            }
        }
    }

    /// <summary>
    /// Waits 0.01 s, then calls _playerControl.Move(false) before the window opens.
    /// </summary>
    IEnumerator TryWindowOpenCoroutine()
    {
        yield return tryWindowDelay;
        _playerControl.Move(false);
        TryItWindowOpen();
    }


    /// <summary>
    /// Like GameStart but for mode 1: music keeps playing if already on, every pool is cleared, and
    /// the one rail for _stageManager.landMapNum and stageNum is placed at x = 3. It lowers
    /// TRY_COUNT too but, unlike GameStart, does not call TryItCount.
    /// </summary>
    public void StageGameStart()
    {

        if (!gameStart)
        {
            startCanvasMask.SetActive(true);

            _uiManager.openWindow = 1;
            gameStart = true;

            _uiManager.CameraMove(2);
            _uiManager.GameStart();


            if (!musicManager.isPlaying)
            {

                musicManager.Play();
            }
            GameModeSet(1);
            RailFalse();

            // The rail is turned off, moved, then turned on, so it is enabled at its new position.
            stageRailPool[_stageManager.landMapNum].stageRailPool[_stageManager.stageNum].SetActive(false);

            stageRailPool[_stageManager.landMapNum].stageRailPool[_stageManager.stageNum].transform.position = Vector2.right * 3;

            stageRailPool[_stageManager.landMapNum].stageRailPool[_stageManager.stageNum].SetActive(true);

            scoreLabel[0].gameObject.SetActive(false);
            stageScoreLabel[0].gameObject.SetActive(true);
            leftFlag.SetActive(true);
            starGaugeBox.SetActive(true);

            ObscuredPrefs.SetInt("TRY_COUNT", ObscuredPrefs.GetInt("TRY_COUNT", -1) - 1);
        }
    }

    /// <summary>
    /// Repeats Reset's player reset without any UI, score or mode change, then places a copy from
    /// the last rail pool (index 22 with 23 pools).
    /// </summary>
    public void RailTest()
    {
        RailFalse();
        player.transform.position = startPos.position;
        _playerControl._rigidbody.velocity = Vector2.zero;
        player.transform.up = Vector3.up;
        _playerControl.land = false;
        _playerControl.goStop = false;
        _playerControl._rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
        _playerControl._rigidbody.constraints = RigidbodyConstraints2D.None;

        startRailNum = railPool.Length - 1;
        for (int i = 0; i < railPool[startRailNum].railPool.Count; i++)
        {
            if (!railPool[startRailNum].railPool[i].activeSelf)
            {
                railPool[startRailNum].railPool[i].transform.position = Vector2.right * 3;
                railPool[startRailNum].railPool[i].SetActive(true);
                break;
            }
        }
    }


    /// <summary>
    /// Picks one of four outfits, 0 to 3, and fills the preview. Item images read a block of five
    /// sprites per outfit, so with five images outfit 3 uses tryItItemSprite 15 to 19.
    /// </summary>
    public void TryItWindowOpen() {

        _uiManager.OpenWindowDelasySet(22);
        tryItNum = UnityEngine.Random.Range(0, 4);

        tryItPlayer.sprite = tryItPlayerSprite[tryItNum];
        for (int i = 0; i < tryItItemImage.Length; i++)
        {
            tryItItemImage[i].sprite = tryItItemSprite[i + (tryItNum * 5)];
        }


        tryItWindow.gameObject.SetActive(true);
        tryItWindow.MoveIn();

    }

    /// <summary>
    /// Relies on tryItNum from the last TryItWindowOpen. Saves the current selection into PRE_*
    /// keys, writes that outfit's fixed pieces into SELECTED_* keys and sets TRY_COUNT to 2.
    /// Example: the box then shows 2 / 3; the next endless start lowers it to 1, the one after that
    /// to 0, and the following TryItCheck reverts the outfit and stores -1.
    /// </summary>
    public void TryIt()
    {
        //복구
        ObscuredPrefs.SetInt("PRE_HAIR", ObscuredPrefs.GetInt("SELECTED_HAIR", 0));
        ObscuredPrefs.SetInt("PRE_TOP", ObscuredPrefs.GetInt("SELECTED_TOP", 0));
        ObscuredPrefs.SetInt("PRE_BOTTOM", ObscuredPrefs.GetInt("SELECTED_BOTTOM", 0));
        ObscuredPrefs.SetInt("PRE_SHOES", ObscuredPrefs.GetInt("SELECTED_SHOES", 0));
        ObscuredPrefs.SetInt("PRE_BOARD", ObscuredPrefs.GetInt("SELECTED_BOARD", 0));
       

        if (tryItNum == 0)
        {
            ObscuredPrefs.SetInt("SELECTED_HAIR", 3);
            ObscuredPrefs.SetInt("SELECTED_TOP", 3);
            ObscuredPrefs.SetInt("SELECTED_BOTTOM", 3);
            ObscuredPrefs.SetInt("SELECTED_SHOES", 3);
            ObscuredPrefs.SetInt("SELECTED_BOARD", 9);
        }
        else if (tryItNum == 1)
        {
            ObscuredPrefs.SetInt("SELECTED_HAIR", 7);
            ObscuredPrefs.SetInt("SELECTED_TOP", 7);
            ObscuredPrefs.SetInt("SELECTED_BOTTOM", 7);
            ObscuredPrefs.SetInt("SELECTED_SHOES", 7);
            ObscuredPrefs.SetInt("SELECTED_BOARD", 10);
        }
        else if (tryItNum == 2)
        {
            ObscuredPrefs.SetInt("SELECTED_HAIR", 2);
            ObscuredPrefs.SetInt("SELECTED_TOP", 2);
            ObscuredPrefs.SetInt("SELECTED_BOTTOM", 2);
            ObscuredPrefs.SetInt("SELECTED_SHOES", 2);
            ObscuredPrefs.SetInt("SELECTED_BOARD", 11);
        }
        else if (tryItNum == 3)
        {
            ObscuredPrefs.SetInt("SELECTED_HAIR", 4);
            ObscuredPrefs.SetInt("SELECTED_TOP", 4);
            ObscuredPrefs.SetInt("SELECTED_BOTTOM", 4);
            ObscuredPrefs.SetInt("SELECTED_SHOES", 4);
            ObscuredPrefs.SetInt("SELECTED_BOARD", 12);
        }
        
        _shopManager.PlayerTrySet();

        ObscuredPrefs.SetInt("TRY_COUNT", 2);
        TryItCheck();

    }

    /// <summary>
    /// While TRY_COUNT is above 0 the box shows the trial hair as its face and the remaining count
    /// out of a fixed 3. At exactly 0 it reverts and stores -1, so the revert runs once; negative
    /// values only hide the box.
    /// </summary>
    public void TryItCheck() {

        if (ObscuredPrefs.GetInt("TRY_COUNT", -1) > 0)
        {
            tryItBox.SetActive(true);
            tryItFace.sprite = _playerControl.hairSprite[ObscuredPrefs.GetInt("SELECTED_HAIR", 0)];
            tryItCountLabel.text = ObscuredPrefs.GetInt("TRY_COUNT", -1).ToString() + " / " + 3;
        }
        else {

            tryItBox.SetActive(false);
            if (ObscuredPrefs.GetInt("TRY_COUNT", -1) == 0)
            {
                Revert();
                ObscuredPrefs.SetInt("TRY_COUNT", -1);
            }
            
        }

    }

    /// <summary>
    /// Copies PRE_* back into SELECTED_* and reapplies them through _shopManager.PlayerTrySet; each
    /// PRE_* key reads as 0 if TryIt never stored it.
    /// </summary>
    public void Revert() {

        ObscuredPrefs.SetInt("SELECTED_HAIR", ObscuredPrefs.GetInt("PRE_HAIR", 0));
        ObscuredPrefs.SetInt("SELECTED_TOP", ObscuredPrefs.GetInt("PRE_TOP", 0));
        ObscuredPrefs.SetInt("SELECTED_BOTTOM", ObscuredPrefs.GetInt("PRE_BOTTOM", 0));
        ObscuredPrefs.SetInt("SELECTED_SHOES", ObscuredPrefs.GetInt("PRE_SHOES", 0));
        ObscuredPrefs.SetInt("SELECTED_BOARD", ObscuredPrefs.GetInt("PRE_BOARD", 0));

        _shopManager.PlayerTrySet();
    }

    


    /// <summary>
    /// Hides every coin in coinPool and every active copy in all three rail pool sets;
    /// introCoinPool is left as it is.
    /// </summary>
    void RailFalse() {

        for (int i = 0; i < coinPool.Count; i++)
        {
            coinPool[i].SetActive(false);
        }

        
        
        for (int i = 0; i < railPool.Length; i++)
        {
            for (int j = 0; j < railPool[i].railPool .Count; j++)
            {
                if (railPool[i].railPool[j].activeSelf)
                {
                    railPool[i].railPool[j].SetActive(false);
                }
            }
        }

        for (int i = 0; i < stageRailPool.Length; i++)
        {
            for (int j = 0; j < stageRailPool[i].stageRailPool.Count; j++)
            {
                if (stageRailPool[i].stageRailPool[j].activeSelf)
                {
                    stageRailPool[i].stageRailPool[j].SetActive(false);
                }
            }
        }

        for (int i = 0; i < tutorialRailPool.Length; i++)
        {
            for (int j = 0; j < tutorialRailPool[i].tutorialRailPool.Count; j++)
            {
                if (tutorialRailPool[i].tutorialRailPool[j].activeSelf)
                {
                    tutorialRailPool[i].tutorialRailPool[j].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Adds num to the balance, refreshes every label and saves COIN on each call. Only num == 1
    /// counts as a pickup for this run, so bulk amounts such as BuyCoin's steps change the balance
    /// without changing curruntCoinCout. Example: a stored 173 shows as 50, and one pickup makes it
    /// 174, shown as 51.
    /// </summary>
    public void CoinUp(int num) {

        if (num == 1)
        {
            curruntCoinCout++;
        }

        coin = coin + num;
        for (int i = 0; i < coinLabel.Length; i++)
        {
            coinLabel[i].text = (coin - 123).ToString();
        }
        ObscuredPrefs.SetInt("COIN", coin);
    }

    /// <summary>
    /// Activates the first inactive effect object; when all are active, the call does nothing.
    /// </summary>
    public void CoinCollectEffectOn() {

        for (int i = 0; i < coinCollectEffect.Length; i++)
        {
            if (!coinCollectEffect[i].activeSelf)
            {
                coinCollectEffect[i].SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Runs only during a run. The cast applies to position.x before the division, so x = 70.9
    /// gives 70 / 7 = 10, plus 123 = 133, shown as 10; disScore keeps the highest value reached,
    /// and score adds the trick points.
    /// </summary>
    void ScoreSet() {

        if (gameStart)
        {
            newScore = (int)playerTransform.position.x / 7 + 123;

            if (disScore < newScore)
            {
                disScore = newScore;
            }
            score = disScore + plusScore;
            for (int i = 0; i < scoreLabel.Length; i++)
            {
                scoreLabel[i].text = (score - 123).ToString();
            }

            // Distance to the flag uses whole units divided by 5: flag at x 100 and player at 40
            // give (100 - 40) / 5 = 12.
            if (flagPos != null)
            {
                leftDistance.text = (((int)flagPos.position.x - (int)playerTransform.position.x) / 5).ToString();
            }
            
        }
    }

    /// <summary>
    /// Only counts while gameStart is true. The +N label sits to the right of the score text: 144
    /// plus 22 per character beyond the first, so a score text of 10 puts it at x = 166.
    /// </summary>
    public void PlusSocre(int num) {

        if (gameStart)
        {
            plusScoreLabel.rectTransform.localPosition = Vector3.right * (144 + ((scoreLabel[0].text.Length - 1) * 22));
            plusScore = plusScore + num;
            for (int i = 0; i < stageScoreLabel.Length; i++)
            {
                stageScoreLabel[i].text = plusScore.ToString();
            }

            plusScoreLabel.text = "+" + num.ToString();
            // Turning the label off and on re-runs its enable callbacks even if it is still
            // visible from the previous award.
            plusScoreLabel.gameObject.SetActive(false);
            plusScoreLabel.gameObject.SetActive(true);

            if (gameMode == 1)
            {

                StartCoroutine(PlusScoreCoroutine(num));
            }
        }
    }

    /// <summary>
    /// Each call adds num * 5 steps of 0.2 / starScoreNum[1] every 0.01 s, num / starScoreNum[1] in
    /// total; with starScoreNum[1] = 50 and num = 10 that is 50 steps of 0.004, a fifth of the bar.
    /// Image 2 lights on the first award after BackChange dimmed it; image 0 at threshold 0 and
    /// image 1 at threshold 1. Once threshold 1 is reached only image 1 is checked, so an award
    /// crossing both thresholds does not light image 0.
    /// </summary>
    IEnumerator PlusScoreCoroutine(int num) {

        if (starGaugeImage[2].color != railColor[railColorNum]) {
            starGaugeImage[2].color = railColor[railColorNum];
            starEffect[0].gameObject.SetActive(true);
        }
        starGaugeValue = 0.2f / _stageManager.starScoreNum[1];

        for (int i = 0; i < num * 5; i++)
        {
            starGauge.fillAmount = starGauge.fillAmount + starGaugeValue;
            yield return plusScoreDelay;
        }

        if (plusScore >= _stageManager.starScoreNum[1])
        {
            if (starGaugeImage[1].color != railColor[railColorNum])
            {
                starGaugeImage[1].color = railColor[railColorNum];
                starEffect[2].gameObject.SetActive(true);
            }
        }
        else if (plusScore >= _stageManager.starScoreNum[0])
        {
            if (starGaugeImage[0].color != railColor[railColorNum])
            {
                starGaugeImage[0].color = railColor[railColorNum];
                starEffect[1].gameObject.SetActive(true);
            }
        }
    }



    /// <summary>
    /// Started by name so StopGameOverCoroutine can stop it with the string overload.
    /// </summary>
    public void GameOver() {
        StartCoroutine("GameOverCoroutine");
    }
    /// <summary>
    /// Saves the best score and fills the result labels before the canvases slide out and the 0.8 s
    /// wait. Then, with fewer than 3 revives and a rewarded ad ready, windows 0 and 2 open and the
    /// revive gauge starts; otherwise windows 0 and 1 open.
    /// </summary>
    IEnumerator GameOverCoroutine() {

        BestScoreSet();

        for (int i = 0; i < _uiManager.gameCanvas.Length; i++)
        {
            _uiManager.gameCanvas[i].MoveOut();
        }
        yield return gameOverDelay;

        if (revive < 3)
        {

            if (Heyzap.HZIncentivizedAd.IsAvailable())
            {



                _uiManager.OpenWindowSet(4);

                gameOverWindow[0].gameObject.SetActive(true);

                gameOverWindow[0].Reset();
                gameOverWindow[0].MoveIn();


                //revive
                gameOverWindow[2].gameObject.SetActive(true);
                gameOverWindow[2].Reset();
                gameOverWindow[2].Reset();
                gameOverWindow[2].MoveIn();
                StartCoroutine("ReviveGaugeDown");

            }
            else
            {


                for (int i = 0; i < 2; i++)
                {
                    _uiManager.OpenWindowSet(3);

                    gameOverWindow[i].gameObject.SetActive(true);

                    gameOverWindow[i].Reset();
                    gameOverWindow[i].MoveIn();
                }
            }

        }
        else {

            for (int i = 0; i < 2; i++)
            {
                _uiManager.OpenWindowSet(3);

                gameOverWindow[i].gameObject.SetActive(true);

                gameOverWindow[i].Reset();
                gameOverWindow[i].MoveIn();
            }
        }

        // Runs in every branch once the windows are open.
        _uiManager.BlackIn(0);
        
    }



    


    /// <summary>
    /// Flips the setting, picks a background in the new range without re-rolling against the
    /// current one, stores the setting and then runs a full Reset.
    /// </summary>
    public void HaloweenOnOff()
    {
        if (haloweenOn)
        {
            haloweenOn = false;
            randomBackNum = UnityEngine.Random.Range(0, 8);
            BackChange(randomBackNum);
            halloweenOnOffButton[0].SetActive(true);
            halloweenOnOffButton[1].SetActive(false);

            ObscuredPrefs.SetBool("HALLOWEEN", false);
        }
        else
        {
            haloweenOn = true;
            randomBackNum = UnityEngine.Random.Range(8, 10);
            BackChange(randomBackNum);
   
            halloweenOnOffButton[0].SetActive(false);
            halloweenOnOffButton[1].SetActive(true);

            ObscuredPrefs.SetBool("HALLOWEEN", true);
        }

        Reset();
    }

    /// <summary>
    /// Raises the camera and fades in, waits 0.5 s, lowers the camera and fades out, then picks a
    /// background in the requested range with the same re-roll as RandomBack.
    /// </summary>
    IEnumerator HaloweenOnOffCoroutine(bool OnOff)
    {
        _cameraControl.CameraUp();

        _uiManager.BlackIn(0);
        yield return HaloweenOnOffDelay;
        _cameraControl.CameraDown();
        _uiManager.BlackOut(0);

        if (OnOff)
        {
            randomBackNum = UnityEngine.Random.Range(8, 10);


            while (railColorNum == randomBackNum)
            {
                randomBackNum = UnityEngine.Random.Range(8, 10);
            }

            BackChange(randomBackNum);
        }
        else {

            randomBackNum = UnityEngine.Random.Range(0, 8);

            while (railColorNum == randomBackNum)
            {
                randomBackNum = UnityEngine.Random.Range(0, 8);
            }

            BackChange(randomBackNum);
        }
    }

    /// <summary>
    /// Stores set num as bought, unlocks its five ITEM_* keys, runs _shopManager.ItemCheck and then
    /// selects each piece. It then refreshes the bought masks and shows only popup content num, so
    /// num must index halloweenPopUpContents; values other than 0 to 4 unlock no items.
    /// </summary>
    public void HalloweenItemBuy(int num) {

        halloweenWindowGaui.MoveOut();
        _uiManager.BlackOut(1);
        
        ObscuredPrefs.SetBool("HALLOWEEN_ITEM_BUY_" + num.ToString(), true);

        if (num == 0)
        {
            ObscuredPrefs.SetInt("ITEM_HAIR_" + 18.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_TOP_" + 11.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_BOTTOM_" + 11.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_SHOES_" + 10.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_BOARD_" + 14.ToString(), 1);

            _shopManager.ItemCheck();
            _shopManager.SelectHair(18);
            _shopManager.SelectTop(11);
            _shopManager.SelectBottom(11);
            _shopManager.SelectShoes(10);
            _shopManager.SelectBoard(14);
        }
        else if (num == 1)
        {
            ObscuredPrefs.SetInt("ITEM_HAIR_" + 19.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_TOP_" + 12.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_BOTTOM_" + 12.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_SHOES_" + 11.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_BOARD_" + 13.ToString(), 1);

            _shopManager.ItemCheck();
            _shopManager.SelectHair(19);
            _shopManager.SelectTop(12);
            _shopManager.SelectBottom(12);
            _shopManager.SelectShoes(11);
            _shopManager.SelectBoard(13);
        }
        else if (num == 2)
        {
            ObscuredPrefs.SetInt("ITEM_HAIR_" + 20.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_TOP_" + 13.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_BOTTOM_" + 13.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_SHOES_" + 12.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_BOARD_" + 13.ToString(), 1);

            _shopManager.ItemCheck();
            _shopManager.SelectHair(20);
            _shopManager.SelectTop(13);
            _shopManager.SelectBottom(13);
            _shopManager.SelectShoes(12);
            _shopManager.SelectBoard(13);
        }
        else if (num == 3)
        {
            ObscuredPrefs.SetInt("ITEM_HAIR_" + 21.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_TOP_" + 14.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_BOTTOM_" + 14.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_SHOES_" + 13.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_BOARD_" + 13.ToString(), 1);

            _shopManager.ItemCheck();
            _shopManager.SelectHair(21);
            _shopManager.SelectTop(14);
            _shopManager.SelectBottom(14);
            _shopManager.SelectShoes(13);
            _shopManager.SelectBoard(13);
        }
        else if (num == 4)
        {
            ObscuredPrefs.SetInt("ITEM_HAIR_" + 22.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_TOP_" + 15.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_BOTTOM_" + 15.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_SHOES_" + 14.ToString(), 1);
            ObscuredPrefs.SetInt("ITEM_BOARD_" + 14.ToString(), 1);

            _shopManager.ItemCheck();
            _shopManager.SelectHair(22);
            _shopManager.SelectTop(15);
            _shopManager.SelectBottom(15);
            _shopManager.SelectShoes(14);
            _shopManager.SelectBoard(14);


        }

        _shopManager.AllGetCheck();

        HalloweenItemBuyCheck();

        halloweenPopUpWindow.SetActive(true);

        for (int i = 0; i < halloweenPopUpContents.Length; i++)
        {
            halloweenPopUpContents[i].SetActive(false);
        }

        halloweenPopUpContents[num].SetActive(true);
    
        _uiManager.OpenWindowSet(24);
    }

    /// <summary>
    /// Mask i is enabled once HALLOWEEN_ITEM_BUY_i is stored, one mask per set index.
    /// </summary>
    void HalloweenItemBuyCheck()
    {

        for (int i = 0; i < halloweenBuyMask.Length; i++)
        {
            halloweenBuyMask[i].enabled = ObscuredPrefs.GetBool("HALLOWEEN_ITEM_BUY_" + i.ToString(), false);
        }

    }


    /// <summary>
    /// Started by name so NoRevive, ReviveGaugeDownStop and StopGameOverCoroutine can stop it with
    /// the string overload.
    /// </summary>
    public void ReviveGaugeDownStart() {
        StartCoroutine("ReviveGaugeDown");
    }

    /// <summary>
    /// Empties the gauge, waits 0.3 s, then adds 0.01 every 0.04 s until it reaches 1, about 100
    /// steps or 4 s, and finally invokes noReviveButton's click listeners as if the player had
    /// declined.
    /// </summary>
    IEnumerator ReviveGaugeDown() {

        reviveGaugeFloat = 0;
        reviveGauge.fillAmount = reviveGaugeFloat;
        yield return reviveGaugeDownDelay0;

        while (reviveGaugeFloat < 1)
        {
            reviveGaugeFloat = reviveGaugeFloat + .01f;
            reviveGauge.fillAmount = reviveGaugeFloat;
            yield return reviveGaugeDownDelay1;
        }

        noReviveButton.onClick.Invoke();
    }

    /// <summary>
    /// Sets the flag that makes Revive ignore calls, then stops the gauge.
    /// </summary>
    public void NoRevive() {

        noRevive = true;
        StopCoroutine("ReviveGaugeDown");
    }
    public void ReviveGaugeDownStop()
    {
        StopCoroutine("ReviveGaugeDown");
    }

    /// <summary>
    /// Does nothing once noRevive is set or three revives are used. Otherwise it counts the revive,
    /// resets _heyzapManager.interstitialCount, brings the game canvases back, closes the game over
    /// and revive windows and lets the player continue.
    /// </summary>
    public void Revive() {

        if (!noRevive)
        {
            if (revive < 3)
            {
                revive++;
                _heyzapManager.interstitialCount = 0;

                _uiManager.OpenWindowSet(1);

                for (int i = 0; i < _uiManager.gameCanvas.Length; i++)
                {
                    _uiManager.gameCanvas[i].MoveIn();
                }

                gameOverWindow[0].MoveOut();
                gameOverWindow[2].MoveOut();

                // The third revive also sets noRevive, so Revive ignores later calls until Reset
                // clears it; earlier revives only stop the gauge.
                if (revive >= 3)
                {
                    NoRevive();
                }
                else
                {
                    ReviveGaugeDownStop();
                }
                _uiManager.BlackOut(0);

                _playerControl.Revive();
            }
        }
    }
    /// <summary>
    /// BEST_SCORE defaults to 123, so with no record it shows as 0. Example: disScore 133 and
    /// plusScore 5 give score 138; if that beats the record it is stored and shown as 15, with
    /// distance 10 and trick 5, and 15 is what _googlePlayManager receives.
    /// </summary>
    public void BestScoreSet()
    {
        bestScore = ObscuredPrefs.GetInt("BEST_SCORE", 123);

        if (score > bestScore)
        {
            bestScore = score;
            ObscuredPrefs.SetInt("BEST_SCORE", bestScore);
        }

        bestScoreLabel.text = (bestScore - 123).ToString();
        distanceScoreLabel.text = (disScore - 123).ToString();
        trickScoreLabel.text = plusScore.ToString();
        curruntCoinLabel.text = curruntCoinCout.ToString();

        _googlePlayManager.HighScoreReport(bestScore - 123);
        _googlePlayManager.EndelssAchievementSet(bestScore - 123);
    }



    /// <summary>
    /// Stops both coroutines by name, which works because both are started with the string
    /// overload.
    /// </summary>
    public void StopGameOverCoroutine(){
        StopCoroutine("ReviveGaugeDown");
        StopCoroutine("GameOverCoroutine");
    }

    /// <summary>
    /// Passes the index straight on to _googlePlayManager.
    /// </summary>
    public void AchievementCheck(int num) {

        _googlePlayManager.AchievementCheck(num);
    }







    /// <summary>
    /// Runs only while the reward window is hidden and TUTORIAL holds a nonzero value, which
    /// TutorialEnd stores.
    /// </summary>
    public void DailyReward()
    {
        if (!dailyRewardWindow.activeSelf && ObscuredPrefs.GetInt("TUTORIAL", 0) != 0)
        {
            // The random value is only a default: once DAILY_REWARD_ITEM is stored, later calls
            // read it back, so one item set from 0 to 3 serves the whole cycle.
            dailyRewardItemNum = ObscuredPrefs.GetInt("DAILY_REWARD_ITEM", UnityEngine.Random.Range(0, 4));
            ObscuredPrefs.SetInt("DAILY_REWARD_ITEM", dailyRewardItemNum);
            dayNum = ObscuredPrefs.GetInt("DAILY_REWARD_DAY", -1);

            // A day counts as new when the stored two-digit day of month differs from today's; the
            // default 50 matches no day, so the first check counts as new.
            if (ObscuredPrefs.GetString("DAILY_REWARD_DATE", "50") != DateTime.Now.ToString("dd"))
            {


                dailyRewardWindow.SetActive(true);

                ObscuredPrefs.SetString("DAILY_REWARD_DATE", DateTime.Now.ToString("dd"));

                // DAILY_REWARD_DAY starts at -1, so the first new day becomes day 0.
                dayNum++;

                //구매카운트 초기화
                ObscuredPrefs.SetInt("BOX_OPEN_COUNT_CLOTH", 0);
                ObscuredPrefs.SetInt("BOX_OPEN_COUNT_EQUIPMENT", 0);

                ObscuredPrefs.SetInt("DAILY_REWARD_DAY", dayNum);

                // Days 0 to 4 grant top, bottom, shoes, hair and board in that order, e.g. item
                // set 2 on day 4 grants board 7; from day 5 on the window stays hidden.
                if (dayNum < 5)
                {
                    dailyRewardImage[0].sprite = dailyRewardSprite_0[dailyRewardItemNum];
                    dailyRewardImage[1].sprite = dailyRewardSprite_1[dailyRewardItemNum];
                    dailyRewardImage[2].sprite = dailyRewardSprite_2[dailyRewardItemNum];
                    dailyRewardImage[3].sprite = dailyRewardSprite_3[dailyRewardItemNum];
                    dailyRewardImage[4].sprite = dailyRewardSprite_4[dailyRewardItemNum];

                    Debug.Log(DateTime.Now.ToString("dd"));

                    for (int i = 0; i < todayReward.Length; i++)
                    {
                        todayReward[i].SetActive(false);
                    }

                    // todayReward[dayNum] marks today, and rewardCheck marks the dayNum days
                    // before it.
                    todayReward[dayNum].SetActive(true);

                    for (int i = 0; i < dayNum; i++)
                    {
                        rewardCheck[i].SetActive(true);
                    }

                    if (dayNum == 0)
                    {
                        _shopManager.GetTop(dailyRewardItemNum + 1);
                        Debug.Log(dailyRewardItemNum + "TOP");
                    }
                    else if (dayNum == 1)
                    {
                        _shopManager.GetBottom(dailyRewardItemNum + 1);
                        Debug.Log(dailyRewardItemNum + "bottom");
                    }
                    else if (dayNum == 2)
                    {
                        _shopManager.GetShoes(dailyRewardItemNum + 1);
                        Debug.Log(dailyRewardItemNum + "sho");
                    }
                    else if (dayNum == 3)
                    {
                        _shopManager.GetHair(dailyRewardItemNum + 1);
                        Debug.Log(dailyRewardItemNum + "hair");
                    }
                    else if (dayNum == 4)
                    {
                        _shopManager.GetBoard(dailyRewardItemNum + 5);
                        Debug.Log(dailyRewardItemNum + "baord");
                    }

                    newImage.SetActive(true);
                    freeImage.SetActive(false);

                    _uiManager.OpenWindowSet(19);
                }
                else
                {
                    dailyRewardWindow.SetActive(false);

                    _uiManager.OpenWindowSet(0);
                }
            }
            else
            {
                dailyRewardWindow.SetActive(false);

                _uiManager.OpenWindowSet(0);

                // The Halloween popup is only tried on calls that find no new day.
                HalloweenWindowOpen();
            }
        }
    }

    bool halloweenOpen = false;
    /// <summary>
    /// Opens the Halloween popup at most once per session through halloweenOpen and once per day of
    /// month through DAILY_HALLOWEEN_DATE, by invoking the popup button's click listeners.
    /// </summary>
    void HalloweenWindowOpen()
    {
        if (!halloweenOpen)
        {
            halloweenOpen = true;

            if (ObscuredPrefs.GetString("DAILY_HALLOWEEN_DATE", "50") != DateTime.Now.ToString("dd"))
            {
                ObscuredPrefs.SetString("DAILY_HALLOWEEN_DATE", DateTime.Now.ToString("dd"));

                _uiManager.halloweenPopUpButton.onClick.Invoke();
            }
        }
    }


    /// <summary>
    /// Shows block num of backObject, eight objects per background: num 9 uses indices 72 to 79, so
    /// the Halloween range needs 80 entries. railColor, lightColor, middleColor and gameMusic are
    /// all read at num, so each needs an entry for every background index in use.
    /// </summary>
    public void BackChange(int num) {

        railColorNum = num;

        for (int i = 0; i < backObject.Length; i++)
        {
            backObject[i].SetActive(false);
        }

        for (int i = (num * 8); i < (num * 8) + 8; i++)
        {
            backObject[i].SetActive(true);
        }

        for (int i = 0; i < startRail.Length; i++)
        {
            startRail[i].color = railColor[railColorNum];
        }

        for (int i = 0; i < scoreBoxLabel.Length; i++)
        {
            scoreBoxLabel[i].color = railColor[railColorNum];
        }

   
        // Unity Color subtraction works per channel, alpha included, so subtracting
        // blackImageAlpha or playerSpriteAlpha gives the background tint with those channel
        // amounts taken off.
        for (int i = 0; i < blackImage.Length; i++)
        {
            blackImage[i].color = railColor[railColorNum] - blackImageAlpha;
        }

        for (int i = 0; i < uiImage.Length; i++)
        {
            uiImage[i].color = railColor[railColorNum];
        }

        for (int i = 0; i < playerSprite.Length; i++)
        {

            playerSprite[i].color = railColor[railColorNum] - playerSpriteAlpha;
        }

        for (int i = 0; i < _shopManager.hairSelectBox.Length; i++)
        {

            _shopManager.hairSelectBox[i].color = lightColor[num];
        }

        for (int i = 0; i < _shopManager.topSelectBox.Length; i++)
        {

            _shopManager.topSelectBox[i].color = lightColor[num];
        }

        for (int i = 0; i < _shopManager.bottomSelectBox.Length; i++)
        {

            _shopManager.bottomSelectBox[i].color = lightColor[num];
        }

        for (int i = 0; i < _shopManager.shoesSelectBox.Length; i++)
        {

            _shopManager.shoesSelectBox[i].color = lightColor[num];
        }

        for (int i = 0; i < _shopManager.boardSelectBox.Length; i++)
        {

            _shopManager.boardSelectBox[i].color = lightColor[num];
        }
        for (int i = 0; i < _shopManager.accessoriSelectBox.Length; i++)
        {

            _shopManager.accessoriSelectBox[i].color = lightColor[num];
        }

        for (int i = 0; i < _languageManager.languageButton.Length; i++)
        {
            _languageManager.languageButton[i].color = railColor[railColorNum];
        }

        for (int i = 0; i < lightColorImage.Length; i++)
        {
            lightColorImage[i].color = lightColor[num];
        }

        for (int i = 0; i < lightColorText.Length; i++)
        {
            lightColorText[i].color = lightColor[num];
        }

        for (int i = 0; i < middleColorImage.Length; i++)
        {
            middleColorImage[i].color = middleColor[num];
        }

        // Stars get the reduced color here; PlusScoreCoroutine lights each one by comparing it
        // with the full rail color, so this is where the stars go back to unlit.
        for (int i = 0; i < starGaugeImage.Length; i++)
        {
            starGaugeImage[i].color = railColor[railColorNum] - playerSpriteAlpha;
        }

        starGauge.color = railColor[railColorNum] - blackImageAlpha;
        starGaugeBack.color = lightColor[railColorNum] - playerSpriteAlpha;
        for (int i = 0; i < starEffect.Length; i++)
        {
            starEffect[i].startColor = railColor[railColorNum];
        }



        for (int i = 0; i < accessoriSprite.Length; i++)
        {

            accessoriSprite[i].color = railColor[railColorNum] - playerSpriteAlpha;
        }

        _languageManager.selectedLanguageButton.color = railColor[railColorNum] - blackImageAlpha;

        board_0_particle.startColor = railColor[railColorNum];
        board_0_particle_Preview.startColor = railColor[railColorNum];
        // Only the clip is swapped; the Play in GameStart or StageGameStart starts it.
        musicManager.clip = gameMusic[num];
    }


    public GameObject[] backObject;
    public SpriteRenderer[] startRail;
    public Image[] blackImage;

    public Color blackImageAlpha;
    public Color playerSpriteAlpha;
    public Color lightSpriteAlpha;

    public Image[] uiImage;

    public Image[] lightColorImage;
    public Text[] lightColorText;
    public Image[] middleColorImage;

    public SpriteRenderer[] playerSprite;

    public ParticleSystem board_0_particle;
    public ParticleSystem board_0_particle_Preview;

    public SpriteRenderer[] accessoriSprite;



    /// <summary>
    /// Amounts 50, 500, 3000, 7000 and 20000 open popups 0 to 4; any other amount is credited
    /// without a popup.
    /// </summary>
    public void BuyCoin(int coin)
    {

        StartCoroutine(BuyCoinCoroutine(coin));

        if (coin == 50)
        {
            _uiManager.PopUpWindowOpen(0);
        }
        else if (coin == 500)
        {
            _uiManager.PopUpWindowOpen(1);
        }
        else if (coin == 3000)
        {
            _uiManager.PopUpWindowOpen(2);
        }
        else if (coin == 7000)
        {
            _uiManager.PopUpWindowOpen(3);
        }
        else if (coin == 20000)
        {
            _uiManager.PopUpWindowOpen(4);
        }
    }

    WaitForSeconds buyCoinDelay = new WaitForSeconds(0.06f);
    /// <summary>
    /// The sound plays once, then ten steps of coin / 10 follow every 0.06 s. Integer division
    /// drops the remainder, so 55 would credit 50, while the listed amounts divide evenly.
    /// </summary>
    IEnumerator BuyCoinCoroutine(int coin) {

        CoinSoundPlay();

        for (int i = 0; i < 10; i++)
        {
            CoinUp(coin / 10);

            yield return buyCoinDelay;
        }
    }




    public GameObject[] tutorialFalseObject;
    public GameObject tutorialWindow;
    public GameObject tutorialGo;

    bool firstDailyReward = false;

    /// <summary>
    /// Current tutorial stage, 0 to 2, while it runs; TutorialEnd sets -1 and stores it in
    /// TUTORIAL, and Reset checks for a negative value.
    /// </summary>
    public int tutorial = 0;
    /// <summary>
    /// Step count carried across stages; it stops at 2, 5 and 8 to end stages 1, 2 and 3.
    /// </summary>
    int tutorialNum;

    public GAui[] tutorlalWindow;

    public GameObject tutorialReleaseButton;

    /// <summary>
    /// Restarts the tutorial from stage 0 with the first tutorial rail at x = 3, hides
    /// tutorialFalseObject and shows the first tutorial window.
    /// </summary>
    public void TutorialStart()
    {
        tutorial = 0;
        tutorialNum = 0;
        tutorialWindow.SetActive(true);
        RailFalse();




        for (int i = 0; i < tutorialRailPool[0].tutorialRailPool.Count; i++)
        {
            if (!tutorialRailPool[0].tutorialRailPool[i].activeSelf)
            {
                tutorialRailPool[0].tutorialRailPool[i].transform.position = Vector2.right * 3;
                tutorialRailPool[0].tutorialRailPool[i].SetActive(true);
                break;
            }
        }

        // GameStart acts only while gameStart is false, so during a run this call skips the start;
        // openWindow is then set to 16 either way.
        GameStart();
        _uiManager.openWindow = 16;

        for (int i = 0; i < tutorialFalseObject.Length; i++)
        {
            tutorialFalseObject[i].SetActive(false);
        }

        // Each window is activated, Reset and hidden again, so all start from their reset state
        // and only window 0 is shown next.
        for (int i = 0; i < tutorlalWindow.Length; i++) {
            tutorlalWindow[i].gameObject.SetActive(true);
            tutorlalWindow[i].Reset();
            tutorlalWindow[i].gameObject.SetActive(false);
        }

        tutorlalWindow[0].gameObject.SetActive(true);
        tutorlalWindow[0].MoveIn();
        tutorialGo.SetActive(true);
        tutorialReleaseButton.SetActive(false);
    }

    /// <summary>
    /// Storing -1 in TUTORIAL also lets DailyReward run from then on.
    /// </summary>
    public void TutorialEnd()
    {
        tutorial = -1;

        ObscuredPrefs.SetInt("TUTORIAL", tutorial);

        _uiManager.BlackMaskOnOf(true);
        _uiManager.BlackMaskOffSet(5);
        _uiManager.BlackOut(-2);
    }

    /// <summary>
    /// Reset now sees a negative tutorial and places a random normal rail before GameStart begins
    /// the run.
    /// </summary>
    public void TutorialEndStart() {

        tutorialWindow.SetActive(false);
        for (int i = 0; i < tutorialFalseObject.Length; i++)
        {
            tutorialFalseObject[i].SetActive(true);
        }

        Reset();
        
        GameStart();

        firstDailyReward = true;

    }

    /// <summary>
    /// Counts a step only when num is the stage after tutorial. Stage 1 goes 0, 1, 2, and the third
    /// qualifying call shows the release button; stage 2 goes 2 to 5 and releases on the fourth
    /// call; stage 3 goes 5 to 8 and releases on the fourth call. Calls after the release keep the
    /// count at 2, 5 or 8.
    /// </summary>
    public void Tutorial(int num)
    {

        if (num == tutorial + 1 && num == 1)
        {
            if (tutorialNum > 1)
            {
                tutorialReleaseButton.SetActive(true);
                tutorialGo.SetActive(false);
                tutorialNum = 2;
            }
            else
            {
                tutorialNum++;
            }
        }
        else if (num == tutorial + 1 && num == 2)
        {

            if (tutorialNum > 4)
            {
                tutorialReleaseButton.SetActive(true);
                tutorialGo.SetActive(false);
                tutorialNum = 5;
            }
            else
            {
                tutorialNum++;
            }
        }
        else if (num == tutorial + 1 && num == 3)
        {

            if (tutorialNum > 7)
            {
                tutorialReleaseButton.SetActive(true);
                tutorialGo.SetActive(false);
                tutorialNum = 8;
            }
            else
            {
                tutorialNum++;
            }
        }

       
    }

    /// <summary>
    /// At 8 it closes the last window, ends the tutorial and checks achievement 0; otherwise it
    /// closes the current window and opens the next one, so tutorlalWindow needs entries 0 to 2.
    /// </summary>
    public void TutorialRelease() {

        if (tutorialNum == 8)
        {
            tutorlalWindow[tutorial].MoveOut();
            TutorialEnd();
            AchievementCheck(0);
        }
        else {

            tutorialGo.SetActive(true);
            tutorlalWindow[tutorial].MoveOut();
            tutorial++;
            tutorlalWindow[tutorial].gameObject.SetActive(true);
            tutorlalWindow[tutorial].MoveIn();
            tutorialReleaseButton.SetActive(false);
        }
    }







    public AudioClip coinSound;

    public AudioClip coinIntroSound;

    public AudioClip boosterSound;
    public AudioClip[] pluseScoreSound;
    public AudioClip landSound;
    public AudioClip dieSound;
    public AudioClip stepSound;
    public AudioClip scrollOpenSound;
    public AudioClip scrollCloseSound;
    public AudioClip clickSound;
    public AudioClip itemGetSound;

    public AudioClip gameOverSound;
    public AudioClip notEnoughCoinSound;
    public AudioClip timeCountSound;
    public AudioClip timeCountEndSound;

    public AudioClip stageClearSound;
    public AudioClip[] starSound;

    public AudioClip warningSound;

    public AudioClip boxSound;

    public void CoinSoundPlay() {

        _audioSource.PlayOneShot(coinSound);
    }
    public void CoinIntroSoundPlay()
    {

      
    }

    public void BoosterSoundPlay()
    {

        _audioSource.PlayOneShot(boosterSound);
    }

    /// <summary>
    /// num must be a valid index into pluseScoreSound.
    /// </summary>
    public void PlusScoreSoundPlay(int num) {

        _audioSource.PlayOneShot(pluseScoreSound[num]);
    }
    public void LandSoundPlay() {
        _audioSource.PlayOneShot(landSound);
    }

    public void DieSoundPlay()
    {

        _audioSource.PlayOneShot(dieSound);
    }
    
    /// <summary>
    /// Plays through the player's boardSound source instead of _audioSource.
    /// </summary>
    public void StepSoundPlay() {

         _playerControl.boardSound.PlayOneShot(stepSound);
    }

    public void ScrollOpenSoundPlay() {
        _audioSource.PlayOneShot(scrollOpenSound);
    }

    public void ScrollCloseSoundPlay()
    {
        _audioSource.PlayOneShot(scrollCloseSound);
    }

    public void ClickSoundPlay() {
        _audioSource.PlayOneShot(clickSound);
    }

    public void ItemGetSoundPlay()
    {
        _audioSource.PlayOneShot(itemGetSound);
    }

    public void NotEnoughCoinSoundPlay() {
        _audioSource.PlayOneShot(notEnoughCoinSound);
    }

    public void TimeCountSoundPlay() {
        _audioSource.PlayOneShot(timeCountSound);
    }

    public void TimeCountEndSoundPlay() {
        _audioSource.PlayOneShot(timeCountEndSound);
    }

    public void StageClearSoundPlay() {
        _audioSource.PlayOneShot(stageClearSound);
    }

    /// <summary>
    /// num must be a valid index into starSound.
    /// </summary>
    public void StarSoundPlay(int num) {
        _audioSource.PlayOneShot(starSound[num]);
    }

    public void WarningSoundPlay() {
        _audioSource.PlayOneShot(warningSound);
    }
    public void BoxSoundPlay() {
        _audioSource.PlayOneShot(boxSound);
    }






    /// <summary>
    /// Seconds left before the reward star button appears, saved under REWARD_STAR_COUNT.
    /// </summary>
    int rewardStarCount;
    int countMinute;
    int countsecond;
    public Text rewardStarCountLabel;
    public GameObject rewardStarButton;
    public GameObject rewardStarWaitButton;

    WaitForSeconds saveTimeDelay = new WaitForSeconds(1);
    System.DateTime currentDate;
    System.DateTime oldDate;

    /// <summary>
    /// Starts a 90-second wait, which TimeCount shows as 1:30 and counts down.
    /// </summary>
    public void RewardStar() {
        rewardStarCount = 90;
        ObscuredPrefs.SetInt("REWARD_STAR_COUNT", rewardStarCount);
    }

    /// <summary>
    /// Ticks every second. The button appears only once the count drops below 0 and is clamped back
    /// to 0, so from 1 it takes two ticks: 1 to 0 keeps the wait button, and 0 to -1 shows the
    /// reward button.
    /// </summary>
    IEnumerator TimeCount() {
        while (true) {
            yield return saveTimeDelay;

            rewardStarCount--;

            if (rewardStarCount < 0)
            {
                rewardStarCount = 0;
                rewardStarButton.SetActive(true);
                rewardStarWaitButton.SetActive(false);
            }
            else {
                rewardStarButton.SetActive(false);
                rewardStarWaitButton.SetActive(true);
            }

            // 75 seconds show as 1:15, and D2 pads the seconds so 65 shows as 1:05.
            countsecond = rewardStarCount % 60;
            countMinute = rewardStarCount /60 % 60;

            rewardStarCountLabel.text = countMinute.ToString() + ":" + countsecond.ToString("D2");

            ObscuredPrefs.SetInt("REWARD_STAR_COUNT", rewardStarCount);

        }
    }
    IEnumerator SaveNowTime() {
        while (true) {
            yield return saveTimeDelay;

            // Stored as the DateTime binary form in text so CheckCountTime can rebuild it with
            // FromBinary.
            ObscuredPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
        }
    }

    /// <summary>
    /// A gap of a minute or more since the last saved timestamp clears the countdown; a shorter gap
    /// subtracts its seconds, so 90 with a 25-second gap becomes 65. A negative gap, when the clock
    /// moved back, has no positive component and leaves the count as stored.
    /// </summary>
    void CheckCountTime() {

        currentDate = System.DateTime.Now;

        // Convert.ToInt64 throws if the stored text is not a whole number.
        System.DateTime oldDate = System.DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("sysString", "-8587216042098720441")));

        System.TimeSpan difference = currentDate.Subtract(oldDate);

        rewardStarCount = ObscuredPrefs.GetInt("REWARD_STAR_COUNT", 0);

        if (difference.Days > 0)
        {
            rewardStarCount = 0;
        }
        else if (difference.Hours > 0 || difference.Minutes > 0)
        {
            rewardStarCount = 0;
        }
        else if (difference.Seconds > 0)
        {
            rewardStarCount = rewardStarCount - difference.Seconds; 

            if (rewardStarCount < 0)
            {
                rewardStarCount = 0;
            }

        }

        ObscuredPrefs.SetInt("REWARD_STAR_COUNT", rewardStarCount);
    }



    /// <summary>
    /// Unity calls this on pause and again on resume; on resume the gap since the last SaveNowTime
    /// covers the time spent in the background.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        CheckCountTime();
    }
}
