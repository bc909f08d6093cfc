/*
 * Slides the in-level buttons on and off screen with DOTween. Start parks the restart and hint
 * buttons below their anchors and the home and sound buttons above, so ShowButtons can tween them
 * all back to an anchored y of 0 as one sequence, and HideButtons sends them back out. The hint
 * button can also be moved or switched off on its own, which the hint playback does while it runs.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class LevelMenusRenderer : MonoBehaviour
{
    [NotNull]
    public RectTransform restartLevelButtonTransform;
    [NotNull]
    public RectTransform hintButtonTransform;
    [NotNull]
    public RectTransform homeButtonTransform;
    [NotNull]
    public RectTransform toggleSoundButtonTransform;

    void Start()
    {
        HideTransformBelowScreen(restartLevelButtonTransform);
        // The hint button is parked lower (-300) than the restart button (-200), so its offset is
        // set inline instead of through HideTransformBelowScreen.
        hintButtonTransform.anchoredPosition = new Vector2(hintButtonTransform.anchoredPosition.x, -300);
        HideTransformAboveScreen(homeButtonTransform);
        HideTransformAboveScreen(toggleSoundButtonTransform);
    }

    private void HideTransformBelowScreen(RectTransform transform)
    {
        transform.anchoredPosition = new Vector2(transform.anchoredPosition.x, -200);
    }

    private void HideTransformAboveScreen(RectTransform transform)
    {
        transform.anchoredPosition = new Vector2(transform.anchoredPosition.x, 200);
    }

    /// <summary>
    /// Returns the sequence so callers can wait on it; t1 is appended and the other three are
    /// joined at its start, each with its own SetDelay.
    /// </summary>
    public Tween ShowButtons()
    {
        var t1 = restartLevelButtonTransform.DOAnchorPos(Vector2.zero, 0.3f);
        var t2 = hintButtonTransform.DOAnchorPos(Vector2.zero, 0.3f).SetDelay(0.1f);
        var t3 = homeButtonTransform.DOAnchorPos(Vector2.zero, 0.3f).SetDelay(0.2f);
        // The sound button tweens only its y, while the other three move on both axes to the
        // anchor.
        var t4 = toggleSoundButtonTransform.DOAnchorPosY(0f, 0.3f).SetDelay(0.22f);
        var sequence = DOTween.Sequence();
        sequence.Append(t1);
        sequence.Join(t2);
        sequence.Join(t3);
        sequence.Join(t4);
        sequence.Play();
        return sequence;
    }

    /// <summary>
    /// Sends each button back to the y offset Start gave it: -200 for restart, -300 for hint, 200
    /// for home and sound.
    /// </summary>
    public Tween HideButtons()
    {
        var t1 = restartLevelButtonTransform.DOAnchorPos(new Vector2(restartLevelButtonTransform.position.x, -200), 0.3f);
        var t2 = hintButtonTransform.DOAnchorPos(new Vector2(restartLevelButtonTransform.position.x, -300), 0.3f).SetDelay(0.1f);
        var t3 = homeButtonTransform.DOAnchorPos(new Vector2(homeButtonTransform.position.x, 200),0.3f).SetDelay(0.1f);
        var t4 = toggleSoundButtonTransform.DOAnchorPosY(200f, 0.3f).SetDelay(0.14f);
        var sequence = DOTween.Sequence();
        sequence.Append(t1);
        sequence.Join(t2);
        sequence.Join(t3);
        sequence.Join(t4);
        sequence.Play();
        return sequence;
    }

    /// <summary>
    /// Tweens only y to -300 and keeps x; ShowHintButton tweens the same button back to y 0.
    /// </summary>
    public void HideHintButton()
    {
        hintButtonTransform.DOAnchorPos(new Vector2(hintButtonTransform.anchoredPosition.x, -300), 0.3f);
    }

    public void ShowHintButton()
    {
        hintButtonTransform.DOAnchorPos(new Vector2(hintButtonTransform.anchoredPosition.x, 0), 0.3f);
    }

    /// <summary>
    /// Deactivating removes the button outright, unlike HideHintButton which only moves it;
    /// LevelSolutionPlayer does this for the length of a hint run.
    /// </summary>
    public void DeactivateHintButton()
    {
        hintButtonTransform.gameObject.SetActive(false);
    }
    
    public void ActivateHintButton()
    {
        hintButtonTransform.gameObject.SetActive(true);
    }
}
