/*
 * Shows the localized episode label for a level by fading it in from transparent, and also offers
 * a fade-out tween.
 */
using System;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class LevelIndexRenderer : MonoBehaviour
{
    [NotNull]
    public Text currentEpisodeText;

    public void SetCurrentLevelIndex(int levelIndex)
    {
        currentEpisodeText.gameObject.SetActive(true);
        var color = currentEpisodeText.color;
        color.a = 0;
        currentEpisodeText.color = color;
        currentEpisodeText.DOFade(1, 0.5f);
        // Adds 1, so index 0 displays as episode 1.
        currentEpisodeText.text = String.Format(LanguageManager.Instance.GetTextValue("episode"), levelIndex + 1);
    }


    public Tween Hide()
    {
        // Only fades alpha to 0 over 0.5 s; the object stays active.
        return currentEpisodeText.DOFade(0, 0.5f);
    }
}
