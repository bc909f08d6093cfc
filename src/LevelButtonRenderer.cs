/*
 * Shows a level number as text and fades its canvas group from fully transparent to opaque over
 * 0.3 seconds.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LevelButtonRenderer : MonoBehaviour
{
    [NotNull]
    public Text levelIndexText;
    [NotNull]
    public CanvasGroup canvasGroup;

    public void RenderLevelWithIndex(int levelIndex)
    {
        levelIndexText.text = levelIndex.ToString();
    }

    public void FadeIn()
    {
        canvasGroup.alpha = 0;
        canvasGroup.DOFade(1, 0.3f);
    }
}
