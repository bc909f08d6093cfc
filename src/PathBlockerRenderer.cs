/*
 * Lays out a wall from a PathBlocker's direction, size and open state, and can animate a closed
 * wall growing into place.
 */
using UnityEngine;
using AdvancedInspector;
using DG.Tweening;
using DG.Tweening.Core;

public class PathBlockerRenderer : MonoBehaviour {

	public Transform wall;
	public Transform wallSensor;

	public Transform topLeftHandle;
	public Transform topRightHandle;

	public void RenderPathBlocker(PathBlocker blocker)
	{
		float rotation = 0;
		float scaleY = 0;
		// The right handle moves 2 units per extra cell, so size 3 puts it at x = 1 + 2*2 = 5. The
		// wall and sensor are stretched to an X scale of 3.
		topRightHandle.localPosition = new Vector3(1+(blocker.size-1)*2, topRightHandle.localPosition.y, 0);
		Vector3 tempScale = wallSensor.localScale;
		tempScale.x = blocker.size;
		wallSensor.localScale = tempScale;
		
		tempScale = wall.localScale;
		tempScale.x = blocker.size;
		wall.localScale = tempScale;

		// Up and Down stay unrotated, while Left and Right turn -90 degrees. A Y scale of -1
		// mirrors Down against Up and Left against Right.
		switch (blocker.Direction) {
		case PathBlocker.DirectionType.Up: rotation = 0f; scaleY = 1;break;
		case PathBlocker.DirectionType.Left: rotation = -90f; scaleY = -1f;break;
		case PathBlocker.DirectionType.Right: rotation = -90f; scaleY = 1f;break;
		case PathBlocker.DirectionType.Down: rotation = 0f; scaleY = -1f;break;
		}
		transform.localRotation = Quaternion.Euler(new Vector3(0,0,rotation));
		transform.localScale = new Vector3(1, scaleY, 1);

		// The wall is visible only when the blocker is closed.
		wall.gameObject.SetActive (!blocker.Open);
	}

	[Inspect]
	public void Close(){
		// The target width is whatever X scale the wall already has, as set by RenderPathBlocker.
		// The wall is made active, snapped to width 0, then bounced back to that width over 0.8
		// seconds.
		wall.gameObject.SetActive (true);
		Vector3 size = wall.localScale;
		float targetScale = size.x;
		size.x = 0;
		wall.localScale = size;
        wall.DOScaleX(targetScale, 0.8f).SetEase(Ease.OutBounce);
	}
}
