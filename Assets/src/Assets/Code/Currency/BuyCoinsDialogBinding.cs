/*
 * Wires the buy coins dialog. Each pack button is paired by index with an in-app purchase, shows
 * its price and amounts once the billing service is ready, and pushes a purchase request when
 * clicked. The rewarded ad button is hidden while ads are disabled and enabled only when an ad is
 * available. A fully watched ad adds coins, saves them and emits coinsForRewardedAdCollected.
 * Subscriptions go into one tracker that Dispose releases, and playDialogAppearAnimation pops the
 * elements in one after another.
 */
using Assets.Code.Init;
using Assets.Code.Models;
using Assets.modules.screen_controller;
using Assets.Code.Screens.enums;
using com.beltelor.LORVARELGame.AdNetworks;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELGame.tlpiab;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Tween.fun_tween;
using System.Collections.Immutable;
using System.Linq;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.unity_serialization;
using com.beltelor.LORVARELLib.validations;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Code.Currency
{
    public class BuyCoinsDialogBinding : MonoBehaviour
    {
        [SerializeField, NotNull, NonEmpty]
        private System.Collections.Generic.List<BuyCoinsButton> _buyCoinsButtons;
        public int buyCoinsButtonCount => _buyCoinsButtons.Count;

        [SerializeField, NotNull]
        private UnityOptionUIClickForwarder closeButtonOpt;

        [SerializeField, NotNull]
        private CoinsForRewardedAdButtonBinding coinsForRewardedAdButton;

        [SerializeField, NotNull]
        private Transform noAdsInfo;

        [SerializeField, NotNull]
        private AnimationCurve _elementsToAppearEase;

        public class Init : System.IDisposable {
            public IObservable<Unit> coinsForRewardedAdCollected => _coinsForRewardedAdCollected;
            private readonly Subject<Unit> _coinsForRewardedAdCollected = new Subject<Unit>();

            public Option<IObservable<Unit>> closeButtonClick;
            private readonly ImmutableArray<Transform> elementsToAnimate;
            private readonly AnimationCurve elementsToAppearEase;
            /// <summary>
            /// Owns the subscriptions made in the constructor, so Dispose ends them all together.
            /// </summary>
            private readonly DisposableTracker tracker = new DisposableTracker();

            public void Dispose() => tracker.Dispose();


            public Init(
                BuyCoinsDialogBinding backing,
                IScreen<ScreensEnum> screen,
                Future<ITLPSupportedIAB> iabF,
                ImmutableList<VirtualCurrencyIAP> coinsIAPs,
                Subject<PurchasesInitPartFKRs.BuyingCoins> coinButtonPressed,
                System.Action<VirtualCurrencyIAP> onPurchaseSuccess,
                IRxVal<bool> adsDisabled,
                RewardedAds ads,
                GameCoinsModel gameCoins,
                int coinsForRewardedAd
            ) {
                var elementsToAnimateBuilder =
                    ImmutableArray.CreateRange(backing._buyCoinsButtons.Select(button => button.transform));

                // The animation order is the pack buttons in list order, then the rewarded ad
                // button, then the no-ads note, so three packs give five elements.
                elementsToAnimateBuilder = elementsToAnimateBuilder.Add(backing.coinsForRewardedAdButton.transform);
                elementsToAnimate = elementsToAnimateBuilder.Add(backing.noAdsInfo);

                elementsToAppearEase = backing._elementsToAppearEase;

                closeButtonClick = backing.closeButtonOpt.value.map(
                    clickForwarder => clickForwarder.onClick
                );

                // The enabled and disabled looks of the ad button show the same reward amount.
                backing.coinsForRewardedAdButton.coinsRewardOnDisabled.text = backing.coinsForRewardedAdButton
                    .coinsRewardOnEnabled.text = coinsForRewardedAd.ToString();

                // A count mismatch is only logged, and setup still continues.
                if (backing._buyCoinsButtons.Count != coinsIAPs.Count)
                {
                    Log.d.error(
                        $"Buy coins IAP purchase count ({coinsIAPs.Count}) should be == to button count in the buy coins dialog " +
                        $"({backing._buyCoinsButtons.Count})!"
                    );
                }

                // Button setup waits for the billing service, because the prices come from it.
                iabF.onComplete(iab => {
                    // Each button takes the purchase at its own index. Because get returns an
                    // option, a button past the end of coinsIAPs gets no visual and no click
                    // stream. The remaining click streams are joined into one subscription that
                    // pushes a BuyingCoins request carrying the success callback.
                    backing._buyCoinsButtons.collect(
                        (currentButton, idx) => coinsIAPs.get(idx).map(iap => {
                            setButtonVisual(currentButton, iap, iab);

                            return currentButton.button.onClick.map(_ => iap);
                        })
                    ).joinAll().subscribe(tracker, iap => coinButtonPressed.push(
                        new PurchasesInitPartFKRs.BuyingCoins(iap, onPurchaseSuccess))
                    );
                });

                adsDisabled.subscribe(tracker, disabled =>
                    backing.coinsForRewardedAdButton.gameObject.SetActive(!disabled)
                );

                ads.rewardedAdAvailable.subscribe(tracker,
                    backing.coinsForRewardedAdButton.buttonToggle.setEnabled
                );

                // Only a fully watched ad pays out, and the new total is written to disk before
                // the collected event is pushed.
                backing.coinsForRewardedAdButton.clickForwarded.onClick.subscribe(tracker, _ =>
                    ads.showRewarded(screen.baseScreenName)
                        .map(result => result.videoWatched)
                        .@foreach(future => future.onComplete(fullyWatched => {
                            if (fullyWatched) {
                                gameCoins.savedCoins += coinsForRewardedAd;
                                gameCoins.saveOnDisk();
                                _coinsForRewardedAdCollected.push(F.unit);
                            }
                        }))
                );
            }

            private static void setButtonVisual(BuyCoinsButton currentButton, VirtualCurrencyIAP iap,
                ITLPSupportedIAB iab
            ) {
                // Shows a placeholder price built from the purchase's cents for the current store,
                // e.g. 199 cents gives 1.99. The store's own display price replaces it when that
                // arrives.
                currentButton.price.text =
                    $"{(iap.price(iab.store.storeKind).cents * .01):F}";
                iab.getState(iap).storePrice.onComplete(
                    price => currentButton.price.text = price.displayPrice
                );

                currentButton.amount.text = iap.amount.ToString();
                var hasExtra = iap.extraAmount > 0;

                // The bonus label is hidden when there are no extra coins and its text is written
                // only when it shows, e.g. extraAmount 20 gives "Free 20".
                currentButton.additionalCoinsForFree.gameObject.SetActive(hasExtra);

                if (hasExtra) currentButton.additionalCoinsForFree.text = $"Free {iap.extraAmount}";
            }

            public void playDialogAppearAnimation() {
                // Every element starts at zero scale so none appears at full size before its own
                // tween begins.
                foreach (var transform in elementsToAnimate) transform.localScale = Vector3.zero;

                // The timeline runs on unscaled update time. Element i starts 0.1 s after the one
                // before and grows from zero to full scale over 0.2 s on the serialized curve, so
                // five elements finish at 0.6 s.
                TweenTimeline.Builder.create()
                    .tap(e => {
                        for (var i = 0; i < elementsToAnimate.Length; i++) {
                            e.insert(i * .1f, Tweener.tweenScale(
                                    elementsToAnimate[i].transform,
                                    Vector3.zero,
                                    Vector3.one,
                                    new Ease(elementsToAppearEase.Evaluate),
                                    .2f
                                )
                            );
                        }
                    })
                    .build()
                    .managed(TweenTime.OnUpdateUnscaled)
                    .play();
            }
        }
    }
}
