/*
 * Counts app launches in ObscuredPrefs and, during the first five, sets up the notification
 * manager and schedules two local reminders with texts chosen by device language. The count is
 * read, incremented and saved on every Start, so the first launch stores 1.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using UTNotifications;

public class PushManager : MonoBehaviour
{
    int visitTime;
    void Start()
    {
        visitTime = ObscuredPrefs.GetInt("VISIT_TIME", 0);
        visitTime++;
        ObscuredPrefs.SetInt("VISIT_TIME", visitTime);

        // Launch 6 and later skip scheduling. The ids 1 and 2 are fixed, and the second delay is
        // three times the first.
        if (visitTime < 6)
        {
            Manager.Instance.Initialize(true, 0, false);
            if (Application.systemLanguage.ToString() == "ChineseSimplified")
            {
                Manager.Instance.ScheduleNotification(86400, "环游世界", "打开游戏领取今天的奖励吧！", 1);
                Manager.Instance.ScheduleNotification(259200, "环游世界", "环游世界!", 2);
            }
            else if (Application.systemLanguage.ToString() == "ChineseTraditional")
            {
                Manager.Instance.ScheduleNotification(86400, "環遊世界", "打開遊戲領取今天的獎勵吧！", 1);
                Manager.Instance.ScheduleNotification(259200, "環遊世界", "環遊世界!", 2);
            }
            else if (Application.systemLanguage.ToString() == "Korean")
            {
                Manager.Instance.ScheduleNotification(86400, "SKATER", "접속하여 오늘의 보상을 받으세요！", 1);
                Manager.Instance.ScheduleNotification(259200, "SKATER", "스케이트 타러가요!", 2);
            }
            else
            {
                Manager.Instance.ScheduleNotification(86400, "SKATER", "Get today's reward!!", 1);
                Manager.Instance.ScheduleNotification(259200, "SKATER", "Let's skate!!", 2);
            }
        }
    }
}
