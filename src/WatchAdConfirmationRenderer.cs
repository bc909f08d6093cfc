/*
 * Runs a slide-in popup that asks the player to confirm watching an ad for hints, animated with
 * DOTween sequences. ShowConfirmation first hides everything, then fades in the background, slides
 * the panel in, fades in the buttons and text, and starts an endless pulse on the buy-pack text.
 * Hide stops that pulse and plays the steps in reverse. The yes button records that the more-hints
 * wording should be used and raises OnYesButtonClicked, while the no button hides the popup and
 * raises OnNoButtonClicked. The info text and the buy-pack panel depend on how many pack hints the
 * player has left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SmartLocalization;
using DG.Tweening;
using AdvancedInspector;

public class WatchAdConfirmationRenderer : MonoBehaviour
{
	public Button noButton;
	public Button yesButton;
	public Text infoText;
	public TipRenderer tipRenderer;
	/// <summary>
	/// Empty default delegates let Invoke run with no null check when nothing is assigned.
	/// </summary>
	public UnityAction OnYesButtonClicked = () => { };
	public UnityAction OnNoButtonClicked = () => { };
	public UnityAction OnHintPackBought = () => { };
	[NotNull]
	public CanvasGroup popupBackground;
	[NotNull]
	public RectTransform popupRoot;
	[NotNull]
	public Canvas canvas;
	public RectTransform buyHintPackPanelRoot;
	public RectTransform waitPanel;
	public Text buyHintPackText;
	/// <summary>
	/// Set by the yes button and never cleared here, so later confirmations with no pack hints left
	/// use the more-hints wording.
	/// </summary>
	private bool showMoreHintsText;

	void Start()
	{
		// The localized title is a format string; the pack's hint count fills its first placeholder.
		buyHintPackText.text = string.Format(LanguageManager.Instance.GetTextValue("buy_pack_hints_title"), WatchAdRequirementInstaller.HintPackAmount);
		yesButton.onClick.AddListener(HandleOnYesButtonClicked);
		noButton.onClick.AddListener(HandleOnNoButtonClicked);
	}

	void HandleOnYesButtonClicked()
	{
		// Unlike the no button, this leaves the popup open.
		showMoreHintsText = true;
		OnYesButtonClicked.Invoke();
	}

	void HandleOnNoButtonClicked()
	{
		Hide();
		OnNoButtonClicked.Invoke();
	}

	[Inspect]
	public void ShowConfirmation()
	{
		tipRenderer.Hide();
		infoText.gameObject.SetActive(true);
		UpdateInfoText();
		noButton.gameObject.SetActive(false);
		yesButton.gameObject.SetActive(true);
		popupBackground.gameObject.SetActive(true);
		popupBackground.alpha = 0;
		popupRoot.gameObject.SetActive(true);
		// Places the panel one canvas width to the right, so the tween to x = 0 slides it in.
		popupRoot.anchoredPosition = new Vector2(canvas.GetComponent<RectTransform>().sizeDelta.x,0);
		buyHintPackPanelRoot.gameObject.SetActive(ShouldShowBuyHintPack());
		infoText.DOFade(0, 0);
		noButton.GetComponent<CanvasGroup>().alpha = 0;
		yesButton.GetComponent<CanvasGroup>().alpha = 0;

		Sequence s = DOTween.Sequence();
		s.Append(popupBackground.DOFade(1, 0.3f));
		s.Join (popupRoot.DOAnchorPosX(0, 0.3f).SetDelay(0.2f));
		// The callback runs only after the background and slide tweens end; the Joins that follow
		// start at that point with staggered delays.
		s.AppendCallback(() => {
			noButton.gameObject.SetActive(true);
		});
		s.Join(yesButton.GetComponent<CanvasGroup>().DOFade(1, 0.3f).SetDelay(0.03f));
		s.Join(noButton.GetComponent<CanvasGroup>().DOFade(1, 0.3f).SetDelay(0.06f));
		s.Join(infoText.DOFade(1, 0.3f).SetDelay(0.03f));
		Color c = buyHintPackText.color;
		c.a = 0;
		buyHintPackText.color = c;
		s.Append(buyHintPackText.DOFade(1, 0.3f));
		s.AppendCallback(() => {
			// A loop count of -1 repeats forever, scaling between the current size and 1.1, until
			// Hide stops it.
			buyHintPackText.transform.DOScale(1.1f, 0.7f).SetLoops(-1, LoopType.Yoyo);
		});
	}

	public void Hide()
	{
		// Stopping the tweens on the transform ends the endless pulse, and resetting the scale
		// removes any growth left from it.
		DOTween.Kill(buyHintPackText.transform);
		buyHintPackText.transform.localScale = new Vector3(1, 1, 1);
		Sequence s = DOTween.Sequence();
		s.Append(infoText.DOFade(0, 0.3f));
		s.Append(buyHintPackText.DOFade(0, 0.3f));
		s.Join(noButton.GetComponent<CanvasGroup>().DOFade(0, 0.3f).SetDelay(0.03f));
		s.Join(yesButton.GetComponent<CanvasGroup>().DOFade(0, 0.3f).SetDelay(0.06f));
		s.AppendCallback(() => {
			noButton.gameObject.SetActive(false);
		});
		s.Append (popupRoot.DOAnchorPosX(canvas.GetComponent<RectTransform>().sizeDelta.x,
			0.3f));
		s.Join (popupBackground.DOFade(0, 0.3f).SetDelay(0.1f));
		s.AppendCallback(() => {
			popupRoot.gameObject.SetActive(false);
			popupBackground.gameObject.SetActive(false);
		});
	}

	private void UpdateInfoText()
	{
		// Pack hints take priority, so with 2 left the format text shows that count whatever
		// showMoreHintsText holds.
		if (Player.Current.NumberOfHintsAvailableToUseFromPack > 0)
		{
			infoText.text = string.Format(LanguageManager.Instance.GetTextValue("use_hint_x_remaining"), Player.Current.NumberOfHintsAvailableToUseFromPack);
		}
		else if (!showMoreHintsText)
		{
			infoText.text = LanguageManager.Instance.GetTextValue("watch_ad_confirmation");
		}
		else
		{
			infoText.text = LanguageManager.Instance.GetTextValue("watch_ad_for_more_hints_confirmation");
		}
	}

	private bool ShouldShowBuyHintPack()
	{
		// The buy panel shows exactly when the info text is not the remaining-count message.
		return Player.Current.NumberOfHintsAvailableToUseFromPack <= 0;
	}

	public void ShowWaiting()
	{
		waitPanel.gameObject.SetActive(true);
	}

	public void HideWaiting()
	{
		waitPanel.gameObject.SetActive(false);
	}
}
