/*
 * Plays the end-of-game screen as one DOTween timeline and then returns home through uiRenderer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EndGameRenderer : MonoBehaviour {

	public CanvasGroup canvasGroup;
	public Text textFirsParagraph;
	public Text textSecondParagraph;
	public Text thankYouForPlayingText;
	public RectTransform root;

	public UIRenderer uiRenderer;

	public void Show() {
		root.anchoredPosition = Vector2.zero;
		canvasGroup.alpha = 0f;
		// Timeline: hide the second paragraph and the thank-you text in 0.1 s, then fade the group
		// in over 0.5 s. The paragraph appears at 2.1 s and the thank-you at 3.4 s. The group
		// fades out at 7.2 s, and GoHome runs at 7.5 s, once that 0.3 s fade is done.
		Sequence sequence = DOTween.Sequence();
		sequence.Append(textSecondParagraph.DOFade(0, 0.1f));
		sequence.Join(thankYouForPlayingText.DOFade(0, 0.1f));
		sequence.Append(canvasGroup.DOFade(1, 0.5f));
		sequence.AppendInterval(1.5f);
		sequence.Append(textSecondParagraph.DOFade(1, 0.3f));
		sequence.AppendInterval(1f);
		sequence.Append(thankYouForPlayingText.DOFade(1, 0.3f));
		sequence.AppendInterval(3.5f);
		sequence.AppendCallback(delegate {
			canvasGroup.DOFade(0, 0.3f);
		});
		sequence.AppendInterval(0.3f);
		sequence.AppendCallback(delegate {
			uiRenderer.GoHome();
		});
	}
}
