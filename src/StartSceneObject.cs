/*
 * Shows one of two logo objects, entry 0 for simplified or traditional Chinese system languages
 * and entry 1 otherwise, then loads the "Game" scene after one second.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartSceneObject : MonoBehaviour
{
    public GameObject[] logo;

    private void Start()
    {
        if (Application.systemLanguage.ToString() == "ChineseSimplified")
        {
            logo[0].SetActive(true);
        }
        else if (Application.systemLanguage.ToString() == "ChineseTraditional")
        {
            logo[0].SetActive(true);
        }
        else
        {
            logo[1].SetActive(true);
        }
        
        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        // WaitForSeconds runs on scaled time, so a timeScale of zero here would hold back the
        // scene load.
        yield return new WaitForSeconds(1.0f);
        StartSceneManager.LoadScene("Game");
    }
}
