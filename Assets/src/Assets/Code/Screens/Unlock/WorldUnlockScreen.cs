/*
 * Concrete unlock screen for worlds. It adds a buy-with-coins button and coin price text on top of
 * the ad and purchase buttons. Init exposes itself as the coins view. On each entry it shows the
 * selected world's purchase price when the world has purchase info; otherwise the one-item button
 * stays hidden.
 */
using com.beltelor.LORVARELGame.AdNetworks;
using com.beltelor.LORVARELGame.Analytics;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using Assets.Code.Screens.enums;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Screens.Unlock {
  #pragma warning disable CC0067

  public class WorldUnlockScreen : ItemUnlockScreenWithAds {
    [SerializeField] private UIClickForwarder _buyWithCoins;
    [SerializeField] private Text _coinPrice;

    public class Init : ItemUnlockScreenWithAds.Init, IScreenWithCoinsView {
      private readonly WorldUnlockScreen backing;
      private readonly IRxVal<Models.WorldModel> selectedWorld;
      /// <summary>
      /// Always returns this screen itself as the coins view.
      /// </summary>
      public override Option<IScreenWithCoinsView> asScreenWithCoinsView { get { return F.some((IScreenWithCoinsView) this); } }

      public Init(
        WorldUnlockScreen backing, RewardedAds ads, LORVARELAnalytics analytics,
        IRxVal<Models.WorldModel> selectedWorld
      ) : base(backing, ads, analytics, ScreensEnum.WorldUnlock) {
        this.backing = backing;
        this.selectedWorld = selectedWorld;
      }

      public UIClickForwarder buyWithCoins { get { return backing._buyWithCoins; } }
      public Text coinPrice { get { return backing._coinPrice; } }

      /// <summary>
      /// Adds the coins button to the ad and purchase checks.
      /// </summary>
      public override bool hasActiveButtons {
        get { return base.hasActiveButtons || backing._buyWithCoins.gameObject.activeSelf; }
      }

      public override void onEnter() {
        base.onEnter();

        // Reads the selection once per entry, so a world change while the screen is open is not
        // picked up. The loop runs once when purchase info is present and not at all when it is
        // absent.
        foreach(var iap in selectedWorld.value.purchaseInfoOpt)
          setItemPrice(iap);
      }

      public override GameObject gameObject { get { return backing.gameObject; } }
      /// <summary>
      /// Creates a new cached value on each access; it always holds true.
      /// </summary>
      public IRxVal<bool> coinsViewEnabled { get { return RxVal.cached(true); } }
    }
  }
}
