// Stand-in for the app store behind in-app billing: prices come from each IAP's catalog price a
// frame after they are asked for, and every purchase is answered unpaid unless a test has called
// payNextPurchase.
using System.Globalization;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;
using LORVAREL_iap_validator.tlpiab;

namespace com.beltelor.LORVARELGame.tlpiab {
  public class StandInStore : ITLPSupportedIAB {
    public IAP.Store store { get; }
    bool payNext;
    int purchases;

    public StandInStore(IAP.Store store) { this.store = store; }

    public IAPState getState(IAP iap) => new IAPState(iap, Future<StorePrice>.async(p => ASync.EveryFrame(() => {
      p.complete(new StorePrice((iap.price(store.storeKind).cents * .01).ToString("0.00", CultureInfo.InvariantCulture) + " EUR"));
      return false;
    })));

    public Future<Option<PurchaseReceipt>> purchase(IAP iap) {
      var paid = payNext;
      payNext = false;
      return Future<Option<PurchaseReceipt>>.successful(paid.opt(() => new PurchaseReceipt($"order-{++purchases}", "stand-in")));
    }

    /// <summary>For a test only: the next purchase is paid.</summary>
    public void payNextPurchase() => payNext = true;
  }
}
