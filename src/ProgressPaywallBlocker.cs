using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Class responsible for blocking progress at certain points in the game, by displaying a paywall.
/// </summary>
public class ProgressPaywallBlocker : MonoBehaviour
{
    [NotNull]
    public PlayCampaignLevelScene playLevelScene;

    [NotNull]
    public ProgressPaywallBlockerRenderer progressPaywallBlockerRenderer;

    /// <summary>
    /// Button that will show a video ad when clicked.
    /// </summary>
    [NotNull]
    public UnityEngine.UI.Button showVideoAdButton;

    /// <summary>
    /// Button that will will trigger an In-App purchase to unlock the game entirely.
    /// </summary>
    [NotNull]
    public UnityEngine.UI.Button buyFullGameButton;

    [NotNull]
    public UnityEngine.UI.Button restorePurchasesButton;

    [NotNull]
    public UnityEngine.UI.Text buyFullGamePriceText;

    [NotNull]
    public LevelManager levelManager;

    /// <summary>
    /// When did we last showed a paywall? In unity time.
    /// Null value means a paywall hasn't been shown yet.
    /// </summary>
    private static float? lastPaywallShownTime;

    /// <summary>
    /// Event triggered when we show a paywall.
    /// </summary>
    public UnityEngine.Events.UnityAction OnPaywallShown = () => { };

    /// <summary>
    /// Minimum time in seconds that should elapse between showing paywalls.
    /// </summary>
    public float minimumElapsedSecondsBetweenPaywalls = 3.0f;

    //Is the player waiting for a purchase confirmation for full game unlock?
    private bool waitingForPurchaseConfirmation = false;

    //Has the player breaked through the paywall?
    private bool paywallBroken = false;

    private bool waitingForProductPrice = true;

    private GoogleMobileAds.Api.InterstitialAd premiumInterstitial;
    private GoogleMobileAds.Api.InterstitialAd nonPremiumInterstitial;
    

    void Start()
    {
        premiumInterstitial = new GoogleMobileAds.Api.InterstitialAd("YOUR_PREMIUM_INTERSTITIAL_AD_UNIT_ID");
        premiumInterstitial.LoadAd(new GoogleMobileAds.Api.AdRequest.Builder().Build());

        nonPremiumInterstitial = new GoogleMobileAds.Api.InterstitialAd("YOUR_NON_PREMIUM_INTERSTITIAL_AD_UNIT_ID");
        nonPremiumInterstitial.LoadAd(new GoogleMobileAds.Api.AdRequest.Builder().Build());

        this.buyFullGamePriceText.text = String.Empty;

        // The wait hook must be in place before PlayCampaignLevelScene.Start reads it, or the
        // level starts without waiting.
        if (this.ShouldDisplayPaywallScreen())
        {
            //Show the paywall
            this.progressPaywallBlockerRenderer.gameObject.SetActive(true);
            this.progressPaywallBlockerRenderer.ShowPaywall();

            //Tell the play level scene to wait for our break until we start the level.
            this.playLevelScene.WaitForRoutineBeforeStartingTheLevel = () => this.waitForPlayerToBreakThroughPaywallRoutine();

            OnPaywallShown();
        }

        //Subscribe to button events
        this.buyFullGameButton.onClick.AddListener(HandleOnUnlockFullGameButtonClicked);
        this.showVideoAdButton.onClick.AddListener(this.HandleOnShowVideoAdButtonClicked);
        this.restorePurchasesButton.onClick.AddListener(this.HandleOnRestorePurchasesButtonClicked);

        //Subscribe to Purchaser events
        Purchaser.Instance.OnProductPurchaseFailed += OnProductPurchaseFailed;
    }

    void OnDestroy()
    {
        if(Purchaser.Instance != null)
        {
            //Unsubscribe from Purchaser events
            Purchaser.Instance.OnProductPurchaseFailed -= OnProductPurchaseFailed;
        }
    }

    UnityEngine.Coroutine waitForPlayerToBreakThroughPaywallRoutine()
    {
        return this.StartCoroutine(this.waitForPlayerToBreakThroughPaywall());
    }

    IEnumerator waitForPlayerToBreakThroughPaywall()
    {
        while (!this.paywallBroken)
        {
            yield return null;
        }
    }


    #region button events
    void HandleOnShowVideoAdButtonClicked()
    {

        if (this.isAnyAdReadyToShow())
        {
            // Only the rewarded video reports failure; an interstitial counts as complete as soon
            // as it closes, whether or not it was watched.
            this.ShowAvailableAd(
                onComplete: () =>
                {
                    this.StartCoroutine(breakPaywall(false));
                },
                onFailure: () =>
                {
                    //do nothing
                }
            );

        }
        else
        {
            this.progressPaywallBlockerRenderer.ShowNetworkProblemsMessage();
        }
    }

    void ShowAvailableAd(UnityEngine.Events.UnityAction onComplete, UnityEngine.Events.UnityAction onFailure)
    {
        GoogleMobileAds.Api.InterstitialAd interstitialToShow = null;

        if (this.premiumInterstitial.IsLoaded())
        {
            interstitialToShow = this.premiumInterstitial;
        }
        else if (this.nonPremiumInterstitial.IsLoaded())
        {
            interstitialToShow = this.nonPremiumInterstitial;
        }
        else
        {
            //No admob interstitial is available. 

            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", new UnityEngine.Advertisements.ShowOptions()
            {
                resultCallback = result =>
                {
                    if (result == UnityEngine.Advertisements.ShowResult.Finished)
                    {
                        onComplete();
                    }
                    else
                    {
                        onFailure();
                    }
                }
            });

        }

        if (interstitialToShow != null)
        {
            // A new handler is added on each show, so showing the same interstitial again calls
            // onComplete more than once.
            interstitialToShow.AdClosed += (object a, EventArgs b) =>
            {
                onComplete();
            };
            interstitialToShow.Show();
        }
    }

    bool isAnyAdReadyToShow()
    {
        // Unity's rewarded video is checked here but tried last when showing, after both AdMob
        // interstitials.
        return UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo")
        || this.premiumInterstitial.IsLoaded()
        || this.nonPremiumInterstitial.IsLoaded();
    }

    void HandleOnUnlockFullGameButtonClicked()
    {
        this.progressPaywallBlockerRenderer.ShowLoading();

        // Update watches this flag, since the purchase result arrives later and not through a
        // callback here.
        this.waitingForPurchaseConfirmation = true;
        Purchaser.Instance.BuyUnlockFullGameProduct();
    }

    void HandleOnRestorePurchasesButtonClicked()
    {
        Purchaser.Instance.RestorePurchases();
    }

    void OnProductPurchaseFailed()
    {
        this.progressPaywallBlockerRenderer.HideLoading();
    }

    #endregion

    #region decision
    /// <summary>
    /// Checks the criteria to see if we should display or not the paywall screen.
    /// </summary>
    /// <returns><c>true</c>, if should display paywall screen was shown, <c>false</c> otherwise.</returns>
    public bool ShouldDisplayPaywallScreen()
    {
        bool playerPlayingANewLevel = this.IsPlayerPlayingANewLevel();
        bool unlockInAppPurchaseNotBought = this.IsUnlockInAppPurchaseNotBought();
        bool playerHasReachedLevel20 = this.PlayerHasReachedLevel20();
        bool hasEnoughTimeElapsedSinceLastPaywall = this.HasEnoughTimeElapsedSinceLastPaywall();

        return playerPlayingANewLevel && unlockInAppPurchaseNotBought && playerHasReachedLevel20 && hasEnoughTimeElapsedSinceLastPaywall;
    }

    bool IsPlayerPlayingANewLevel()
    {
        // Before any paywall is shown, every level counts as new; after that, only moving past the
        // last played index does.
        return !lastPaywallShownTime.HasValue
        || Player.Current.LastLevelPlayedIndex < this.levelManager.CurrentLevelIndex;
    }

    //19 is used since index is 0-based. 
    bool PlayerHasReachedLevel20()
    {
        // Index 19 is the twentieth level; the check uses completed levels, not the current one.
        return Player.Current.LastLevelCompletedIndex >= 19; 
    }

    bool HasEnoughTimeElapsedSinceLastPaywall()
    {
        float currentTime = UnityEngine.Time.time;

        float lastPaywallShownTimeVal = 0;
        if(lastPaywallShownTime.HasValue)
        {
            lastPaywallShownTimeVal = lastPaywallShownTime.Value;
        }

        Debug.Log("Current time " + currentTime);
        Debug.Log("lastPaywallShownTimeVal " + lastPaywallShownTimeVal);
        // Time.time counts from app start, so the static timestamp stays comparable while the
        // process lives.
        return !lastPaywallShownTime.HasValue
        || Time.time - lastPaywallShownTime.Value >= this.minimumElapsedSecondsBetweenPaywalls;
    }

    bool IsUnlockInAppPurchaseNotBought()
    {
        return !Purchaser.Instance.WasUnlockFullGameProductBought();
    }

    void Update()
    {
        if(waitingForPurchaseConfirmation && Purchaser.Instance.WasUnlockFullGameProductBought())
        {
            waitingForPurchaseConfirmation = false;

            this.progressPaywallBlockerRenderer.HideLoading();
            this.StartCoroutine(this.breakPaywall(thankPlayer: true));
        }

        // Polls each frame until the store returns a price, because it may not be ready when Start
        // runs.
        if(waitingForProductPrice)
        {
            string unlockFullGameProductLocalizedPriceString = Purchaser.Instance.GetUnlockFullGameProductLocalizedPriceString();
            if(unlockFullGameProductLocalizedPriceString != null)
            {
                waitingForProductPrice = false;
                this.buyFullGamePriceText.text = unlockFullGameProductLocalizedPriceString;
            }
        }
    }


    IEnumerator breakPaywall(bool thankPlayer)
    {
        //Update lastPaywallShownTime
        lastPaywallShownTime = Time.time;

        //Hide the renderer
        if(thankPlayer)
        {
            yield return this.progressPaywallBlockerRenderer.ThankThePlayerAndHide();
            this.progressPaywallBlockerRenderer.gameObject.SetActive(false);
        }
        else
        {
            yield return this.progressPaywallBlockerRenderer.Hide();
            this.progressPaywallBlockerRenderer.gameObject.SetActive(false);
        }

        //Break the paywall
        this.paywallBroken = true;
    }


    #endregion
}
