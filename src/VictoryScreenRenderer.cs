/*
 * Resets the victory screen to its anchor position and hides it at Start; Show only reactivates
 * it.
 */
using UnityEngine;

public class VictoryScreenRenderer : MonoBehaviour {

    public RectTransform victoryScreenTransform;

    void Start() {
        victoryScreenTransform.anchoredPosition = Vector2.zero;
        victoryScreenTransform.gameObject.SetActive( false );
    }

    public void Show() {
        victoryScreenTransform.gameObject.SetActive( true );
    }
}
