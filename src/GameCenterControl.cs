/*
 * Wraps Unity's Social API for sign-in, the leaderboard and achievement screens, score posting and
 * achievement unlocks. The two screen openers call LogIn and then check the signed-in flag.
 * Endless scores map onto achievement indices 1 to 5, and AchievementCheck turns an index from 0
 * to 13 into a fixed id reported at full progress.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

public class GameCenterControl : MonoBehaviour
{
    private int highScore;
    private static Action<bool> authenticateCallback;
    private static Action<bool> reportScoreCallback;
    string leader_board_id = "CgkIhZCl-50eEAIQDw";


    /// <summary>
    /// Authenticate runs asynchronously; its callback only logs whether sign-in succeeded. Nothing
    /// is started if the user is already signed in.
    /// </summary>
    public void LogIn()
    {
        if (!Social.localUser.authenticated)
            Social.localUser.Authenticate((bool success) =>
            {
                Debug.Log(" - Social:SingIn= " + success);

                return;
            });
    }
    //leadervoard open
    public void LeaderBoardOpen()
    {
        LogIn();
        // The screen opens only if the signed-in flag is set at this check; otherwise the call
        // does nothing.
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }

    //high score
    public void HighScoreReport(int score)
    {
        // Posts the score to the single leaderboard id; the completion callback discards the
        // success flag.
        Social.ReportScore(score, leader_board_id, (bool success) =>
        {
            return;
        });
    }

    //achievement card
    public void ShowAchievement()
    {
        LogIn();
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }


    public void EndelssAchievementSet(int score)
    {
        // Only the highest threshold reached is reported. For example, 650 reports index 4 alone,
        // and scores under 50 report nothing.
        if(score >= 1000)
        {
            AchievementCheck(5);
        }
        else if(score >= 500)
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

    public void ChallengeAchievementSet(int num)
    {
        // Passes the index straight through, so challenge achievements share the 0 to 13 table
        // with the endless ones.
        AchievementCheck(num);
    }

    public void AchievementCheck(int num)
    {
         // Each index maps to one achievement id sent at 100 percent, which unlocks it outright;
         // indices outside 0 to 13 are ignored.
         if (num == 0)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQAQ", 100f, AchievementSetCallback);
        }
        else if (num == 1)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQAg", 100f, AchievementSetCallback);
        }
        else if (num == 2)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQAw", 100f, AchievementSetCallback);
        }
        else if (num == 3)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQBA", 100f, AchievementSetCallback);
        }
        else if (num == 4)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQBQ", 100f, AchievementSetCallback);
        }
        else if (num == 5)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQBg", 100f, AchievementSetCallback);
        }
        else if (num == 6)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQBw", 100f, AchievementSetCallback);
        }
        else if (num == 7)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQCA", 100f, AchievementSetCallback);
        }
        else if (num == 8)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQCQ", 100f, AchievementSetCallback);
        }
        else if (num == 9)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQCg", 100f, AchievementSetCallback);
        }
        else if (num == 10)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQCw", 100f, AchievementSetCallback);
        }
        else if (num == 11)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQDA", 100f, AchievementSetCallback);
        }
        else if (num == 12)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQDQ", 100f, AchievementSetCallback);
        }
        else if (num == 13)
        {
            Social.ReportProgress("CgkIhZCl50eEAIQDg", 100f, AchievementSetCallback);
        }
    }
    /// <summary>
    /// Receives every report result from AchievementCheck and does nothing with it.
    /// </summary>
    void AchievementSetCallback(bool result)
    {

    }
}
