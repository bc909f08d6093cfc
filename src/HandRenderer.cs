/*
 * Plays tutorial hand animations that repeat until the player performs the matching gesture. Each
 * swipe coroutine places handRoot at a start point, gets an endlessly looping press-move-release
 * sequence from MoveHandSequence, subscribes a flag-setting handler to the matching
 * PlayLoopController event, and checks the flag each frame. ShowTap instead toggles the animator's
 * TouchDown flag on a one-second cycle until split mode is toggled.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class HandRenderer : MonoBehaviour
{
    public RectTransform handRoot;
    public Animator handAnimator;
    public PlayLoopController playLoopController;

    public IEnumerator ShowSwipeRight()
    {
        // The hand then travels 400 units right, from (-200, 300) to (200, 300).
        handRoot.anchoredPosition = new Vector2(-200, 300);
        bool swipedRight = false;
        Sequence sequence = MoveHandSequence(new Vector2(200, 300));
        // The handler is removed once the swipe is seen.
        UnityAction onSwipeRight = () => swipedRight = true;
        playLoopController.OnSwipeRightPerformed += onSwipeRight;
        sequence.Play();
        // Yields once per frame; the handler only sets the flag, so this loop is what ends the
        // wait.
        while (!swipedRight)
        {
            yield return null;
        }
        playLoopController.OnSwipeRightPerformed -= onSwipeRight;

        // Lets the animation run 0.3 s past the swipe before it is stopped.
        yield return new WaitForSeconds(0.3f);
        // Kill(false) stops the sequence without jumping to its end, so the hand stays where it is
        // and TouchDown keeps its last value.
        sequence.Kill(false);
    }

    public IEnumerator ShowSwipeLeft()
    {
        handRoot.anchoredPosition = new Vector2(200, 300);
        bool swipedLeft = false;
        Sequence sequence = MoveHandSequence(new Vector2(-200, 300));
        UnityAction onSwipeLeft = () => swipedLeft = true;
        playLoopController.OnSwipeLeftPerformed += onSwipeLeft;
        sequence.Play();
        while (!swipedLeft)
        {
            yield return null;
        }
        playLoopController.OnSwipeLeftPerformed -= onSwipeLeft;

        yield return new WaitForSeconds(0.3f);
        sequence.Kill(false);
    }

    public IEnumerator ShowTap()
    {
        bool toggledSplitMode = false;
        handRoot.anchoredPosition = new Vector2(-200, 300);
        UnityAction onToggleSplitMode = () => toggledSplitMode = true;
        playLoopController.OnToggleSplitModePerformed += onToggleSplitMode;
        // The flag is checked only after each full 1 s press-and-release, so the loop always exits
        // with TouchDown false.
        while (!toggledSplitMode)
        {
            handAnimator.SetBool("TouchDown", true);
            yield return new WaitForSeconds(0.5f);
            handAnimator.SetBool("TouchDown", false);
            yield return new WaitForSeconds(0.5f);
        }
        playLoopController.OnToggleSplitModePerformed -= onToggleSplitMode;
    }

    public IEnumerator ShowSwipeUp()
    {
        handRoot.anchoredPosition = new Vector2(200, 300);
        bool swipedUp = false;
        Sequence sequence = MoveHandSequence(new Vector2(200, 600));
        UnityAction onSwipeUp = () => swipedUp = true;
        playLoopController.OnSwipeUpPerformed += onSwipeUp;
        sequence.Play();
        while (!swipedUp)
        {
            yield return null;
        }
        playLoopController.OnSwipeUpPerformed -= onSwipeUp;

        yield return new WaitForSeconds(0.3f);
        sequence.Kill(false);
    }

    public IEnumerator ShowSwipeDown()
    {
        handRoot.anchoredPosition = new Vector2(200, 600);
        bool swipedDown = false;
        Sequence sequence = MoveHandSequence(new Vector2(200, 300));
        UnityAction onSwipeDown = () => swipedDown = true;
        playLoopController.OnSwipeDownPerformed += onSwipeDown;
        sequence.Play();
        while (!swipedDown)
        {
            yield return null;
        }
        playLoopController.OnSwipeDownPerformed -= onSwipeDown;

        yield return new WaitForSeconds(0.3f);
        sequence.Kill(false);
    }

    /// <summary>
    /// Builds one 3.5 s cycle: wait 0.5, press, wait 0.5, move 1.5, wait 0.5, release, wait 0.5.
    /// SetLoops(-1) repeats the cycle until the caller kills the sequence.
    /// </summary>
    private Sequence MoveHandSequence(Vector2 toPosition)
    {
        Tween moveHand = handRoot.DOAnchorPos(toPosition, 1.5f);
        Sequence touchAndMoveSequence = DOTween.Sequence();
        touchAndMoveSequence.SetLoops(-1);
        touchAndMoveSequence.AppendInterval(0.5f);
        touchAndMoveSequence.AppendCallback(() =>
        {
            handAnimator.SetBool("TouchDown", true);
        });
        touchAndMoveSequence.AppendInterval(0.5f);
        // Appending the move tween puts its timing under the sequence's control.
        touchAndMoveSequence.Append(moveHand);
        touchAndMoveSequence.AppendInterval(0.5f);
        touchAndMoveSequence.AppendCallback(() =>
        {
            handAnimator.SetBool("TouchDown", false);
        });
        touchAndMoveSequence.AppendInterval(0.5f);
        return touchAndMoveSequence;
    }
}
