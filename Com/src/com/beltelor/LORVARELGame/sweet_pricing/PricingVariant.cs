/*
 * Holds a pricing agent together with its fetched variant and the product properties to report,
 * and adds helpers that act only when that holder is present. toSweetPricingProperties turns IAPs
 * into distinct Properties by asking the variant which SKU each pricing group should use. When
 * that SKU has no price point, it falls back to the group's default SKU and the IAP's store price.
 */
using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELGame.Purchases.sweet_pricing;
using com.beltelor.LORVARELGame.sweet_pricing.bindings.com.beltelor.sweet_pricing;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using JetBrains.Annotations;

namespace com.beltelor.LORVARELGame.sweet_pricing {
  public struct SweetPricingInitialized {
    public readonly ISweetPricing agent;
    public readonly Variant variant;
    readonly IEnumerable<Properties> properties;

    public SweetPricingInitialized(
      ISweetPricing agent, Variant variant, IEnumerable<Properties> properties
    ) {
      this.agent = agent;
      this.variant = variant;
      this.properties = properties;
    }

    public void trackViewStore() => agent.trackViewStore(variant, properties);

    public override string ToString() => $"{nameof(SweetPricingInitialized)}({variant})";
  }

  public static class ISweetPricingExts {
    public static void trackStoreView(this Option<SweetPricingInitialized> sweetPricing) {
      // An empty option does nothing, so callers need no presence check.
      foreach (var sp in sweetPricing) sp.trackViewStore();
    }
    
    public static void trackPurchase(
      this Option<SweetPricingInitialized> sweetPricing, Option<SPSku> sku, 
      string inappPurchaseData, string inappSignature
    ) {
      // zip yields a pair only when both options hold values, so nothing is tracked if either the
      // agent or the SKU is missing.
      foreach (var tpl in sweetPricing.zip(sku)) 
        tpl._1.agent.trackPurchase(tpl._2, inappPurchaseData, inappSignature);
    }

    /// <summary>
    /// IAPs without a pricing group are skipped by collect; the currency is fixed to EUR, and
    /// Distinct drops IAPs that resolve to the same price, currency and SKU.
    /// </summary>
    public static Properties[] toSweetPricingProperties(
      this IEnumerable<IAP> iaps, IAP.Store store, Variant variant
    ) => 
      iaps
        .collect(iap => iap.sweetPricing.map(spGroup =>
          new Properties(extractPricePoint(store, variant, spGroup, iap), "EUR")
        )).Distinct().ToArray();

    static PricePoint extractPricePoint(
      IAP.Store store, Variant variant, SweetPricingGroup spGroup, IAP iap
    ) {
      var selectedSku = variant.getProductSku(spGroup.productId);
      // A price point is used only when its SKU equals the one the variant picked.
      var foundPrice = spGroup.pricePoints.find(pp => pp.productSku == selectedSku);
      if (foundPrice.isSome) return foundPrice.__unsafeGetValue;
      else {
        var defSku = spGroup.spDefaultSku;
        // Getting the default SKU back is an expected miss and is not logged, while any other
        // unmatched SKU is; both cases fall back to the default SKU with the IAP's price for this
        // store kind.
        if (selectedSku != defSku)
          Log.d.error($"{nameof(SweetPricing)} selected unknown {nameof(SPSku)} '{selectedSku}' for {iap}");
        return new PricePoint(defSku, iap.price(store.storeKind));
      }
    }    
  }
}
