using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELGame.tlpiab;
using com.beltelor.LORVARELLib.Concurrent;

namespace LORVAREL_iap_validator.tlpiab {
  /// <summary>What the store knows of one IAP: its price, once the store answers.</summary>
  public class IAPState {
    public readonly IAP iap;
    public readonly Future<StorePrice> storePrice;

    public IAPState(IAP iap, Future<StorePrice> storePrice) {
      this.iap = iap;
      this.storePrice = storePrice;
    }
  }
}
