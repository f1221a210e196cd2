using System;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELGame.sweet_pricing;
using com.beltelor.LORVARELGame.tlpiab;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

namespace Assets.Code.Init {
  /// <summary>
  /// The purchases part of the game's start: buys each coin pack that is pressed through the store,
  /// and on a paid purchase hands the pack to its success action and reports it to Sweet Pricing.
  /// </summary>
  public class PurchasesInitPartFKRs {
    public struct BuyingCoins {
      public readonly VirtualCurrencyIAP iap;
      public readonly Action<VirtualCurrencyIAP> onPurchaseSuccess;

      public BuyingCoins(VirtualCurrencyIAP iap, Action<VirtualCurrencyIAP> onPurchaseSuccess) {
        this.iap = iap;
        this.onPurchaseSuccess = onPurchaseSuccess;
      }
    }

    public readonly Subject<BuyingCoins> coinButtonPressed = new Subject<BuyingCoins>();

    public PurchasesInitPartFKRs(Future<ITLPSupportedIAB> iabF, Fn<Option<SweetPricingInitialized>> sweetPricing) {
      coinButtonPressed.subscribe(NeverDisposeDisposableTracker.instance, buying => iabF.onComplete(iab =>
        iab.purchase(buying.iap).onComplete(receiptOpt => {
          foreach (var receipt in receiptOpt) {
            buying.onPurchaseSuccess(buying.iap);
            sweetPricing().trackPurchase(
              buying.iap.skus(iab.store.storeKind).sweetPricing, receipt.data, receipt.signature
            );
          }
        })
      ));
    }
  }
}
