/*
 * At start, replaces the pending reminder notification with a fresh one. Both the cancel and the
 * send use notification id 1, so each launch cancels the earlier reminder before scheduling the
 * next, with its action and body text picked at random from localization keys.
 */
using SmartLocalization;
using UnityEngine;

public class LocalNotificationScheduler : MonoBehaviour
{
    private static string[] alertActions =
    {
        "local_notif_action_1", "local_notif_action_2",
    };

    private static string[] alertBodies =
    {
        "local_notif_1", "local_notif_2", "local_notif_3", "local_notif_4", 
    };

    // Use this for initialization
    void Start()
    {
        CancelAllNotifications();
        ScheduleNotificationForTomorrow();
    }

    private void CancelAllNotifications()
    {
        LocalNotification.CancelNotification(1);
    }

    private void ScheduleNotificationForTomorrow()
    {
        LocalNotification.SendNotification(
            1, 86400, 
            RandomAlertAction(), RandomAlertBody(), new Color32(0xf7,0xf7, 0xe8,255), true, true, true, string.Empty);
    }
    
    /// <summary>
    /// The integer form of Random.Range excludes its upper bound, so any index from 0 to Length - 1
    /// can be picked.
    /// </summary>
    private string RandomAlertAction()
    {
        return LanguageManager.Instance.GetTextValue(alertActions[Random.Range(0, alertActions.Length)]);
    }

    private string RandomAlertBody()
    {
        return LanguageManager.Instance.GetTextValue(alertBodies[Random.Range(0, alertBodies.Length)]);
    }
}
