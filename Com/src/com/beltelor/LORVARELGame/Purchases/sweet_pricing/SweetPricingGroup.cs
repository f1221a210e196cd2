using com.beltelor.LORVARELGame.sweet_pricing;
using com.beltelor.LORVARELLib.Data;

namespace com.beltelor.LORVARELGame.Purchases.sweet_pricing {
  /// <summary>The SKUs and prices Sweet Pricing may pick from for one product, with the SKU used by default.</summary>
  public class SweetPricingGroup {
    public readonly ProductId productId;
    public readonly PricePoint[] pricePoints;
    public readonly SPSku spDefaultSku;

    public SweetPricingGroup(ProductId productId, PricePoint[] pricePoints, SPSku spDefaultSku) {
      this.productId = productId;
      this.pricePoints = pricePoints;
      this.spDefaultSku = spDefaultSku;
    }
  }

  public struct PricePoint {
    public readonly SPSku productSku;
    public readonly Price price;

    public PricePoint(SPSku productSku, Price price) {
      this.productSku = productSku;
      this.price = price;
    }
  }
}
