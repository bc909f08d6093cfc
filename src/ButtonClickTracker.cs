/*
 * Forwards each click of this GameObject's Button to the analytics manager, labelled with
 * EventLabel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickTracker : MonoBehaviour
{
  public string EventLabel;
  [NotNull]public GoogleAnalyticsManager googleAnalytics;

  void Start ()
  {
    GetComponent<Button>().onClick.AddListener (HandleOnButtonClick);
  }

  void HandleOnButtonClick ()
  {
    googleAnalytics.OnButtonClicked(EventLabel);
  }
}
