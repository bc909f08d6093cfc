/*
 * Sends level and purchase events to Google Analytics and keeps a running play time for each level
 * in PlayerPrefs. Start loads the stored time. A negative value marks a finished level, and in
 * that case Start skips the start event and the finish, paywall and purchase subscriptions. Update
 * adds the frame time, the finish handler stores -1, and OnDestroy saves the running total unless
 * a negative value is already stored.
 */
using UnityEngine;
using UnityEngine.Events;

public class GoogleAnalyticsManager : MonoBehaviour
{
  public GoogleAnalyticsV3 googleAnalytics;
  public LevelManager levelManager;
  public LevelSolutionTracker solutionTracker;
  public SolutionButton solutionButton;
  public Purchaser purchaser;
  public ProgressPaywallBlocker paywallBlocker;

  private float playTime;

  void Start ()
  {
    // This listener is added even for finished levels, and OnDestroy removes it.
    solutionButton.button.onClick.AddListener (HandleOnSolutionButtonClicked);
    // Keys use the zero-based index, so the first level is PlayTime_0, while event labels are
    // one-based ("1").
    playTime = PlayerPrefs.GetFloat("PlayTime_" + levelManager.CurrentLevelIndex, 0);
    if (playTime < 0) {
      return;
    }

    googleAnalytics.LogEvent("Campaign", "Started Level", (levelManager.CurrentLevelIndex + 1).ToString(), 1);
    solutionTracker.OnLevelSolutionTracked += HandleOnLevelSolutionTracked;
    if (purchaser != null) {
      purchaser.OnProductPurchaseCompleted += OnInAppPurchased;
    }

    if (paywallBlocker != null) {
      paywallBlocker.OnPaywallShown += HandleOnPaywallShown;
    }
  }

  void HandleOnSolutionButtonClicked ()
  {
    googleAnalytics.LogEvent("Campaign", "Used Hint", (levelManager.CurrentLevelIndex + 1).ToString(), 1);
  }

  void HandleOnLevelSolutionTracked (LevelSolution solution)
  {
    // The event value is whole seconds truncated by the cast: 12.9 s logs as 12.
    googleAnalytics.LogEvent("Campaign", "Finished Level", (levelManager.CurrentLevelIndex + 1).ToString(), (long)playTime);
    PlayerPrefs.SetFloat("PlayTime_" + levelManager.CurrentLevelIndex, -1);
    PlayerPrefs.Save ();
  }

  void HandleOnPaywallShown ()
  {
    googleAnalytics.LogEvent("Campaign", "Paywall shown", (levelManager.CurrentLevelIndex + 1).ToString(), 1);
  }

  public void OnInAppPurchased(string productId, double price, string currencyCode) {
    googleAnalytics.LogTransaction(new TransactionHitBuilder()
      .SetTransactionID(productId)
      .SetAffiliation("Real Store")
      .SetRevenue(price)
      .SetTax(0)
      .SetShipping(0)
      .SetCurrencyCode(currencyCode));
  }

  void Update ()
  {
    this.playTime += Time.deltaTime;
  }

  void OnDestroy ()
  {
    if (this.solutionButton != null) {
      solutionButton.button.onClick.RemoveListener (HandleOnSolutionButtonClicked);
    }
    // A stored negative value marks the level finished, and stays.
    if (this.levelManager != null && PlayerPrefs.GetFloat("PlayTime_" + levelManager.CurrentLevelIndex, 0) >= 0) {
    	PlayerPrefs.SetFloat("PlayTime_" + levelManager.CurrentLevelIndex, this.playTime);
      PlayerPrefs.Save ();
    }
  }

  public void OnButtonClicked(string label) {
    googleAnalytics.LogEvent(new EventHitBuilder()
      .SetEventCategory("UI")
      .SetEventAction("Button Clicked")
      .SetEventLabel(label));
  }
}
