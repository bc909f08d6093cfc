/*
 * Lets an EnhancedScroller snap only after a drag ends. Start reads the scroller's snapping flag
 * and, if it is set, remembers that and turns snapping off. Drags then switch snapping off when
 * they begin and back on when they end. A scroller whose snapping starts off is never touched.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.EventSystems;

public class EnhancedScrollerAutoSnap: MonoBehaviour, IBeginDragHandler, IEndDragHandler {

	private EnhancedScroller scroller;

	private bool shouldAutoSnap;
	
	private void Start () {
		scroller = GetComponent<EnhancedScroller>();
		if(scroller.snapping) {
			shouldAutoSnap = true;
			scroller.snapping = false;
		}
	}

	public void OnBeginDrag(PointerEventData data) {
		if(shouldAutoSnap)
			scroller.snapping = false;
	}

	public void OnEndDrag(PointerEventData data) {
		if(shouldAutoSnap)
			scroller.snapping = true;
	}
}
