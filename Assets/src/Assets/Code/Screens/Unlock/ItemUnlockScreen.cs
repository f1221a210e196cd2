/*
 * Base for unlock screens that offer a one-item purchase and an all-content purchase. The
 * MonoBehaviour holds the scene references, and the nested Init wraps it. On construction, Init
 * hides both buy buttons and clears their prices. Each button appears only once setPrice receives
 * its store price. Each price slot keeps at most one pending price subscription; a new request
 * cancels the previous one. disableNoAds switches between two configured sets of objects.
 */
using com.beltelor.LORVARELGame.tlpiab;
using com.beltelor.LORVARELLib.Attributes;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Reactive;
using LORVAREL_iap_validator.tlpiab;
using Assets.Code.Screens.enums;
using UnityEngine;
using UnityEngine.UI;
using Assert = com.beltelor.LORVARELLib.Assert;

namespace Assets.Code.Screens.Unlock {
  #pragma warning disable CC0067

  public abstract class ItemUnlockScreen : ScreenBehaviour {
    [SerializeField] protected UIClickForwarder _buyOneItem;
    [SerializeField] protected UIClickForwarder _buyAllContent;
    [SerializeField] protected Text oneItemPrice;
    [SerializeField] protected Text allContentPrice;
    /// <summary>
    /// Turned on by disableNoAds.
    /// </summary>
    [SerializeField] private GameObject[] noAdsObjectsToEnable;
    /// <summary>
    /// Turned off by disableNoAds, after the enable list has been processed.
    /// </summary>
    [SerializeField] private GameObject[] noAdsObjectsToDisable;

    public abstract class Init : DefaultScreen, IHasBuyWholeGameButton {
      private readonly ItemUnlockScreen backing;

      public abstract Option<IScreenWithCoinsView> asScreenWithCoinsView { get; }

      public UIClickForwarder buyOneItem { get { return backing._buyOneItem; } }
      public UIClickForwarder buyAllContent { get { return backing._buyAllContent; } }
      /// <summary>
      /// The setter toggles the button directly, so it can show the button before a price has
      /// arrived.
      /// </summary>
      public bool buyAllContentActive { get { return buyAllContent.gameObject.activeSelf; } set { buyAllContent.gameObject.SetActive(value); } }
      public bool buyAllContentHasPrice { get { return true; } }



      /// <summary>
      /// Each holds the pending store-price subscription for one slot; none exists until the first
      /// price request.
      /// </summary>
      private Option<ISubscription>
        oneItemPriceSubscription = F.none<ISubscription>(),
        allContentPriceSubscription = F.none<ISubscription>();

      protected Init(
        ItemUnlockScreen backing, ScreensEnum screenType, string nameSuffix = null
      ) : base(screenType, nameSuffix) {
        this.backing = backing;
        // Starts hidden so a buy button only appears together with its price.
        backing._buyOneItem.gameObject.SetActive(false);
        backing._buyAllContent.gameObject.SetActive(false);

        backing.oneItemPrice.text = backing.allContentPrice.text = "";
      }

      public void Dispose() { }

      public override GameObject gameObject { get { return backing.gameObject; } }

      /// <summary>
      /// Virtual so subclasses can count their own extra buttons.
      /// </summary>
      public virtual bool hasActiveButtons {
        get { return backing._buyOneItem.gameObject.activeSelf || backing._buyAllContent.gameObject.activeSelf; }
      }

      public void setItemPrice(IAPState purchase) {
        setPrice(purchase, backing._buyOneItem, backing.oneItemPrice, ref oneItemPriceSubscription);
      }

      public void setAllContentPrice(IAPState purchase) {
        setPrice(purchase, backing._buyAllContent, backing.allContentPrice, ref allContentPriceSubscription);
      }

      public static void setPrice(
        IAPState iapState, Component button, Text text, ref Option<ISubscription> subscriptionOpt
      ) {
        // Cancels any earlier request first. If setItemPrice(A) and then setItemPrice(B) run
        // before A's price resolves, only B's price is shown.
        subscriptionOpt.each(v => v.unsubscribe());
        // The button is shown and its text set only when the price completes; until then the
        // button stays hidden.
        subscriptionOpt = iapState.storePrice.onCompleteCancellable(price => {
          button.gameObject.SetActive(true);
          text.text = price.displayPrice;
        }).some();
      }

      /// <summary>
      /// If an object is in both lists, it ends up disabled, because the disable loop runs last.
      /// </summary>
      public void disableNoAds() {
        foreach(var g in backing.noAdsObjectsToEnable) {
          g.SetActive(true);
        }

        foreach(var g in backing.noAdsObjectsToDisable) {
          g.SetActive(false);
        }
      }
    }
  }
}
