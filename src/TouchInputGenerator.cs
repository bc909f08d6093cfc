/*
 * Turns a pointer release on this object into a game input: short drags become a tap, longer ones
 * a swipe in their dominant direction. WaitForInput polls each frame until a release has recorded
 * an input, hands it to the caller, then clears it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchInputGenerator : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IGameInputGenerator {

    private const float minimumDistanceForSwipe = 20f;
    private GameInput action = null;
    private bool waitingForInput = false;
    
    public void OnPointerDown(PointerEventData data) {}

    public void OnPointerUp(PointerEventData eventData) {
        if(!enabled || !waitingForInput)
            return;

        var startPos = eventData.pressPosition;
        var endPos = eventData.position;

        var distanceBetweenStartAndEndPos = (endPos - startPos).magnitude;

        // Under 20 units counts as a tap: a release 9.4 units from the press gives ToggleSplit,
        // while (100,100) to (130,110) is 31.6 units with |dx| 30 over |dy| 10, so SwipeRight.
        // Equal |dx| and |dy| fall to the vertical branch.
        if(distanceBetweenStartAndEndPos < minimumDistanceForSwipe) {
            action = GameInput.ToggleSplit;
        } else {

            var deltaX = endPos.x - startPos.x;
            var deltaY = endPos.y - startPos.y;

            var movingMoreHorizontallyThanVertically = Mathf.Abs(deltaX) > Mathf.Abs(deltaY);

            if(movingMoreHorizontallyThanVertically) {
                if(deltaX > 0) {
                    action = GameInput.SwipeRight;
                } else {
                    action = GameInput.SwipeLeft;
                }
            } else {
                if(deltaY > 0) {
                    action = GameInput.SwipeUp;
                } else {
                    action = GameInput.SwipeDown;
                }
            }
        }
    }

    public IEnumerator WaitForInput() {
        waitingForInput = true;
        while(action == null)
            yield return null;
        // The input is yielded as the coroutine's current value for the caller to read; it is
        // cleared only when the caller advances once more.
        yield return action;
        action = null;
    }
}
