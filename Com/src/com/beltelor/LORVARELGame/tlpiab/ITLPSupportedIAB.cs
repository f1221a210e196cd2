using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;
using LORVAREL_iap_validator.tlpiab;

namespace com.beltelor.LORVARELGame.tlpiab {
  /// <summary>In-app billing through the store the game runs against.</summary>
  public interface ITLPSupportedIAB {
    IAP.Store store { get; }
    IAPState getState(IAP iap);
    /// <summary>Completes with the receipt of a paid purchase, or None when the store answers unpaid.</summary>
    Future<Option<PurchaseReceipt>> purchase(IAP iap);
  }

  /// <summary>A price as the store shows it.</summary>
  public struct StorePrice {
    public readonly string displayPrice;
    public StorePrice(string displayPrice) { this.displayPrice = displayPrice; }
  }

  public struct PurchaseReceipt {
    public readonly string data, signature;
    public PurchaseReceipt(string data, string signature) { this.data = data; this.signature = signature; }
  }
}
