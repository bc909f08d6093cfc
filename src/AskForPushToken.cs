/*
 * On Start, requests push permissions if the current level index is not negative and that level's
 * metadata asks for it.
 */
using UnityEngine;

public class AskForPushToken : MonoBehaviour
{
  public LevelManager levelManager;

  void Start ()
  {
    if (this.levelManager.CurrentLevelIndex >= 0 && this.levelManager.CurrentLevelMetadata.askForPushToken) {
      DeviceUtils.AskForPushPermissions();
    }
  }
}
