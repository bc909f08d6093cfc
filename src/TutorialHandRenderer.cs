/*
 * Plays scripted hand gestures that show the player how to swipe and tap. Each public start method
 * launches a coroutine that waits 0.5 s, activates the hand, runs the HandRenderer's gesture
 * coroutines one after another, then deactivates it.
 */
using System.Collections;
using UnityEngine;

public class TutorialHandRenderer : MonoBehaviour {

    public HandRenderer handRenderer;

    public void StartBasicMovementTutorial() {
        StartCoroutine(StartFirstLevelTutorialRoutine());
    }

    public void StartBasicMergeTutorial() {
        // Plays the same swipe-right then swipe-up routine as the movement tutorial.
        StartCoroutine(StartFirstLevelTutorialRoutine());
    }

    public void StartBasicDivisionTutorial() {
        StartCoroutine(StartThirdLevelTutorialRoutine());
    }

    private IEnumerator StartFirstLevelTutorialRoutine() {
        yield return new WaitForSeconds(0.5f);

        handRenderer.gameObject.SetActive(true);
        var swipeRight = StartCoroutine(handRenderer.ShowSwipeRight());
        // Yielding the started Coroutine waits until that gesture finishes, so gestures play in
        // sequence rather than together.
        yield return swipeRight;
        var swipeUp = StartCoroutine(handRenderer.ShowSwipeUp());
        yield return swipeUp;
        handRenderer.gameObject.SetActive(false);
    }

    private IEnumerator StartSecondLevelTutorialRoutine() {
        yield return new WaitForSeconds(0.5f);

        handRenderer.gameObject.SetActive(true);
        var swipeRight = StartCoroutine(handRenderer.ShowSwipeRight());
        yield return swipeRight;
        handRenderer.gameObject.SetActive(false);
    }
    
    private IEnumerator StartThirdLevelTutorialRoutine() {
        yield return new WaitForSeconds(0.5f);

        handRenderer.gameObject.SetActive(true);
        // The division tutorial shows a tap before the swipe right.
        var tap = StartCoroutine(handRenderer.ShowTap());
        yield return tap;
        var swipeRight = StartCoroutine(handRenderer.ShowSwipeRight());
        yield return swipeRight;
        handRenderer.gameObject.SetActive(false);
    }

    public void Hide() {
        // Called from UIRenderer's level-selection timeline to remove the hand.
        handRenderer.gameObject.SetActive(false);
    }
}
