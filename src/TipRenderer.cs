/*
 * Shows a localized tip for the current level, or a generic message, in one text element, fading
 * it with DOTween sequences. ShowTipForCurrentLevel fades the tip in and, unless the level keeps
 * hints forever, out again after a time scaled by its length. Hide returns its fade so a caller
 * can place it in a larger timeline.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class TipRenderer : MonoBehaviour  {

    public Text tipText;
    public LevelManager levelManager;

    public bool HasAnyTipToShow() {
        var textKey = levelManager.CurrentLevelMetadata.TipTextKey;
        if (string.IsNullOrEmpty(textKey))
            return false;
        return true;
    }

    public void ShowTipForCurrentLevel() {
        // A null or empty key means this level has no tip, so the element is left untouched.
        if (!HasAnyTipToShow())
            return;
        tipText.gameObject.SetActive(true);
        var textKey = levelManager.CurrentLevelMetadata.TipTextKey;
        var text = LanguageManager.Instance.GetTextValue(textKey);
        tipText.text = text;
        var textColor = tipText.color;
        // An earlier fade may have left the text transparent; the tip always fades in to opaque.
        textColor.a = 1;
        var transparentColor = new Color(textColor.r, textColor.g, textColor.b, 0);
        tipText.color = transparentColor;
        Sequence mySequence = DOTween.Sequence();
        mySequence
            .Append(tipText.DOColor(textColor, 0.5f));
        // Without this tail the tip stays visible until Hide or another fade; at 0.2 s per
        // character a 40-character tip holds 8 s before its 0.5 s fade-out.
        if (!levelManager.CurrentLevelMetadata.keepHintForever) {
            mySequence
                .AppendInterval(stringEstimatedReadingTimeInSeconds(text))
                .Append(tipText.DOColor(transparentColor, 0.5f)); 
        }
        mySequence.Play();
    }

    public Tween Hide() {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(tipText.DOFade(0, 0.3f));
        return mySequence;
    }

    private float stringEstimatedReadingTimeInSeconds( string str ) {
        var characters = str.Length;
        return characters * 0.2f;
    }

    public void ShowGenericMessage( string str ) {
        tipText.gameObject.SetActive(true);
        Sequence mySequence = DOTween.Sequence();
        // The text is swapped only after the 0.3 s fade-out below, so the old text is already
        // invisible; the fade-in runs as its own tween, outside the sequence timing.
        Action showText = () => {
            tipText.text = str;
            tipText.DOFade(1, 0.3f);
        };
        Action hideText = () => {
            tipText.DOFade(0, 0.3f);
        };
        Action disableText = () => {
            tipText.gameObject.SetActive(false);
        };
            
        mySequence.Append(tipText.DOFade(0, 0.3f));
        mySequence.AppendCallback(() => showText());
        mySequence.AppendInterval(4.5f);
        mySequence.AppendCallback(() => hideText());
        // 0.4 s outlasts the 0.3 s fade-out, so the element is deactivated only once invisible,
        // about 5.2 s after the sequence starts.
        mySequence.AppendInterval(0.4f);
        mySequence.AppendCallback(() => disableText());
    }
}
