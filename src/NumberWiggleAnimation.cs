/*
 * Repeats a 10-degree rotation punch about z, lasting 2 s with 10 vibrations, forever; yoyo
 * looping plays every second pass backwards.
 */
using DG.Tweening;
using UnityEngine;

public class NumberWiggleAnimation : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        var sequence = DOTween.Sequence();
        sequence.Append(transform.DOPunchRotation(new Vector3(0,0,10), 2, 10));
        sequence.SetLoops(-1, LoopType.Yoyo);
    }
}
