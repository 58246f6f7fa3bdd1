/*
 * Runs the stage map of six lands and the life of one stage: choosing a stage, setting up the
 * scene for its city, and scoring the clear. Progress is kept in ObscuredPrefs under two key
 * forms. CLEAR_STAGE_<land> holds the index of the highest cleared stage, or -1 when none is
 * cleared. STAR_<land>_<stage>_<star> holds 1 for each earned star. StageSet and StarSet rebuild
 * the whole map from these keys in Start and after each clear. StageStartClick records landMapNum
 * and stageNum; StageStart, StageClear and BackToMapOpen read those two fields instead of taking
 * arguments, so they must be set first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class StageManager : MonoBehaviour
{
    public GameManager _gameManager;

    /// <summary>
    /// City data for each land. The suffix 0 to 5 is the land number that StageBackSet branches on,
    /// from 0 Europe through 5 Africa. Each array is indexed by stage number, so every land's
    /// arrays must line up stage for stage with its stageButtonImage_ array.
    /// </summary>
    public string[] cityName_0;
    public string[] cityName_1;
    public string[] cityName_2;
    public string[] cityName_3;
    public string[] cityName_4;
    public string[] cityName_5;

    /// <summary>
    /// Colour group for each stage. A value c selects the block cityBack[c*8..c*8+7] and the block
    /// cityBackSpriteRenderer[c*5..c*5+4], and is also passed to BackChange. For example, c = 2
    /// selects cityBack 16 to 23 and renderers 10 to 14.
    /// </summary>
    public int[] cityColorNum_0;
    public int[] cityColorNum_1;
    public int[] cityColorNum_2;
    public int[] cityColorNum_3;
    public int[] cityColorNum_4;
    public int[] cityColorNum_5;

    public Sprite[] cityFlag_0;
    public Sprite[] cityFlag_1;
    public Sprite[] cityFlag_2;
    public Sprite[] cityFlag_3;
    public Sprite[] cityFlag_4;
    public Sprite[] cityFlag_5;

    /// <summary>
    /// Star thresholds stored as text. Characters 0-1 become starScoreNum[0] and characters 2-3
    /// become starScoreNum[1], so "1530" yields 15 and 30. Each entry needs at least four digit
    /// characters, or Substring or int.Parse throws.
    /// </summary>
    public string[] cityStarScore_0;
    public string[] cityStarScore_1;
    public string[] cityStarScore_2;
    public string[] cityStarScore_3;
    public string[] cityStarScore_4;
    public string[] cityStarScore_5;

    /// <summary>
    /// Laid out in blocks of eight per colour group. StageBackSet hides every entry and then shows
    /// exactly one block.
    /// </summary>
    public GameObject[] cityBack;
    public GameObject mapWIndow;
    public GameObject mapBack;
    public GameObject[] landWindow;

    /// <summary>
    /// Laid out in blocks of five per colour group. All five renderers in the chosen block receive
    /// the same background sprite for the stage.
    /// </summary>
    public SpriteRenderer[] cityBackSpriteRenderer;
    /// <summary>
    /// Background sprites for each land, indexed by stage number. A land's array needs an entry for
    /// every stage it can start.
    /// </summary>
    public Sprite[] europeBack;
    public Sprite[] asiaBack;
    public Sprite[] northAmericaBack;
    public Sprite[] southAmericaBack;
    public Sprite[] oceaniaBack;
    public Sprite[] africaBack;

    /// <summary>
    /// Source labels that CityNameSet copies into the matching cityName_ arrays, index for index.
    /// </summary>
    public Text[] cityNameText_0;
    public Text[] cityNameText_1;
    public Text[] cityNameText_2;
    public Text[] cityNameText_3;
    public Text[] cityNameText_4;
    public Text[] cityNameText_5;

    /// <summary>
    /// Every label in this array shows the current city name. StageBackSet writes all of them
    /// together.
    /// </summary>
    public Text[] cityName;
    public Image cityFlag;

    /// <summary>
    /// StageStartClick treats the first active entry in this array as the land the player is
    /// browsing.
    /// </summary>
    public GameObject[] landMap;

    /// <summary>
    /// The selected land and stage. StageStartClick sets both, and NextStageStart also advances
    /// stageNum. StageStart, StageClear and BackToMapOpen read them to choose arrays and build
    /// prefs keys.
    /// </summary>
    public int landMapNum;
    public int stageNum;

    public GameObject comingSoon;

    /// <summary>
    /// Rotated by StageStart so the gauge reflects how the two-star target compares with the
    /// three-star target.
    /// </summary>
    public RectTransform starGaugeRect;
    public RectTransform starGaugeStarRect;

    /// <summary>
    /// Element 0 appears as soon as the stage is cleared. Element 1 appears only after
    /// StageClearCoroutine has finished the star animation.
    /// </summary>
    public GAui[] stageClearWindow;

    /// <summary>
    /// Indexed in step with starScoreNum, which has two entries, so this array can hold at most two
    /// labels.
    /// </summary>
    public Text[] stageStarCountLabel;
    public GameObject nextButton;

    private int stageStarCount;

    /// <summary>
    /// Both arrays are indexed by land number. Start also reads stageOnColor by the index of
    /// mapLocalPos, so stageOnColor needs at least as many entries as mapLocalPos.
    /// </summary>
    public Color[] stageOnColor;
    public Color[] stageOffColor;

    /// <summary>
    /// Stage buttons for each land. Their lengths set how many stages StageSet and StarSet walk
    /// through, and they supply the denominator of each land's progress label.
    /// </summary>
    public Image[] stageButtonImage_0;
    public Image[] stageButtonImage_1;
    public Image[] stageButtonImage_2;
    public Image[] stageButtonImage_3;
    public Image[] stageButtonImage_4;
    public Image[] stageButtonImage_5;

    /// <summary>
    /// Scratch value reused for each land in turn by StageSet. It holds the saved index of the
    /// highest cleared stage, or -1 when none is cleared.
    /// </summary>
    private int clearstageNum;

    public Text[] mapClearStageNumLabel;

    /// <summary>
    /// An active mask marks a locked stage. StageSet turns every mask on and then switches off the
    /// unlocked ones, and StageStartClick starts a stage only when its mask is off.
    /// </summary>
    public GameObject[] mapFlagMask_0;
    public GameObject[] mapFlagMask_1;
    public GameObject[] mapFlagMask_2;
    public GameObject[] mapFlagMask_3;
    public GameObject[] mapFlagMask_4;
    public GameObject[] mapFlagMask_5;

    /// <summary>
    /// One position marker per land. StageSet moves it onto the next stage to play, or hides it
    /// once the land is finished.
    /// </summary>
    public Image[] mapLocalPos;

    public Image[] mapCityLine_0;
    public Image[] mapCityLine_1;
    public Image[] mapCityLine_2;
    public Image[] mapCityLine_3;
    public Image[] mapCityLine_4;
    public Image[] mapCityLine_5;

    /// <summary>
    /// One fill image per land, filled to the fraction of that land's stages cleared.
    /// </summary>
    public Image[] landGauge;

    /// <summary>
    /// Three star images per stage, stored flat, so star j of stage i sits at index j + i * 3. For
    /// example, stage 2 star 1 is index 7.
    /// </summary>
    public Image[] mapStar_0;
    public Image[] mapStar_1;
    public Image[] mapStar_2;
    public Image[] mapStar_3;
    public Image[] mapStar_4;
    public Image[] mapStar_5;

    /// <summary>
    /// Outlines paired index for index with the mapStar_ images. StarSet enables an outline only on
    /// an earned star.
    /// </summary>
    public Outline[] mapOutLine_0;
    public Outline[] mapOutLine_1;
    public Outline[] mapOutLine_2;
    public Outline[] mapOutLine_3;
    public Outline[] mapOutLine_4;
    public Outline[] mapOutLine_5;

    public Color starOffColor;

    private int starCount;

    /// <summary>
    /// The three stars on the clear screen. starOn[i] shows star i, and starEffect[i] plays its
    /// burst when the star is newly earned.
    /// </summary>
    public GameObject[] starOn;
    public GameObject[] starEffect;

    /// <summary>
    /// [0] is the score needed for two stars and [1] the score needed for three. StageBackSet
    /// refills both from cityStarScore_ each time a city is set up.
    /// </summary>
    public int[] starScoreNum = new int[2];

    /// <summary>
    /// A single 0.4 second wait object, reused at every pause in StageClearCoroutine.
    /// </summary>
    private WaitForSeconds stageClearDelay = new WaitForSeconds(0.4f);

    private void Start()
    {
        // -1 matches none of the land branches, so this call only hides every cityBack object.
        StageBackSet(-1, 0);   //첫 게임 국가, 랜드 셋팅
        StageSet();   //스테이지 버튼 색 셋팅, 최고 기록
        // Tints each land's map marker with that land's on colour.
        for (int i = 0;i < mapLocalPos.Length;i++)
        {
            mapLocalPos[i].color = stageOnColor[i];
        }
    }

    /// <summary>
    /// Overwrites the cityName_ strings with the current text of the matching labels. Each
    /// cityNameText_ array needs at least as many entries as its cityName_ array, or the loop reads
    /// past its end.
    /// </summary>
    public void CityNameSet()
    {
        for (int i = 0; i < cityName_0.Length; i++)
        {
            cityName_0[i] = cityNameText_0[i].text;
        }
        for (int i = 0; i < cityName_1.Length; i++)
        {
            cityName_1[i] = cityNameText_1[i].text;
        }
        for (int i = 0; i < cityName_2.Length; i++)
        {
            cityName_2[i] = cityNameText_2[i].text;
        }
        for (int i = 0; i < cityName_3.Length; i++)
        {
            cityName_3[i] = cityNameText_3[i].text;
        }
        for (int i = 0; i < cityName_4.Length; i++)
        {
            cityName_4[i] = cityNameText_4[i].text;
        }
        for (int i = 0; i < cityName_5.Length; i++)
        {
            cityName_5[i] = cityNameText_5[i].text;
        }
    }

    /// <summary>
    /// Hides all background blocks, then sets up the given land's city at index cityNum. This
    /// covers the colour group, name labels, flag, the two StartStageCheck calls, the background
    /// block with its sprite, and the star thresholds. With a landNum outside 0 to 5 only the
    /// hiding runs, and starScoreNum keeps its previous values. The six branches differ only in
    /// which per-land arrays they read.
    /// </summary>
    public void StageBackSet(int landNum, int cityNum)  //스테이지 최초 진입시 국가, 랜드 셋팅
    {
        // Hidden first so that when the city changes, only the block chosen below remains visible.
        for (int i = 0; i < cityBack.Length; i++)
        {
            cityBack[i].SetActive(false);
        }
        if (landNum == 0)  //Europe
        {
            // The same colour group selects the game manager's background through BackChange.
            _gameManager.BackChange(cityColorNum_0[cityNum]);

            for (int i = 0; i < cityName.Length; i++)
            {
                cityName[i].text = cityName_0[cityNum];
            }
            // The city name goes to both managers' StartStageCheck each time a city is set up
            // here.
            _gameManager._flurryManager.StartStageCheck(cityName_0[cityNum]);
            _gameManager._appsflyerManager.StartStageCheck(cityName_0[cityNum]);

            cityFlag.sprite = cityFlag_0[cityNum];

            // Every backObject entry of the game manager is hidden before the city block is shown.
            for (int i = 0; i < _gameManager.backObject.Length; i++)
            {
                _gameManager.backObject[i].SetActive(false);
            }
            // Group c covers cityBack c*8 up to c*8+7, so cityBack needs 8 entries for every
            // colour group in use.
            for (int i = cityColorNum_0[cityNum] * 8; i < cityColorNum_0[cityNum] * 8 + 8; i++)
            {
                cityBack[i].SetActive(true);
            }
            for (int i = cityColorNum_0[cityNum] * 5; i < cityColorNum_0[cityNum] * 5 + 5; i++)
            {
                cityBackSpriteRenderer[i].sprite = europeBack[cityNum];
            }
            // Example: "0812" sets a two-star target of 8 and a three-star target of 12.
            starScoreNum[0] = int.Parse(cityStarScore_0[cityNum].Substring(0, 2));
            starScoreNum[1] = int.Parse(cityStarScore_0[cityNum].Substring(2, 2));
        }
        else if (landNum == 1)   //Asia
        {
            // Same steps as the Europe branch, reading the Asia arrays.
            _gameManager.BackChange(cityColorNum_1[cityNum]);

            for (int i = 0; i < cityName.Length; i++)
            {
                cityName[i].text = cityName_1[cityNum];
            }
            _gameManager._flurryManager.StartStageCheck(cityName_1[cityNum]);
            _gameManager._appsflyerManager.StartStageCheck(cityName_1[cityNum]);

            cityFlag.sprite = cityFlag_1[cityNum];

            for (int i = 0; i < _gameManager.backObject.Length; i++)
            {
                _gameManager.backObject[i].SetActive(false);
            }

            for (int i = cityColorNum_1[cityNum] * 8; i < cityColorNum_1[cityNum] * 8 + 8; i++)
            {
                cityBack[i].SetActive(true);
            }
            for (int i = cityColorNum_1[cityNum] * 5; i < cityColorNum_1[cityNum] * 5 + 5; i++)
            {
                cityBackSpriteRenderer[i].sprite = asiaBack[cityNum];
            }
            starScoreNum[0] = int.Parse(cityStarScore_1[cityNum].Substring(0, 2));
            starScoreNum[1] = int.Parse(cityStarScore_1[cityNum].Substring(2, 2));
        }
        else if (landNum == 2)  //NorthAmerica
        {
            // Same steps, reading the North America arrays.
            _gameManager.BackChange(cityColorNum_2[cityNum]);

            for (int i = 0; i < cityName.Length; i++)
            {
                cityName[i].text = cityName_2[cityNum];
            }
            _gameManager._flurryManager.StartStageCheck(cityName_2[cityNum]);
            _gameManager._appsflyerManager.StartStageCheck(cityName_2[cityNum]);

            cityFlag.sprite = cityFlag_2[cityNum];

            for (int i = 0; i < _gameManager.backObject.Length; i++)
            {
                _gameManager.backObject[i].SetActive(false);
            }

            for (int i = cityColorNum_2[cityNum] * 8; i < cityColorNum_2[cityNum] * 8 + 8; i++)
            {
                cityBack[i].SetActive(true);
            }
            for (int i = cityColorNum_2[cityNum] * 5; i < cityColorNum_2[cityNum] * 5 + 5; i++)
            {
                cityBackSpriteRenderer[i].sprite = northAmericaBack[cityNum];
            }
            starScoreNum[0] = int.Parse(cityStarScore_2[cityNum].Substring(0, 2));
            starScoreNum[1] = int.Parse(cityStarScore_2[cityNum].Substring(2, 2));
        }
        else if (landNum == 3)  //SouthAmerica
        {
            // Same steps, reading the South America arrays.
            _gameManager.BackChange(cityColorNum_3[cityNum]);

            for (int i = 0; i < cityName.Length; i++)
            {
                cityName[i].text = cityName_3[cityNum];
            }
            _gameManager._flurryManager.StartStageCheck(cityName_3[cityNum]);
            _gameManager._appsflyerManager.StartStageCheck(cityName_3[cityNum]);

            cityFlag.sprite = cityFlag_3[cityNum];

            for (int i = 0; i < _gameManager.backObject.Length; i++)
            {
                _gameManager.backObject[i].SetActive(false);
            }

            for (int i = cityColorNum_3[cityNum] * 8; i < cityColorNum_3[cityNum] * 8 + 8; i++)
            {
                cityBack[i].SetActive(true);
            }
            for (int i = cityColorNum_3[cityNum] * 5; i < cityColorNum_3[cityNum] * 5 + 5; i++)
            {
                cityBackSpriteRenderer[i].sprite = southAmericaBack[cityNum];
            }
            starScoreNum[0] = int.Parse(cityStarScore_3[cityNum].Substring(0, 2));
            starScoreNum[1] = int.Parse(cityStarScore_3[cityNum].Substring(2, 2));
        }
        else if (landNum == 4)  //Oceania
        {
            // Same steps, reading the Oceania arrays.
            _gameManager.BackChange(cityColorNum_4[cityNum]);

            for (int i = 0; i < cityName.Length; i++)
            {
                cityName[i].text = cityName_4[cityNum];
            }
            _gameManager._flurryManager.StartStageCheck(cityName_4[cityNum]);
            _gameManager._appsflyerManager.StartStageCheck(cityName_4[cityNum]);

            cityFlag.sprite = cityFlag_4[cityNum];

            for (int i = 0; i < _gameManager.backObject.Length; i++)
            {
                _gameManager.backObject[i].SetActive(false);
            }

            for (int i = cityColorNum_4[cityNum] * 8; i < cityColorNum_4[cityNum] * 8 + 8; i++)
            {
                cityBack[i].SetActive(true);
            }
            for (int i = cityColorNum_4[cityNum] * 5; i < cityColorNum_4[cityNum] * 5 + 5; i++)
            {
                cityBackSpriteRenderer[i].sprite = oceaniaBack[cityNum];
            }
            starScoreNum[0] = int.Parse(cityStarScore_4[cityNum].Substring(0, 2));
            starScoreNum[1] = int.Parse(cityStarScore_4[cityNum].Substring(2, 2));
        }
        else if (landNum == 5)  //Africa
        {
            // Same steps, reading the Africa arrays.
            _gameManager.BackChange(cityColorNum_5[cityNum]);

            for (int i = 0; i < cityName.Length; i++)
            {
                cityName[i].text = cityName_5[cityNum];
            }
            _gameManager._flurryManager.StartStageCheck(cityName_5[cityNum]);
            _gameManager._appsflyerManager.StartStageCheck(cityName_5[cityNum]);

            cityFlag.sprite = cityFlag_5[cityNum];

            for (int i = 0; i < _gameManager.backObject.Length; i++)
            {
                _gameManager.backObject[i].SetActive(false);
            }

            for (int i = cityColorNum_5[cityNum] * 8; i < cityColorNum_5[cityNum] * 8 + 8; i++)
            {
                cityBack[i].SetActive(true);
            }  
            for (int i = cityColorNum_5[cityNum] * 5; i < cityColorNum_5[cityNum] * 5 + 5; i++)
            {
                cityBackSpriteRenderer[i].sprite = africaBack[cityNum];
            }
            starScoreNum[0] = int.Parse(cityStarScore_5[cityNum].Substring(0, 2));
            starScoreNum[1] = int.Parse(cityStarScore_5[cityNum].Substring(2, 2));
        }
    }

    /// <summary>
    /// num is the stage index on the land currently open, and -1 plays the comingSoon notice
    /// instead. A stage starts only if its lock mask is off; a locked stage just plays the click
    /// sound.
    /// </summary>
    public void StageStartClick(int num)
    {
        if (num != -1)
        {
            // landMapNum is reset to -1 on every pass, so it ends as the index of the first active
            // landMap, or -1 if none is active. With -1 none of the branches below runs and
            // nothing starts, although stageNum is still updated.
            for (int i=0; i<landMap.Length; i++)
            {
                landMapNum = -1;
                if (landMap[i].activeSelf)
                {
                    landMapNum = i;
                    break;
                }
            }
            // Stored here because StageStart and StageClear read stageNum rather than receiving it
            // as an argument.
            stageNum = num;

            if (landMapNum == 0)
            {
                // An inactive mask means StageSet unlocked this stage.
                if (!mapFlagMask_0[num].activeSelf) //mapFlagMask
                {
                    // Turns the black mask on with offset 2, the same value StageRestart uses,
                    // before the UI manager's GameStart.
                    _gameManager._uiManager.BlackMaskOnOf(true);
                    _gameManager._uiManager.BlackMaskOffSet(2);
                    _gameManager._uiManager.GameStart();
                }
                else
                {
                    _gameManager.ClickSoundPlay();
                }
            }
            else if (landMapNum == 1)
            {
                // Same lock check, against the Asia masks.
                if (!mapFlagMask_1[num].activeSelf) //mapFlagMask
                {
                    _gameManager._uiManager.BlackMaskOnOf(true);
                    _gameManager._uiManager.BlackMaskOffSet(2);
                    _gameManager._uiManager.GameStart();
                }
                else
                {
                    _gameManager.ClickSoundPlay();
                }

            }
            else if (landMapNum == 2)
            {
                // Same lock check, against the North America masks.
                if (!mapFlagMask_2[num].activeSelf) //mapFlagMask
                {
                    _gameManager._uiManager.BlackMaskOnOf(true);
                    _gameManager._uiManager.BlackMaskOffSet(2);
                    _gameManager._uiManager.GameStart();
                }
                else
                {
                    _gameManager.ClickSoundPlay();
                }
            }
            else if (landMapNum == 3)
            {
                // Same lock check, against the South America masks.
                if (!mapFlagMask_3[num].activeSelf) //mapFlagMask
                {
                    _gameManager._uiManager.BlackMaskOnOf(true);
                    _gameManager._uiManager.BlackMaskOffSet(2);
                    _gameManager._uiManager.GameStart();
                }
                else
                {
                    _gameManager.ClickSoundPlay();
                }
            }
            else if (landMapNum == 4)
            {
                // Same lock check, against the Oceania masks.
                if (!mapFlagMask_4[num].activeSelf) //mapFlagMask
                {
                    _gameManager._uiManager.BlackMaskOnOf(true);
                    _gameManager._uiManager.BlackMaskOffSet(2);
                    _gameManager._uiManager.GameStart();
                }
                else
                {
                    _gameManager.ClickSoundPlay();
                }
            }
            else if (landMapNum == 5)
            {
                // Same lock check, against the Africa masks.
                if (!mapFlagMask_5[num].activeSelf) //mapFlagMask
                {
                    _gameManager._uiManager.BlackMaskOnOf(true);
                    _gameManager._uiManager.BlackMaskOffSet(2);
                    _gameManager._uiManager.GameStart();
                }
                else
                {
                    _gameManager.ClickSoundPlay();
                }
            }
        }
        else //comingSoon -1
        {
            comingSoon.SetActive(false); //animation 효과 초기화, 재시작을 위해
            comingSoon.SetActive(true);
            _gameManager.WarningSoundPlay();
        }
    }

    /// <summary>
    /// Resets the game manager, sets up the scene for landMapNum and stageNum, points the star
    /// gauge and hides the map before gameplay begins. StageStartClick or NextStageStart must have
    /// set both fields first.
    /// </summary>
    public void StageStart()
    {
        _gameManager.Reset();
        StageBackSet(landMapNum, stageNum);
        // Quaternion.EulerAngles takes radians. The angle is the two-star target divided by the
        // three-star target, times 2, minus 1: 15 / 30 gives 0 radians and 30 / 30 gives 1 radian.
        // The cast to float keeps the division from truncating to a whole number.
        starGaugeRect.rotation = Quaternion.EulerAngles(0f, 0f, (float)starScoreNum[0] / starScoreNum[1] * 2f - 1f);
        // The star marker on the gauge returns to no rotation.
        starGaugeStarRect.rotation = Quaternion.EulerAngles(0f, 0f, 0f);
        mapWIndow.SetActive(false);
        mapBack.SetActive(false);

        // Only the first active land window is closed, because the loop stops as soon as it finds
        // one.
        for (int i=0; i<landWindow.Length; i++)
        {
            if (landWindow[i].activeSelf)
            {
                landWindow[i].SetActive(false);
                break;
            }
        }

        _gameManager.StageGameStart();
        _gameManager._uiManager.MusicOnOff(true);
    }

    /// <summary>
    /// Stops play and fades through the black mask with offset 2. landMapNum and stageNum are left
    /// unchanged, so whatever reads them next still sees the stage just played.
    /// </summary>
    public void StageRestart()
    {
        _gameManager.gameStart = false;

        _gameManager._uiManager.BlackMaskOnOf(true);
        _gameManager._uiManager.BlackMaskOffSet(2);
        _gameManager._uiManager.BlackOut(-2);
        
    }

    public void NextStageStart()
    {
        // stageNum is raised before the restart so the fade continues with the next stage of the
        // same land. StageClear hides nextButton on each land's last stage.
        stageNum += 1;
        StageRestart();
        _gameManager.musicManager.Stop();
    }

    /// <summary>
    /// Same fade as StageRestart, but with black mask offset 3.
    /// </summary>
    public void BackToMap()
    {
        _gameManager.gameStart = false;

        _gameManager._uiManager.BlackMaskOnOf(true);
        _gameManager._uiManager.BlackMaskOffSet(3);
        _gameManager._uiManager.BlackOut(-2);
    }

    /// <summary>
    /// Reopens the map on the land held in landMapNum, so landMapNum must still be a valid land
    /// index when this runs. The game manager's background is set back to its railColorNum, and the
    /// open window is set to 12.
    /// </summary>
    public void BackToMapOpen()
    {
        _gameManager.musicManager.Stop();
        _gameManager.Reset();
        mapWIndow.SetActive(true);
        mapBack.SetActive(true);
        landWindow[landMapNum].SetActive(true);

        _gameManager.BackChange(_gameManager.railColorNum);

        _gameManager._uiManager.OpenWindowSet(12);
    }


    public void StageClear()
    {
        _gameManager._uiManager.touchMask.SetActive(true);
        // Writes only a higher stage index, so replaying an earlier stage keeps the best progress.
        // The default of -1 means nothing has been cleared yet.
        if(ObscuredPrefs.GetInt("CLEAR_STAGE_" + landMapNum.ToString(), -1) < stageNum)
        {
            ObscuredPrefs.SetInt("CLEAR_STAGE_"  + landMapNum.ToString(), stageNum);
        }

        // These pairs are each land's last stage index: 11, 10, 5, 7, 3 and 9. They must match the
        // checks in StageSet. On a last stage the next button is hidden and that land's
        // achievement, 8 to 13, is checked.
        if(landMapNum == 0 && stageNum == 11)
        {
            nextButton.SetActive(false);
            _gameManager.AchievementCheck(8);
        }
        else if (landMapNum == 1 && stageNum == 10)
        {
            nextButton.SetActive(false);
            _gameManager.AchievementCheck(9);
        }
        else if (landMapNum == 2 && stageNum == 5)
        {
            nextButton.SetActive(false);
            _gameManager.AchievementCheck(10);
        }
        else if (landMapNum == 3 && stageNum == 7)
        {
            nextButton.SetActive(false);
            _gameManager.AchievementCheck(11);
        }
        else if (landMapNum == 4 && stageNum == 3)
        {
            nextButton.SetActive(false);
            _gameManager.AchievementCheck(12);
        }
        else if (landMapNum == 5 && stageNum == 9)
        {
            nextButton.SetActive(false);
            _gameManager.AchievementCheck(13);
        }
        else
        {
            nextButton.SetActive(true);
        }

        // Shows the two-star and three-star thresholds on the result screen.
        for (int i=0; i<stageStarCountLabel.Length; i++)
        {
            stageStarCountLabel[i].text = starScoreNum[i].ToString();
        }

        // Starts from a blank row of stars, then lights only the stars saved by earlier clears of
        // this stage.
        for (int i=0; i<starOn.Length; i++)
        {
            starOn[i].SetActive(false);
        }

        for (int i = 0; i < 3; i++)
        {
            if (ObscuredPrefs.GetInt("STAR_" + landMapNum.ToString() + "_" + stageNum.ToString() + "_" + i.ToString(), 0) == 1)
            {
                starOn[i].SetActive(true);
            }
        }

        // The score picks the tier. At or above starScoreNum[1] earns three stars, at or above
        // starScoreNum[0] earns two, and anything lower earns one. A newly earned star is saved
        // but left hidden so StageClearCoroutine can animate it, while a star earned before is
        // shown at once. Example with thresholds 15 and 30: a score of 20 earns two stars, and if
        // star 0 was already saved, only star 1 animates.
        if (_gameManager.plusScore >= starScoreNum[1])
        {
            for (int i=0 ; i<3; i++)
            {
                if (ObscuredPrefs.GetInt("STAR_" + landMapNum.ToString() + "_" + stageNum.ToString() + "_" + i.ToString(), 0) == 0)
                {
                    ObscuredPrefs.SetInt("STAR_" + landMapNum.ToString() + "_" + stageNum.ToString() + "_" + i.ToString(), 1);
                }
                else
                {
                    starOn[i].SetActive(true);
                }
            }
            // The count passed is the tier. The coroutine animates, and pays coins for, only the
            // stars that are still hidden.
            StartCoroutine(StageClearCoroutine(3));
        }
        else if (_gameManager.plusScore >= starScoreNum[0])
        {

            for (int i = 0; i < 2; i++)
            {
                if (ObscuredPrefs.GetInt("STAR_" + landMapNum.ToString() + "_" + stageNum.ToString() + "_" + i.ToString(), 0) == 0)
                {
                    ObscuredPrefs.SetInt("STAR_" + landMapNum.ToString() + "_" + stageNum.ToString() + "_" + i.ToString(), 1);
                }
                else
                {
                    starOn[i].SetActive(true);
                }

            }
            StartCoroutine(StageClearCoroutine(2));
        }
        else
        {
            // Any clear earns at least star 0, even with a score below the two-star threshold.
            for (int i = 0; i < 1; i++)
            {
                if (ObscuredPrefs.GetInt("STAR_" + landMapNum.ToString() + "_" + stageNum.ToString() + "_" + i.ToString(), 0) == 0)
                {
                    ObscuredPrefs.SetInt("STAR_" + landMapNum.ToString() + "_" + stageNum.ToString() + "_" + i.ToString(), 1);
                }
                else
                {
                    starOn[i].SetActive(true);
                }

            }
            StartCoroutine(StageClearCoroutine(1));
        }

        _gameManager._uiManager.MusicOnOff(false);
        _gameManager.gameStart = false;
        _gameManager.StageClearSoundPlay();

        _gameManager._uiManager.BlackIn(0);

        // Moves every game canvas out before the first result window moves in.
        for (int i=0;i<_gameManager._uiManager.gameCanvas.Length; i++)
        {
            _gameManager._uiManager.gameCanvas[i].MoveOut();
        }

        stageClearWindow[0].gameObject.SetActive(true);
        stageClearWindow[0].Reset();
        stageClearWindow[0].MoveIn();

        _gameManager._uiManager.OpenWindowSet(-1);

        // Rebuilds the map from the values just saved, so the new unlock and stars are already in
        // place when the map is reopened.
        StageSet();

        // Because stages unlock in order, each CLEAR_STAGE value plus 1 is that land's cleared
        // count, and the +6 adds that 1 for all six lands. Example: 11 and 3 on two lands with -1
        // on the other four sum to 10, plus 6 gives 16, so achievement 6 is checked. A total of 20
        // or more checks achievement 7 instead.
        if((ObscuredPrefs.GetInt("CLEAR_STAGE_0", -1) + ObscuredPrefs.GetInt("CLEAR_STAGE_1", -1) + ObscuredPrefs.GetInt("CLEAR_STAGE_2", -1) + ObscuredPrefs.GetInt("CLEAR_STAGE_3", -1) + ObscuredPrefs.GetInt("CLEAR_STAGE_4", -1) + ObscuredPrefs.GetInt("CLEAR_STAGE_5", -1) + 6) >= 20)
        {
            _gameManager.AchievementCheck(7);
        }
        else if((ObscuredPrefs.GetInt("CLEAR_STAGE_0", -1) + ObscuredPrefs.GetInt("CLEAR_STAGE_1", -1) + ObscuredPrefs.GetInt("CLEAR_STAGE_2", -1) + ObscuredPrefs.GetInt("CLEAR_STAGE_3", -1) + ObscuredPrefs.GetInt("CLEAR_STAGE_4", -1) + ObscuredPrefs.GetInt("CLEAR_STAGE_5", -1) + 6) >= 10)
        {
            _gameManager.AchievementCheck(6);
        }
    }

    /// <summary>
    /// Rebuilds every land's map from CLEAR_STAGE_&lt;land&gt;. All stages are first locked and
    /// dimmed, then the cleared stages plus the next one are unlocked. Each land's marker, count
    /// label and gauge are updated, and StarSet runs last.
    /// </summary>
    private void StageSet()
    {
        // The mask, line and button arrays of a land are indexed together, so mapFlagMask_ and
        // mapCityLine_ need at least as many entries as that land's buttons.
        for (int i=0; i<stageButtonImage_0.Length;i++)
        {
            stageButtonImage_0[i].color = stageOffColor[0];
            mapFlagMask_0[i].SetActive(true);
            mapCityLine_0[i].color = stageOffColor[0];
        }
        for (int i = 0; i < stageButtonImage_1.Length; i++)
        {
            stageButtonImage_1[i].color = stageOffColor[1];
            mapFlagMask_1[i].SetActive(true);
            mapCityLine_1[i].color = stageOffColor[1];
        }
        for (int i = 0; i < stageButtonImage_2.Length; i++)
        {
            stageButtonImage_2[i].color = stageOffColor[2];
            mapFlagMask_2[i].SetActive(true);
            mapCityLine_2[i].color = stageOffColor[2];
        }
        for (int i = 0; i < stageButtonImage_3.Length; i++)
        {
            stageButtonImage_3[i].color = stageOffColor[3];
            mapFlagMask_3[i].SetActive(true);
            mapCityLine_3[i].color = stageOffColor[3];
        }
        for (int i = 0; i < stageButtonImage_4.Length; i++)
        {
            stageButtonImage_4[i].color = stageOffColor[4];
            mapFlagMask_4[i].SetActive(true);
            mapCityLine_4[i].color = stageOffColor[4];
        }
        for (int i = 0; i < stageButtonImage_5.Length; i++)
        {
            stageButtonImage_5[i].color = stageOffColor[5];
            mapFlagMask_5[i].SetActive(true);
            mapCityLine_5[i].color = stageOffColor[5];
        }

        clearstageNum = ObscuredPrefs.GetInt("CLEAR_STAGE_0", -1);
        // 11 is Europe's last stage index and must equal the button count minus one, or clear + 1
        // would index past stageButtonImage_0. While the land is unfinished, stages 0 through
        // clear + 1 open and the marker moves to stage clear + 1. For example, clear 4 opens
        // stages 0 to 5, and with nothing saved (-1) only stage 0 opens.
        if(clearstageNum != 11)
        {
            for (int i = 0; i < clearstageNum + 2; i++)
            {
                stageButtonImage_0[i].color = stageOnColor[0];
                mapCityLine_0[i].color = stageOnColor[0];
                mapFlagMask_0[i].SetActive(false);
            }
            mapLocalPos[0].gameObject.SetActive(true);
            mapLocalPos[0].rectTransform.position = stageButtonImage_0[clearstageNum + 1].rectTransform.position;
        }
        else
        {
            // Land finished: every stage is opened and the marker is hidden, since there is no
            // next stage.
            for (int i = 0; i < clearstageNum + 1; i++)
            {
                stageButtonImage_0[i].color = stageOnColor[0];
                mapCityLine_0[i].color = stageOnColor[0];
                mapFlagMask_0[i].SetActive(false);
            }
           
            mapLocalPos[0].gameObject.SetActive(false);
        }

        // Example: clear 4 shows "5 / N" and fills the gauge to 5 / N, where N is the button
        // count. With nothing cleared the label starts at 0 and the gauge is empty.
        mapClearStageNumLabel[0].text = (clearstageNum + 1).ToString() + " / " + stageButtonImage_0.Length.ToString();
        landGauge[0].fillAmount = (float)(clearstageNum + 1) / stageButtonImage_0.Length;

        clearstageNum = ObscuredPrefs.GetInt("CLEAR_STAGE_1", -1);
        // Same steps for Asia, whose last stage index is 10.
        if (clearstageNum != 10)
        {
            for (int i = 0; i < clearstageNum + 2; i++)
            {
                stageButtonImage_1[i].color = stageOnColor[1];
                mapCityLine_1[i].color = stageOnColor[1];
                mapFlagMask_1[i].SetActive(false);
            }
            mapLocalPos[1].gameObject.SetActive(true);
            mapLocalPos[1].rectTransform.position = stageButtonImage_1[clearstageNum + 1].rectTransform.position;
        }
        else
        {
            for (int i = 0; i < clearstageNum + 1; i++)
            {
                stageButtonImage_1[i].color = stageOnColor[1];
                mapCityLine_1[i].color = stageOnColor[1];
                mapFlagMask_1[i].SetActive(false);
            }
            mapLocalPos[1].gameObject.SetActive(false);
        }

        mapClearStageNumLabel[1].text = (clearstageNum + 1).ToString() + " / " + stageButtonImage_1.Length.ToString();
        landGauge[1].fillAmount = (float)(clearstageNum + 1) / stageButtonImage_1.Length;


        clearstageNum = ObscuredPrefs.GetInt("CLEAR_STAGE_2", -1);
        // Same steps for North America, whose last stage index is 5.
        if (clearstageNum != 5)
        {
            for (int i = 0; i < clearstageNum + 2; i++)
            {
                stageButtonImage_2[i].color = stageOnColor[2];
                mapCityLine_2[i].color = stageOnColor[2];
                mapFlagMask_2[i].SetActive(false);
            }
            mapLocalPos[2].gameObject.SetActive(true);
            mapLocalPos[2].rectTransform.position = stageButtonImage_2[clearstageNum + 1].rectTransform.position;
        }
        else
        {
            for (int i = 0; i < clearstageNum + 1; i++)
            {
                stageButtonImage_2[i].color = stageOnColor[2];
                mapCityLine_2[i].color = stageOnColor[2];
                mapFlagMask_2[i].SetActive(false);
            }
            mapLocalPos[2].gameObject.SetActive(false);
        }

        mapClearStageNumLabel[2].text = (clearstageNum + 1).ToString() + " / " + stageButtonImage_2.Length.ToString();
        landGauge[2].fillAmount = (float)(clearstageNum + 1) / stageButtonImage_2.Length;

        clearstageNum = ObscuredPrefs.GetInt("CLEAR_STAGE_3", -1);
        // Same steps for South America, whose last stage index is 7.
        if (clearstageNum != 7)
        {
            for (int i = 0; i < clearstageNum + 2; i++)
            {
                stageButtonImage_3[i].color = stageOnColor[3];
                mapCityLine_3[i].color = stageOnColor[3];
                mapFlagMask_3[i].SetActive(false);
            }
            mapLocalPos[3].gameObject.SetActive(true);
            mapLocalPos[3].rectTransform.position = stageButtonImage_3[clearstageNum + 1].rectTransform.position;
        }
        else
        {
            for (int i = 0; i < clearstageNum + 1; i++)
            {
                stageButtonImage_3[i].color = stageOnColor[3];
                mapCityLine_3[i].color = stageOnColor[3];
                mapFlagMask_3[i].SetActive(false);
            }
            mapLocalPos[3].gameObject.SetActive(false);
        }

        mapClearStageNumLabel[3].text = (clearstageNum + 1).ToString() + " / " + stageButtonImage_3.Length.ToString();
        landGauge[3].fillAmount = (float)(clearstageNum + 1) / stageButtonImage_3.Length;

        clearstageNum = ObscuredPrefs.GetInt("CLEAR_STAGE_4", -1);
        // Same steps for Oceania, whose last stage index is 3.
        if (clearstageNum != 3)
        {
            for (int i = 0; i < clearstageNum + 2; i++)
            {
                stageButtonImage_4[i].color = stageOnColor[4];
                mapCityLine_4[i].color = stageOnColor[4];
                mapFlagMask_4[i].SetActive(false);
            }
            mapLocalPos[4].gameObject.SetActive(true);
            mapLocalPos[4].rectTransform.position = stageButtonImage_4[clearstageNum + 1].rectTransform.position;
        }
        else
        {
            for (int i = 0; i < clearstageNum + 1; i++)
            {
                stageButtonImage_4[i].color = stageOnColor[4];
                mapCityLine_4[i].color = stageOnColor[4];
                mapFlagMask_4[i].SetActive(false);
            }
            mapLocalPos[4].gameObject.SetActive(false);
        }

        mapClearStageNumLabel[4].text = (clearstageNum + 1).ToString() + " / " + stageButtonImage_4.Length.ToString();
        landGauge[4].fillAmount = (float)(clearstageNum + 1) / stageButtonImage_4.Length;

        clearstageNum = ObscuredPrefs.GetInt("CLEAR_STAGE_5", -1);
        // Same steps for Africa, whose last stage index is 9.
        if (clearstageNum != 9)
        {
            for (int i = 0; i < clearstageNum + 2; i++)
            {
                stageButtonImage_5[i].color = stageOnColor[5];
                mapCityLine_5[i].color = stageOnColor[5];
                mapFlagMask_5[i].SetActive(false);
            }
            mapLocalPos[5].gameObject.SetActive(true);
            mapLocalPos[5].rectTransform.position = stageButtonImage_5[clearstageNum + 1].rectTransform.position;
        }
        else
        {
            for (int i = 0; i < clearstageNum + 1; i++)
            {
                stageButtonImage_5[i].color = stageOnColor[5];
                mapCityLine_5[i].color = stageOnColor[5];
                mapFlagMask_5[i].SetActive(false);
            }
            mapLocalPos[5].gameObject.SetActive(false);
        }

        mapClearStageNumLabel[5].text = (clearstageNum + 1).ToString() + " / " + stageButtonImage_5.Length.ToString();
        landGauge[5].fillAmount = (float)(clearstageNum + 1) / stageButtonImage_5.Length;

        StarSet();
    }

    /// <summary>
    /// Colours each map star from its STAR_&lt;land&gt;_&lt;stage&gt;_&lt;star&gt; key. A saved 1
    /// gets the land's on colour and an outline; any other value gets starOffColor and no outline.
    /// Each mapStar_ and mapOutLine_ array needs three entries per stage button.
    /// </summary>
    private void StarSet()
    {
        for (int i=0; i<stageButtonImage_0.Length; i++)
        {
            for(int j=0; j<3; j++)
            {
                // Example: stage 2, star 1 reads key STAR_0_2_1 and writes index 1 + 2 * 3 = 7.
                if(ObscuredPrefs.GetInt("STAR_0_" + i.ToString() + "_" + j.ToString(), 0) == 1)
                {
                    mapStar_0[j + i * 3].color = stageOnColor[0];
                    mapOutLine_0[j + i * 3].enabled = true;
                }
                else
                {
                    mapStar_0[j + i * 3].color = starOffColor;
                    mapOutLine_0[j + i * 3].enabled = false;
                }
            }
        } //Europe

        // Asia, with the same key and index layout.
        for (int i = 0; i < stageButtonImage_1.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (ObscuredPrefs.GetInt("STAR_1_" + i.ToString() + "_" + j.ToString(), 0) == 1)
                {
                    mapStar_1[j + i * 3].color = stageOnColor[1];
                    mapOutLine_1[j + i * 3].enabled = true;
                }
                else
                {
                    mapStar_1[j + i * 3].color = starOffColor;
                    mapOutLine_1[j + i * 3].enabled = false;
                }
            }
        } //Asia

        // North America, with the same layout.
        for (int i = 0; i < stageButtonImage_2.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (ObscuredPrefs.GetInt("STAR_2_" + i.ToString() + "_" + j.ToString(), 0) == 1)
                {
                    mapStar_2[j + i * 3].color = stageOnColor[2];
                    mapOutLine_2[j + i * 3].enabled = true;
                }
                else
                {
                    mapStar_2[j + i * 3].color = starOffColor;
                    mapOutLine_2[j + i * 3].enabled = false;
                }
            }
        } //North_AM

        // South America, with the same layout.
        for (int i = 0; i < stageButtonImage_3.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (ObscuredPrefs.GetInt("STAR_3_" + i.ToString() + "_" + j.ToString(), 0) == 1)
                {
                    mapStar_3[j + i * 3].color = stageOnColor[3];
                    mapOutLine_3[j + i * 3].enabled = true;
                }
                else
                {
                    mapStar_3[j + i * 3].color = starOffColor;
                    mapOutLine_3[j + i * 3].enabled = false;
                }
            }
        } //South_AM

        // Oceania, with the same layout.
        for (int i = 0; i < stageButtonImage_4.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (ObscuredPrefs.GetInt("STAR_4_" + i.ToString() + "_" + j.ToString(), 0) == 1)
                {
                    mapStar_4[j + i * 3].color = stageOnColor[4];
                    mapOutLine_4[j + i * 3].enabled = true;
                }
                else
                {
                    mapStar_4[j + i * 3].color = starOffColor;
                    mapOutLine_4[j + i * 3].enabled = false;
                }
            }
        } //Oceia

        // Africa, with the same layout.
        for (int i = 0; i < stageButtonImage_5.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (ObscuredPrefs.GetInt("STAR_5_" + i.ToString() + "_" + j.ToString(), 0) == 1)
                {
                    mapStar_5[j + i * 3].color = stageOnColor[5];
                    mapOutLine_5[j + i * 3].enabled = true;
                }
                else
                {
                    mapStar_5[j + i * 3].color = starOffColor;
                    mapOutLine_5[j + i * 3].enabled = false;
                }
            }
        } //Africa
    }

    /// <summary>
    /// Plays the result stars in order. num is the tier from StageClear, and only stars that
    /// StageClear left hidden, meaning newly earned ones, get an effect, a sound and 100 coins
    /// each. Stars earned before only have their effect switched off. After a final pause the
    /// second clear window moves in and the open window is set to 14.
    /// </summary>
    IEnumerator StageClearCoroutine(int num)
    {
        // One pause before any star, then another before each new star, so new stars appear 0.4
        // seconds apart.
        yield return stageClearDelay;

        for (int i=0; i < num; i++)
        {
            if (!starOn[i].activeSelf)
            {
                yield return stageClearDelay;
                starOn[i].SetActive(true);
                starEffect[i].SetActive(false);
                // Turned off and then on so the burst restarts even if it was left active.
                starEffect[i].SetActive(true);
                _gameManager.StarSoundPlay(i);
                // Coins go only to new stars, so replaying a stage pays nothing for stars already
                // saved.
                _gameManager.CoinUp(100);
            }
            else
            {
                starEffect[i].SetActive(false);
            }
        }

        // A last pause after the stars before the second window appears.
        yield return stageClearDelay;

        stageClearWindow[1].gameObject.SetActive(true);
        stageClearWindow[1].Reset();
        stageClearWindow[1].MoveIn();

        _gameManager._uiManager.OpenWindowSet(14);
    }
}
