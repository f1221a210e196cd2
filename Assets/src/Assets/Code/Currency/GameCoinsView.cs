/*
 * Shows the coin balance with a count-up animation. Init seeds the displayed number with the
 * current balance, and each new balance starts tweenCoins, which moves a shared reactive counter
 * toward the target every frame while a subscription writes it into the text. Init also sets the
 * coin sprite, ties the plus icon and buy button to showPlusIcon, and builds the scale-in and
 * scale-out tweens that setActive plays.
 */
using com.beltelor.LORVARELLib.binding;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Components.dispose;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Tween.fun_tween;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Currency
{
    public class GameCoinsView : MonoBehaviour
    {
        [SerializeField, NotNull]
        private Image gameCoinImage;
        [SerializeField, NotNull]
        private Text currencyText;

        [SerializeField, NotNull]
        private UIClickForwarder buyCoins;

        [SerializeField, NotNull]
        private GameObject plusIcon;

        public static com.beltelor.LORVARELLib.Concurrent.Coroutine tweenCoins(
            Ref<int> currentCoinsDisplayed, int targetAmount, Duration duration
        ) {
            // The start value is captured once, and progress grows by each frame's delta divided
            // by the duration. Mathf.Lerp clamps progress, so going from 100 to 200 over 2 s shows
            // 150 after 1 s and exactly 200 once progress reaches 1, which ends the loop.
            var coinAmountStart = currentCoinsDisplayed.value;
            var durationS = duration.seconds;
            var animationProgress = 0f;
            return ASync.EveryFrame(() => {
                if (currentCoinsDisplayed.value == targetAmount) return false;
                animationProgress += Time.deltaTime / durationS;
                currentCoinsDisplayed.value =
                    (int) Mathf.Lerp(coinAmountStart, targetAmount, animationProgress);
                return true;
            });
        }

        public class Init {
            private readonly RxRef<int> currentCoinsDisplayed = new RxRef<int>(0);

            private readonly GameCoinsView backing;
            private readonly TweenTimelineElement animIn;
            private readonly TweenTimelineElement animOut;

            public Vector3 iconPosition => backing.gameCoinImage.transform.position;
            public IObservable<Unit> onBuyCoinsClicked => backing.buyCoins.onClick;

            public void setActive(bool active) {
                // The object is activated first so either tween can run; the last step of animOut
                // deactivates it again.
                backing.gameObject.SetActive(true);
                (active ? animIn : animOut).managed().play();
            }

            public Init(
                GameCoinsView backing, IRxVal<int> viewCoins,
                IRxVal<bool> showPlusIcon, Sprite gameCoinSprite
            ) {
                this.backing = backing;
                animIn = Tweener.tweenScaleFrom(
                    backing.transform, Vector3.zero, Eases.backOut, 0.3f
                );
                // A scale tween followed by a callback that deactivates the view once the 0.2 s
                // tween ends.
                animOut = TweenTimeline.Builder.create()
                    .append(Tweener.tweenScaleRelative(
                        backing.transform, Vector3.zero, Eases.quadInOut, 0.2f
                    ))
                    .append(new TweenCallback(_ => backing.gameObject.SetActive(false)))
                    .build();

                backing.gameCoinImage.sprite = gameCoinSprite;
                showPlusIcon.subscribe(backing.gameObject, show => {
                    backing.plusIcon.SetActive(show);
                    backing.buyCoins.enabled = show;
                });

                // Seeding with the current balance keeps the first display from counting up from
                // zero.
                currentCoinsDisplayed.value = viewCoins.value;
                currentCoinsDisplayed.subscribe(
                    backing.gameObject, val => backing.currencyText.text = val.ToString()
                );
                // Each new balance starts a 2 s count from whatever is shown now, held by the
                // view's GameObject tracker.
                viewCoins.bind(
                    backing.gameObject.asDisposableTracker(),
                    targetAmount => tweenCoins(currentCoinsDisplayed, targetAmount, 2.seconds())
                );
            }
        }   
    }
}
