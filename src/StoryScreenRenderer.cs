/*
 * Shows timed text screens with DOTween: a one-off introduction that fades a text and then an
 * image in and out, and per-level story text looked up by the current level's key and localized
 * through the language manager. Both coroutines build a sequence, play it and yield until it
 * completes, so a caller that yields on them resumes only after the last fade ends.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using SmartLocalization;
using UnityEngine.UI;

public class StoryScreenRenderer : MonoBehaviour  {

	public Text textRenderer;

    public LevelManager levelManager;

    public RectTransform firstIntroductionRoot;
    public Text firstIntroductionText;
    public CanvasGroup firstImageIntroductionImageCanvasGroup;

    /// <summary>
    /// Black with zero alpha; Start applies it so the story text begins invisible, and ShowAndWait
    /// fades back to it.
    /// </summary>
    private Color transparentColor = new Color(0, 0, 0, 0);

    void Start() {
		textRenderer.color = transparentColor;
    }

    public IEnumerator ShowIntroduction() {
        firstIntroductionRoot.gameObject.SetActive(true);
        firstIntroductionText.gameObject.SetActive(true);
        firstImageIntroductionImageCanvasGroup.gameObject.SetActive(true);

        var textInitialColor = firstIntroductionText.color;
        // Keeps the text's own RGB and zeroes only alpha, so the fade back to textInitialColor
        // changes opacity alone; this local hides the black field of the same name.
        var transparentColor = new Color(textInitialColor.r, textInitialColor.g, textInitialColor.b, 0);
        firstIntroductionText.color = transparentColor;
        firstImageIntroductionImageCanvasGroup.alpha = 0;
        
        Sequence mySequence = DOTween.Sequence();
        // Timeline: 1.0 s wait, 0.5 s text fade-in, 0.5 s wait, 0.5 s image fade-in, 1.5 s hold,
        // 0.5 s joint fade-out of both, 0.5 s wait, 5.0 s in all.
        mySequence
            .AppendInterval( 1.0f )
            .Append( firstIntroductionText.DOColor( textInitialColor, 0.5f ))
            .AppendInterval( 0.5f )
            .Append( firstImageIntroductionImageCanvasGroup.DOFade( 1, 0.5f ) )
            .AppendInterval( 1.5f )
            .Append(firstIntroductionText.DOColor(transparentColor, 0.5f))
            .Join(firstImageIntroductionImageCanvasGroup.DOFade(0, 0.5f))
            .AppendInterval(0.5f);
        mySequence.Play();
        
        yield return mySequence.WaitForCompletion();

    }

    public bool HasAnyTextToShow() {
        return !string.IsNullOrEmpty(levelManager.CurrentLevelMetadata.StoryTextKey);
    }

    public IEnumerator ShowAndWait() {
		var textKey = levelManager.CurrentLevelMetadata.StoryTextKey;
        // With a null or empty key the coroutine ends at once and nothing is shown.
        if( !string.IsNullOrEmpty(textKey) ) 
        {
            var text = LanguageManager.Instance.GetTextValue(levelManager.CurrentLevelMetadata.StoryTextKey);
            textRenderer.text = text;
            Sequence mySequence = DOTween.Sequence();
            // Fades to opaque black whatever color the text had, then holds for 0.06 s per
            // character; e.g. 50 characters hold 3.0 s, 4.0 s with both fades.
            mySequence
                .Append( textRenderer.DOColor( Color.black, 0.5f ) )
                .AppendInterval( stringEstimatedReadingTimeInSeconds(text) )
                .Append( textRenderer.DOColor( transparentColor, 0.5f ) );
            mySequence.Play();
           
            yield return mySequence.WaitForCompletion();
        }
    }

    private float stringEstimatedReadingTimeInSeconds( string str ) {
        var characters = str.Length;
        return characters * 0.06f;
    }
}
