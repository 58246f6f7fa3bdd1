/*
 * Wraps Google Play Games sign-in, sign-out, achievement unlocks and leaderboard reporting behind
 * Unity's Social API, for UI buttons and game code to call. StartGooglePlayActivate (or LigIne)
 * configures and activates PlayGamesPlatform and then authenticates. The shared callback
 * StartGooglePlayGamesLoginCallBack switches which of the two GPGSLogInOutButton objects is
 * visible. Score and achievement reports, and the achievement and leaderboard UIs, act only while
 * Social.localUser is authenticated; when it is not, the UI methods retry authentication instead.
 * Each achievement is reported as a full 100 percent unlock, chosen by an index from 0 to 13.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class GooglePlayManager : MonoBehaviour
{
    /// <summary>
    /// Element 0 is shown while signed out and element 1 while signed in. Every state change
    /// toggles both, so the array needs at least two entries.
    /// </summary>
    public GameObject[] GPGSLogInOutButton;
    public Text _messageText;
    private int highScore;

    /// <summary>
    /// Must run before any Social call reaches Google Play, because Activate makes
    /// PlayGamesPlatform the Social.Active platform. The later casts of Social.Active to
    /// PlayGamesPlatform rely on this.
    /// </summary>
    public void StartGooglePlayActivate()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(StartGooglePlayGamesLoginCallBack);
    }

    /// <summary>
    /// Every Authenticate call in this class uses this callback. On failure the message text is
    /// left as it was, and only the buttons are reset to the signed-out state.
    /// </summary>
    private void StartGooglePlayGamesLoginCallBack(bool result)
    {

        if (result == true)
        {
            _messageText.text = "Google Play Login Success";
            GPGSLogInOutButton[0].SetActive(false);
            GPGSLogInOutButton[1].SetActive(true);
        }
        else
        {
            GPGSLogInOutButton[0].SetActive(true);
            GPGSLogInOutButton[1].SetActive(false);
        }

    }

    public void LigIne()
    {
        StartGooglePlayActivate();
    }

    /// <summary>
    /// Unlocks only the single highest tier the score reaches, not every lower tier. A score of 250
    /// passes the 200 check and unlocks index 3 only; a score of 49 or below unlocks nothing. Only
    /// indices 1 to 5 are used here.
    /// </summary>
    public void EndelssAchievementSet(int score)
    {
        if (score >= 1000)
        {
            AchievementCheck(5);
        }
        else if (score >= 500)
        {
            AchievementCheck(4);
        }
        else if (score >= 200)
        {
            AchievementCheck(3);
        }
        else if (score >= 100)
        {
            AchievementCheck(2);
        }
        else if (score >= 50)
        {
            AchievementCheck(1);
        }
    }

    /// <summary>
    /// Passes num straight through, so callers pick any achievement index from 0 to 13 directly.
    /// </summary>
    public void ChallengeAchievementSet(int num)
    {
        AchievementCheck(num);
    }

    /// <summary>
    /// Does nothing when the user is not signed in; the score is not kept for a later report.
    /// </summary>
    public void HighScoreReport(int score)
    {
        if (Social.localUser.authenticated == true)
        {
            Social.ReportScore(score, "YOUR_LEADERBOARD_ID", LeaderBoardScoreSetCallback);
        }
    }

    public void StageClearReport(int score)
    {
    }

    private void AchievementSetCallback(bool result)
    {
    }

    private void LeaderBoardScoreSetCallback(bool result)
    {
    }

    /// <summary>
    /// Loads the player's achievement list first, so an achievement already completed is not
    /// reported again. The lookup uses num as a position in the loaded list, so that list's order
    /// must match the ID chosen below for the same num. A num with no matching branch reports
    /// nothing.
    /// </summary>
    public void AchievementCheck(int num)
    {
        if (Social.localUser.authenticated == true)
        {
            // The report is sent from inside the load callback, so it only happens once the list
            // has arrived.
            Social.LoadAchievements(achievements =>
            {

                if (achievements != null)
                {
                    if (achievements[num].completed == false)
                    {
                        // Progress 100 marks the achievement fully unlocked in one step.
                        if (num == 0)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_00", 100, AchievementSetCallback);
                        else if (num == 1)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_01", 100, AchievementSetCallback);
                        else if (num == 2)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_02", 100, AchievementSetCallback);
                        else if (num == 3)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_03", 100, AchievementSetCallback);
                        else if (num == 4)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_04", 100, AchievementSetCallback);
                        else if (num == 5)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_05", 100, AchievementSetCallback);
                        else if (num == 6)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_06", 100, AchievementSetCallback);
                        else if (num == 7)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_07", 100, AchievementSetCallback);
                        else if (num == 8)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_08", 100, AchievementSetCallback);
                        else if (num == 9)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_09", 100, AchievementSetCallback);
                        else if (num == 10)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_10", 100, AchievementSetCallback);
                        else if (num == 11)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_11", 100, AchievementSetCallback);
                        else if (num == 12)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_12", 100, AchievementSetCallback);
                        else if (num == 13)
                            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_13", 100, AchievementSetCallback);
                    }
                }
            });
        }
    }

    /// <summary>
    /// When not signed in, this opens no UI and starts sign-in again instead. The player must press
    /// the button again after sign-in succeeds.
    /// </summary>
    public void OnGooglePlayGamesAchievementUI()
    {
        if (Social.localUser.authenticated)
        {
            _messageText.text = "로그아웃 안됨";
            Social.ShowAchievementsUI();

        }
        else
        {
            _messageText.text = "재로그인";
            Social.localUser.Authenticate(StartGooglePlayGamesLoginCallBack);
        }
    }

    public void OnGooglePlayGamesLeaderBoardUI()
    {

        // The cast to PlayGamesPlatform is what lets this open one specific leaderboard by its ID.
        if (Social.localUser.authenticated)
        {
            _messageText.text = "로그아웃 안됨";

            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
        else
        {
            _messageText.text = "재로그인";
            Social.localUser.Authenticate(StartGooglePlayGamesLoginCallBack);
        }
    }

    public void OnGooglePlayGamesCityLeaderBoardUI()
    {
    }

    /// <summary>
    /// Re-authenticates without configuring or activating the platform again, so it depends on
    /// StartGooglePlayActivate having already run.
    /// </summary>
    public void GooglePlayReActive()
    {
        Social.localUser.Authenticate(StartGooglePlayGamesLoginCallBack);
    }

    public void OnGooglePlayLogoutButtonClick()
    {
        _messageText.text = string.Empty;
        GooglePlayDeActive();
    }

    /// <summary>
    /// Checks only that the cast of Social.Active gives a non-null PlayGamesPlatform, not whether a
    /// user is signed in. As a result, the sign-out message and the signed-out buttons appear
    /// whenever the platform is active.
    /// </summary>
    public void GooglePlayDeActive()
    {
        PlayGamesPlatform currentPlatform = ((PlayGamesPlatform)Social.Active);
        if (currentPlatform != null)
        {
            currentPlatform.SignOut();
            _messageText.text = "구글 플레이 로그아웃 성공함";
            GPGSLogInOutButton[0].SetActive(true);
            GPGSLogInOutButton[1].SetActive(false);
        }
        else
        {
            _messageText.text = "구글 플레이에 로그인 하지 않았음";
        }
    }
}
