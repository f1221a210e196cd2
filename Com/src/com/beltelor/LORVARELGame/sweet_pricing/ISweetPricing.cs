using System.Collections.Generic;
using com.beltelor.LORVARELLib.Concurrent;

namespace com.beltelor.LORVARELGame.sweet_pricing {
  /// <summary>The dynamic pricing agent: fetches the variant for a store and reports store views and purchases.</summary>
  public interface ISweetPricing {
    Future<Variant> fetch(StoreId id);
    void trackViewStore(Variant variant, IEnumerable<Properties> productsList);
    void trackPurchase(SPSku sku, string inappPurchaseData, string inappSignature);
  }

  /// <summary>A fetched pricing variant: it picks the SKU of each product.</summary>
  public interface Variant {
    SPSku getProductSku(ProductId id);
  }
}
