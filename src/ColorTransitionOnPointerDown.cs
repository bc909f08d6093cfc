/*
 * On pointer down, calls Perform on each configured colour transition in array order; on pointer
 * up, calls Redo on each one in the same order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ColorTransitionOnPointerDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
  public GraphicColorTransition[] transitions;

  public void OnPointerDown(PointerEventData data)
  {
    for (int i = 0; i < transitions.Length; i++) {
      transitions[i].Perform();
    }
  }

  public void OnPointerUp(PointerEventData data)
  {
    for (int i = 0; i < transitions.Length; i++) {
      transitions[i].Redo();
    }
  }
}
