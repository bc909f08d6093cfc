/*
 * Draws a condition lock as a text label over a background sprite and drives its DOTween
 * animations. RenderLock sets the label. Appear and Unlock return tweens the caller can sequence.
 * The split indicator is a looping wobble held in one field and stopped by HideSplitIndicator.
 */
using UnityEngine;
using System;
using DG.Tweening;
using AdvancedInspector;

public class ConditionLockRenderer : MonoBehaviour {
	
	public TextMesh conditionText;
	public SpriteRenderer backgroundSprite;
	public Color normalColor;
	public Color splitIndicatorColor;

	/// <summary>
	/// The running wobble loop, or null when no split indicator is shown.
	/// </summary>
	private Tween currentSplitIndicatorTween;
	
	public void RenderLock(ConditionLock conditionLock) {
		UpdateTextMesh(conditionText, conditionLock.condition);
	}

	private void UpdateTextMesh(TextMesh textMesh, Condition condition) {
		// Any type other than these three leaves the text as it was; an Equals condition with
		// value 3 shows "=3".
		switch(condition.type) {
			case Condition.Type.Equals:
			textMesh.text = "=" + condition.value;
			break;
			case Condition.Type.GreaterThan:
			textMesh.text = ">" + condition.value;
			break;
			case Condition.Type.LessThan:
			textMesh.text = "<" + condition.value;
			break;
		}
	}

	[Inspect]
	public Tween Unlock() {
		Sequence sequence = DOTween.Sequence();
		// Scale grows to 1.5 while both parts fade to zero over the same 0.3 seconds.
		sequence.Append(transform.DOScale(1.5f, 0.3f).SetEase(Ease.OutQuad));
		sequence.Join(backgroundSprite.DOFade(0f, 0.3f));
		sequence.Join(conditionText.DOFade(0f, 0.3f));
		return sequence;
	}

	/// <summary>
	/// Loops a wobble of plus and minus strength degrees forever until HideSplitIndicator kills it.
	/// Calling it twice kills the older loop.
	/// </summary>
	public void ShowSplitIndicator(float strength = 6) {
		if(currentSplitIndicatorTween != null) {
			currentSplitIndicatorTween.Kill();
		}
		Sequence sequence = DOTween.Sequence();
		sequence.Append(transform.DOLocalRotate(new Vector3(0, 0, strength), 0.1f));
		sequence.Append(transform.DOLocalRotate(new Vector3(0, 0, -strength), 0.1f));

		sequence.SetLoops(-1);
		currentSplitIndicatorTween = sequence;

		// This color tween is not stored, so HideSplitIndicator just starts a new one toward
		// normalColor.
		backgroundSprite.DOColor(splitIndicatorColor, 0.3f);
	}

	public void HideSplitIndicator() {
		if(currentSplitIndicatorTween != null) {
			currentSplitIndicatorTween.Kill();
			transform.DORotate(Vector3.zero, 0.2f);
			currentSplitIndicatorTween = null;
		}
			
		// Runs even when no loop was active, so the background always heads back to normalColor.
		backgroundSprite.DOColor(normalColor, 0.3f);

	}

	public Tween Appear() {
		Color originalBGColor = backgroundSprite.color;
		originalBGColor.a = 0;
		backgroundSprite.color = originalBGColor;

		Color originalTextColor = conditionText.color;
		originalTextColor.a = 0;
		conditionText.color = originalTextColor;

		// Alpha and scale are zeroed before the tweens are built, because the TextMesh fade
		// captures its start color when it is created.
		transform.localScale = new Vector3(0f, 0f, 0f);

		Sequence sequence = DOTween.Sequence();
		sequence.Append(transform.DOScale(1f, 0.3f).SetEase(Ease.OutQuad));
		sequence.Join(backgroundSprite.DOFade(1f, 0.3f));
		sequence.Join(conditionText.DOFade(1f, 0.3f));
		return sequence;
	}
}
