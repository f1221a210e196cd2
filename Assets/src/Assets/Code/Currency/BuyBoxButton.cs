/*
 * Drives the lottery box button from three reactive inputs: an active flag the caller sets, the
 * coin balance and the free box count. Init exposes the click stream, the transform and a tracker
 * tied to the button's GameObject. A single subscription, also tied to that GameObject, switches
 * visibility, the colored or gray box, glitter, the free label and the looping animations whenever
 * the combined values change.
 */
using DG.Tweening;
using JetBrains.Annotations;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Components.dispose;
using com.beltelor.LORVARELLib.dispose;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Currency {
  public class BuyBoxButton : MonoBehaviour {

    [SerializeField, NotNull] DOTweenAnimation grayBoxRotateAnimation;
    [SerializeField, NotNull] DOTweenAnimation[] enabledBoxAnimations;
    [SerializeField, NotNull] ParticleSystem glitter;
    [SerializeField, NotNull] GameObject colorBox;
    [SerializeField, NotNull] GameObject grayBox;
    [SerializeField, NotNull] Text freeText;

    /// <summary>
    /// The private constructor keeps C# code from creating the component with new, so Unity must
    /// build it from a scene or prefab.
    /// </summary>
    BuyBoxButton() {}

    public class Init {
      public readonly Transform transform;
      public readonly IObservable<Unit> uiClick;
      /// <summary>
      /// Starts false; the caller sets it to show or hide the button.
      /// </summary>
      public readonly IRxRef<bool> isActive = RxRef.a(false);
      public readonly IDisposableTracker tracker;

      public Init(
        BuyBoxButton backing, IRxVal<int> coins, int lotteryBoxPrice,
        IRxVal<int> freeBoxes
      ) {
        transform = backing.transform;
        uiClick = backing.gameObject.uiClick();
        tracker = backing.gameObject.asDisposableTracker();

        isActive.zip(coins, freeBoxes, F.t)
          .subscribe(backing.gameObject, tpl => {
            var (isBoxActive, currentCoins, boxFreeCount) = tpl;
            var hasFreeBox = boxFreeCount > 0;
            // A free box makes the box affordable whatever the balance; otherwise coins must be
            // strictly above the price, e.g. price 50 with 60 coins passes.
            var canAfford = currentCoins > lotteryBoxPrice || hasFreeBox;
            backing.gameObject.SetActive(isBoxActive);
            // The gray rotation plays only while the button is active and the box is unaffordable,
            // and the colored animations below only while active and affordable, so at most one
            // set plays.
            if (isBoxActive && !canAfford) backing.grayBoxRotateAnimation.DOPlay();
            else backing.grayBoxRotateAnimation.DOPause();

            foreach (var animation in backing.enabledBoxAnimations) {
              if (isBoxActive && canAfford) animation.DORestart(false);
              else animation.DOPause();
            }

            backing.freeText.gameObject.SetActive(hasFreeBox);
            backing.glitter.gameObject.SetActive(canAfford);
            backing.colorBox.SetActive(canAfford);
            backing.grayBox.SetActive(!canAfford);
          });
      }
    }
  }
}
