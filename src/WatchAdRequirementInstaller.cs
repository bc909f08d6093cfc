/*
 * Puts a gate in front of the solution button. Start sets the button's existing click event aside
 * and gives the button an empty one, so the saved event runs only after the player spends a pack
 * hint, finishes an ad or buys a hint pack. A click opens a confirmation. Yes spends a stored hint
 * if there is one; otherwise it shows an ad, or a network message when no ad is ready. Two
 * interstitials load up front and reload after one closes, and a Unity Ads rewarded video is the
 * fallback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.Purchasing;

public class WatchAdRequirementInstaller : MonoBehaviour {

	public SolutionButton solutionButton;
	public WatchAdConfirmationRenderer watchAdConfirmationRenderer;
	public TouchInputGenerator touchInputGenerator;
	public TipRenderer tipRenderer;
	public Button buyHintPackButton;

	private Button.ButtonClickedEvent originalOnClick;
	private InterstitialAd premiumInterstitial;
	private InterstitialAd nonPremiumInterstitial;

	private Action callbackToPerformOnNextUpdate;

	public const int HintPackAmount = 20;

	void Start () {
		premiumInterstitial = new InterstitialAd("ca-app-pub-0000000000000000/0000000001");
		premiumInterstitial.LoadAd (new AdRequest.Builder ().Build ());
		nonPremiumInterstitial = new InterstitialAd("ca-app-pub-0000000000000000/0000000002");
		nonPremiumInterstitial.LoadAd (new AdRequest.Builder ().Build ());

		// Keeping the old event object itself means every listener it held still runs through
		// originalOnClick.Invoke.
		originalOnClick = solutionButton.button.onClick;
		Button.ButtonClickedEvent emptyFunction = new Button.ButtonClickedEvent ();
		this.solutionButton.button.onClick = emptyFunction;
		solutionButton.button.onClick.AddListener (HandleOnSolutionButtonClicked);
		buyHintPackButton.onClick.AddListener (HandleBuyHintPackButtonClicked);

		watchAdConfirmationRenderer.OnYesButtonClicked += HandleOnYesButtonClicked;
		watchAdConfirmationRenderer.OnNoButtonClicked += HandleOnNoButtonClicked;
	}

	void OnDestroy() {
		premiumInterstitial.Destroy ();
		premiumInterstitial = null;
		nonPremiumInterstitial.Destroy ();
		nonPremiumInterstitial = null;
	}

	void HandleOnSolutionButtonClicked() {
		solutionButton.enabled = false;
		watchAdConfirmationRenderer.ShowConfirmation ();
	}

	void HandleOnNoButtonClicked() {
		this.solutionButton.enabled = true;
	}

	void HandleOnYesButtonClicked() {
		this.watchAdConfirmationRenderer.Hide ();
		this.solutionButton.enabled = true;

		// Example: with 3 pack hints, pressing Yes leaves 2 and runs the saved click at once, with
		// no ad.
		int numberOfHints = Player.Current.NumberOfHintsAvailableToUseFromPack;
		if (numberOfHints > 0) {
			numberOfHints--;
			Player.Current.NumberOfHintsAvailableToUseFromPack = numberOfHints;
			originalOnClick.Invoke ();
		} else if (isAnyAdReadyToShow()) {
			watchAdConfirmationRenderer.Hide ();
			this.touchInputGenerator.enabled = false;
			// Touch input stays off while the ad is showing; each callback turns it back on.
			ShowAvailableAd (() => {
				Debug.Log("WILL INVOKE ORIGINAL CLICK");
				this.touchInputGenerator.enabled = true;
				originalOnClick.Invoke();
			}, () => {
				this.touchInputGenerator.enabled = true;
				this.ShowYouNeedToSeeTheAdUntilTheEndToGetTheHint();
			});
		} else {
			this.ShowNetworkProblemsMessage ();
		}
	}

	void ShowAvailableAd(Action onComplete, Action onFailure) {
		InterstitialAd adToShow = null;
		// The premium interstitial is preferred when it is loaded. When neither interstitial is
		// loaded, the rewarded video is shown, and from the Yes handler that case arises only when
		// Unity Ads reported the video ready.
		if (premiumInterstitial.IsLoaded ()) {
			adToShow = premiumInterstitial;
		} else if (nonPremiumInterstitial.IsLoaded ()) {
			adToShow = nonPremiumInterstitial;
		} else {
			var options = new UnityEngine.Advertisements.ShowOptions {
				resultCallback = result => {
					this.touchInputGenerator.enabled = true;
					// Only a video watched to the end grants the hint; a skipped or failed show
					// goes to onFailure.
					if (result == UnityEngine.Advertisements.ShowResult.Finished) {
						onComplete();
					} else {
						onFailure();
					}
				}
			};
			UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
		}

		if (adToShow != null) {
			// Assigning null first lets the lambda refer to itself so it can remove itself.
			EventHandler<EventArgs> adClosed = null;
			adClosed = (object sender, EventArgs args) => {
				// Each show adds its own handler, which removes itself when the ad closes.
				adToShow.AdClosed -= adClosed;
				// Deferred to Update, which runs the callback on the next frame and then clears
				// it. Only one pending callback is held, so a later close overwrites an earlier
				// one.
				callbackToPerformOnNextUpdate = () => {
					premiumInterstitial.LoadAd (new AdRequest.Builder ().Build ());
					nonPremiumInterstitial.LoadAd (new AdRequest.Builder ().Build ());
					onComplete ();
				};
			};
			adToShow.AdClosed += adClosed;
			adToShow.Show ();
		}
	}

	void Update() {
		if (callbackToPerformOnNextUpdate != null) {
			callbackToPerformOnNextUpdate.Invoke();
			callbackToPerformOnNextUpdate = null;
		}
	}

	bool isAnyAdReadyToShow() {
		return UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo") || premiumInterstitial.IsLoaded() || nonPremiumInterstitial.IsLoaded();
	}

	void HandleOnHintPackBought() {
		this.originalOnClick.Invoke ();
	}

	void ShowNetworkProblemsMessage() {
		tipRenderer.ShowGenericMessage (SmartLocalization.LanguageManager.Instance.GetTextValue ("watch_ad_network_problems"));
	}

	void ShowYouNeedToSeeTheAdUntilTheEndToGetTheHint() {
		tipRenderer.ShowGenericMessage (SmartLocalization.LanguageManager.Instance.GetTextValue ("watch_ad_must_watch_till_the_end"));
	}

	void HandleBuyHintPackButtonClicked() {
		StartCoroutine (ShowBuyHintPackScreen ());
	}

	IEnumerator ShowBuyHintPackScreen() {
		watchAdConfirmationRenderer.ShowWaiting ();
		// Waits for the purchase coroutine, then reads its result; any result other than Completed
		// just closes the dialog.
		Coroutine<Purchaser.PurchaseResult> purchase = this.StartCoroutine<Purchaser.PurchaseResult>(Purchaser.Instance.BuyConsumableProductAndWait ("pack20hints"));
		yield return purchase.coroutine;
		watchAdConfirmationRenderer.HideWaiting ();
		Purchaser.PurchaseResult result = purchase.Value;
		watchAdConfirmationRenderer.Hide ();
		if (result == Purchaser.PurchaseResult.Completed) {
			// Sets the stored count to HintPackAmount (20), replacing any remainder, and also runs
			// the saved click at once without spending from the pack.
			Player.Current.NumberOfHintsAvailableToUseFromPack = HintPackAmount;
			originalOnClick.Invoke ();
		}
	}
}
