/*
 * Loops a slide with a squash: after a 1 s wait the object moves 60 units right over 0.5 s while
 * stretching wide and flat, returns to normal scale from 1.15 s, holds for 1 s, and then the whole
 * sequence plays back and forth forever.
 */
using DG.Tweening;
using UnityEngine;

public class MoveToAndFromAnimation : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        var s = DOTween.Sequence();

        s.AppendInterval(1);

        s.Append(gameObject.transform.DOLocalMoveX(transform.localPosition.x + 60, 0.5f, false));
        
        s.Join(gameObject.transform.DOScaleY(0.8f, 0.25f).SetEase(Ease.InOutBounce));
        s.Join(gameObject.transform.DOScaleX(1.2f, 0.25f).SetEase(Ease.InOutBounce));

        s.Insert(1.15f, gameObject.transform.DOScaleY(1f, 0.25f).SetEase(Ease.InOutBounce));
        s.Insert(1.15f, gameObject.transform.DOScaleX(1f, 0.25f).SetEase(Ease.InOutBounce));

        s.AppendInterval(1);

        s.SetLoops(-1, LoopType.Yoyo);
    }
}
