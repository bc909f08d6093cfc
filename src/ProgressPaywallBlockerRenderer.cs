/*
 * Drives the paywall overlay's visuals: it fades the whole root group in or out, swaps the main
 * message to localized text while that text is faded out, and toggles a please-wait indicator.
 * Hide and ThankThePlayerAndHide are coroutines that yield until their DOTween sequences finish,
 * so a caller using StartCoroutine resumes only after the animation ends.
 */
using DG.Tweening;
using SmartLocalization;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ProgressPaywallBlockerRenderer : MonoBehaviour
{
    [NotNull]
    public CanvasGroup rootCanvasGroup;

    [NotNull]
    public Text mainText;

    [NotNull]
    public Text gameFeaturesText;

    [NotNull]
    public Button buyFullGameButton;

    [NotNull]
    public Button watchVideoAdButton;

    [NotNull]
    public Button restorePurchasesButton;

    [NotNull]
    public RectTransform pleaseWaitRoot;

    private void Start()
    {
        // The restore purchases button stays only on iPhone and macOS players; on every other
        // platform it is deactivated at start.
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.OSXPlayer)
        {
            restorePurchasesButton.gameObject.SetActive(false);
        }
    }

    public void ShowPaywall()
    {
        // Resetting alpha first makes each call fade in from fully transparent, even if the
        // blocker was already visible.
        this.rootCanvasGroup.alpha = 0;
        this.rootCanvasGroup.DOFade(1, 0.300f);
    }

    public IEnumerator Hide()
    {        
        var thankSeq = DOTween.Sequence()
            .Append(this.rootCanvasGroup.DOFade(0, 0.300f));                
        yield return thankSeq.WaitForCompletion();
    }

    public IEnumerator ThankThePlayerAndHide()
    {
        // The buttons are removed immediately, so none of them can be pressed during the thank-you
        // animation.
        this.buyFullGameButton.gameObject.SetActive(false);
        this.watchVideoAdButton.gameObject.SetActive(false);
        this.restorePurchasesButton.gameObject.SetActive(false);

        // The steps run in order: two 0.3 s text fades, the text swap while invisible, a 0.3 s
        // fade-in, a 1 s pause and a 0.3 s root fade, 2.2 s in total.
        var thankSeq = DOTween.Sequence()
            .Append(this.mainText.DOFade(0, 0.300f))
            .Append(this.gameFeaturesText.DOFade(0, 0.300f))
            .AppendCallback(()=> {
                this.mainText.text = LanguageManager.Instance.GetTextValue("paywall_thank_you_for_purchase");
            })
            .Append(this.mainText.DOFade(1, 0.300f))
            .AppendInterval(1.0f)
            .Append(this.rootCanvasGroup.DOFade(1, 0.300f))
            ;

        yield return thankSeq.WaitForCompletion();
    }

    public void ShowNetworkProblemsMessage()
    {
        // The text is replaced 0.3 s in, once it is fully faded out; nothing waits on this
        // sequence.
        var seq = DOTween.Sequence()            
            .Append(this.mainText.DOFade(0, 0.300f))
            .AppendCallback(() => 
            {
                this.mainText.text = LanguageManager.Instance.GetTextValue("watch_ad_network_problems");                
            })
            .Append(this.mainText.DOFade(1, 0.300f));
    }

    public void ShowLoading()
    {
        this.pleaseWaitRoot.gameObject.SetActive(true);
    }

    public void HideLoading()
    {
        this.pleaseWaitRoot.gameObject.SetActive(false);
    }
}
