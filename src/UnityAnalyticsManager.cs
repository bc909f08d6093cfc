/*
 * Sends levelStarted and levelFinished custom events to Unity Analytics with one-based level
 * numbers, timing the level from a PlayerPrefs value read with a key built from the level index. A
 * negative stored value skips both the start event and the finish subscription. The finish event
 * reports how many inputs the solution has and the seconds counted since Start.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class UnityAnalyticsManager : MonoBehaviour
{
  [NotNull] public LevelManager levelManager;
  [NotNull] public LevelSolutionTracker solutionTracker;

  private float playTime;

  void Start ()
  {
    playTime = PlayerPrefs.GetFloat("UAPlayTime_" + levelManager.CurrentLevelIndex, 0);
    if (playTime < 0) {
      return;
    }

    Analytics.CustomEvent("levelStarted", new Dictionary<string, object>
      {
        { "number", levelManager.CurrentLevelIndex + 1 },
      });
    solutionTracker.OnLevelSolutionTracked += HandleOnLevelSolutionTracked;
  }

  void HandleOnLevelSolutionTracked (LevelSolution solution)
  {
    Analytics.CustomEvent("levelFinished", new Dictionary<string, object>
      {
        { "number", levelManager.CurrentLevelIndex + 1 },
        { "actions", solution.inputs.Length },
        { "time", playTime }
      });
  }

  void Update ()
  {
    this.playTime += Time.deltaTime;
  }
}
