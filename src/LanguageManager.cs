/*
 * Applies one of four UI languages to the game's texts, fonts and font sizes, reading strings from
 * a CSV table and saving the choice in ObscuredPrefs. Start loads the table and records each
 * text's base font size. It then applies the saved language, or, when none is saved, a language
 * picked from the system language. LanguageSet also recolors the language buttons, swaps the
 * social share buttons, and refreshes the city names and the share text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// One row per gameText entry, in the same order, with one column per language code.
    /// </summary>
    List<Dictionary<string, object>> data;

    public GameManager _gameManager;
    private Color alphaColor = new Color(1, 1, 1, 0.5f);

    public Image[] languageButton;
    public Image selectedLanguageButton;
    public Text[] languageButtonText;

    public Text[] gameText;
    /// <summary>
    /// Filled in Start with each text's base size, so every language switch scales from the base
    /// and sizes don't shrink again with each switch.
    /// </summary>
    public int[] textSize;

    public Text[] fontChangeText;
    public int[] fontChangeTextSize;
    public Font[] font;

    public string language;

    private float fontSizeValue;

    public GameObject[] facebookButton;
    public GameObject[] weiboButton;

    void Start()
    {
        data = CSVReader.Read("StringData");

        for (int x = 0; x < gameText.Length; x++)
        {
            textSize[x] = gameText[x].fontSize;
        }
        for (int y = 0; y < fontChangeText.Length; y++)
        {
            fontChangeTextSize[y] = fontChangeText[y].fontSize;
        }


        LanguageSet(ObscuredPrefs.GetInt("LANGUAGE", -1));

    }

    /// <summary>
    /// num indexes languageButton, languageButtonText and font directly, so those arrays need
    /// entries up to index 9. Only 0, 6, 7 and 9 set a language code. -1 defers to
    /// FirstLanguageSet, which calls back here with one of those indices.
    /// </summary>
    public void LanguageSet(int num)
    {
        if (num == -1)
        {
            FirstLanguageSet();
        }
        else
        {
            if (num == 0)
            {//영어
                language = "EN";
                fontSizeValue = 1;
            }
            else if (num == 6)
            {//중국어 간체
                language = "CN_S";
                fontSizeValue = 0.9f;
            }
            else if (num == 7)
            {//중국어 번체
                language = "CN_T";
                fontSizeValue = 0.9f;
            }
            else if (num == 9)
            {//한국어
                language = "KO";
                fontSizeValue = 0.9f;
            }

            ObscuredPrefs.SetInt("LANGUAGE", num);

            for (int x = 0; x < languageButton.Length; x++)
            {
                languageButton[x].color = _gameManager.railColor[_gameManager.railColorNum];
                languageButtonText[x].color = alphaColor;
            }
            // The selected button gets the rail color minus blackImageAlpha; the loop above has
            // just reset all the others to the plain rail color.
            languageButton[num].color = _gameManager.railColor[_gameManager.railColorNum] - _gameManager.blackImageAlpha;

            languageButtonText[num].color = Color.white;

            selectedLanguageButton = languageButton[num];



            // Index 6 shows the Weibo buttons in place of the Facebook ones; weiboButton must be
            // at least as long as facebookButton.
            if (num == 6)
            {
                for (int x = 0; x < facebookButton.Length; x++)
                {
                    facebookButton[x].SetActive(false);
                    weiboButton[x].SetActive(true);
                }
            }
            else
            {
                for (int x = 0; x < facebookButton.Length; x++)
                {
                    facebookButton[x].SetActive(true);
                    weiboButton[x].SetActive(false);
                }
            }

            for (int x = 0; x < gameText.Length; x++)
            {
                gameText[x].text = (string)data[x][language];
                gameText[x].font = font[num];
                // Scaled from the stored base size and truncated: a base of 40 at 0.9 becomes 36,
                // and 35 becomes 31. The max size below then stops best-fit from growing the text
                // past the scaled size.
                gameText[x].fontSize = (int)(textSize[x] * fontSizeValue);
                gameText[x].resizeTextMaxSize = gameText[x].fontSize;
            }
            for (int x = 0; x < fontChangeText.Length; x++)
            {
                fontChangeText[x].font = font[num];
                fontChangeText[x].fontSize = (int)(fontChangeTextSize[x] * fontSizeValue);
                fontChangeText[x].resizeTextMaxSize = fontChangeText[x].fontSize;
            }

            _gameManager._stageManager.CityNameSet();
            // Row 119 of the table supplies the share text, so gameText needs at least 120
            // entries.
            _gameManager._unishare.ShareText = gameText[119].text;
        }
    }

    /// <summary>
    /// Any system language other than the two Chinese variants falls back to English; Korean is
    /// only reached by an explicit choice.
    /// </summary>
    public void FirstLanguageSet()
    {
        if (Application.systemLanguage.ToString() == "ChineseSimplified")
        { //중국어 간체
            LanguageSet(6);
        }
        else if (Application.systemLanguage.ToString() == "ChineseTraditional")
        { //중국어 번체
            LanguageSet(7);
        }
        else
        { //전체영어
            LanguageSet(0);
        }
    }
}
