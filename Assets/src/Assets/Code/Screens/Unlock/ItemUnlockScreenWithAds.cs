/*
 * Extends the unlock screen with a rewarded-ad button. Init wires the click to request an ad and
 * emit on watchedIncentivized when a reward is earned. onEnter subscribes to ad availability: each
 * value sends an analytics render event and toggles the button. disable ends that subscription. In
 * testing-shortcut mode the button stays visible, and a click can grant a reward without any ad.
 */
using com.beltelor.LORVARELGame.Analytics;
using com.beltelor.LORVARELGame.AdNetworks;
using com.beltelor.LORVARELGame.tlpiab;
using com.beltelor.LORVARELLib;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using Assets.Code.Screens.enums;
using Assets.modules.screen_controller;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Assert = com.beltelor.LORVARELLib.Assert;

namespace Assets.Code.Screens.Unlock {
  #pragma warning disable CC0067

  public abstract class ItemUnlockScreenWithAds : ItemUnlockScreen {
    [SerializeField] [FormerlySerializedAs("watchAds")] private UIClickForwarder _watchAd;

    public abstract class Init : ItemUnlockScreen.Init {
      private readonly ItemUnlockScreenWithAds backing;

      public UIClickForwarder watchAd { get { return backing._watchAd; } }

      /// <summary>
      /// Emits once per reward earned from the ad button.
      /// </summary>
      public IObservable<Unit> watchedIncentivized { get { return _watchedIncentivized; } }
      private readonly Subject<Unit> _watchedIncentivized = new Subject<Unit>();

      private readonly LORVARELAnalytics analytics;
      private readonly RewardedAds ads;
      /// <summary>
      /// Holds the availability subscription made in onEnter, which disable ends, so the two are
      /// expected to run in pairs.
      /// </summary>
      private ISubscription incentivizedAdSubscription = Subscription.empty;

      protected Init(
        ItemUnlockScreenWithAds backing, 
        RewardedAds ads, LORVARELAnalytics analytics,
        ScreensEnum screenType, string nameSuffix = null
      ) : base(backing, screenType, nameSuffix) {
        this.backing = backing;
        this.analytics = analytics;
        this.ads = ads;
        // Sets visibility before availability is known: shown only in testing-shortcut mode until
        // onEnter updates it.
        backing._watchAd.gameObject.SetActive(allowFakeWatchingAds);

        // On click, a rewarded ad is requested and the reward is pushed only when the video
        // reports it was watched, or at once in testing-shortcut mode when no ad can be shown.
        backing._watchAd.onClick.subscribe(backing.gameObject, _ => {
          // Passes the screen's analytics name with the request.
          var resultOpt = ads.showRewarded(this.analyticsScreenName());
          // The fold is true only when an ad could be shown; otherwise testing-shortcut mode pushes
          // an instant reward.
          if (
            !resultOpt.fold(false, result => {
              // Rewards only when the video reports it was watched; a skipped or failed video
              // pushes nothing.
              result.videoWatched.onComplete(watched => {
                if (watched) _watchedIncentivized.push(F.unit);
              });
              return true;
            }) && allowFakeWatchingAds
          ) {
            _watchedIncentivized.push(F.unit);
          }
        });
      }

      public override void onEnter() {
        base.onEnter();
        // The no-op tracker ties this subscription to no lifetime, so only the stored handle stops
        // it, in disable.
        incentivizedAdSubscription = ads.rewardedAdAvailable.subscribe(
          NoOpDisposableTracker.instance, hasInc => {
            // Sends an event for every availability value, including repeats.
            analytics.report(new AE_LORVARELAds_IncentivizedButtonRender(hasInc, this.analyticsScreenName()));
            backing._watchAd.gameObject.SetActive(hasInc || allowFakeWatchingAds);
          }
        );
      }

      public override void disable() {
        base.disable();
        incentivizedAdSubscription.unsubscribe();
      }

      /// <summary>
      /// Reads the global testing flag on every access, not just once.
      /// </summary>
      private static bool allowFakeWatchingAds { get { return Utils.TestingShortcuts.enabled; } }

      /// <summary>
      /// Adds the ad button to the base check.
      /// </summary>
      public override bool hasActiveButtons {
        get { return base.hasActiveButtons || backing._watchAd.gameObject.activeSelf; }
      }
    }
  }
}
