/*
 * Makes the object hop in place forever: one jump 50 units high every 2 seconds, landing where it
 * started.
 */
using DG.Tweening;
using UnityEngine;

public class NumberJumpAnimation : MonoBehaviour
{
	void Start()
	{
		transform.DOLocalJump(transform.localPosition, 50, 1, 2).SetLoops(-1);
	}
}
