/*
 * Returns no editor replacement for the pricing agent: whatever original and IAP list are passed,
 * the result is always None.
 */
using System.Collections.Immutable;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELGame.Purchases.sweet_pricing;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;

namespace com.beltelor.LORVARELGame.sweet_pricing {
  public static class EditorSweetPricingCreator {
    public static Option<ISweetPricing> a(
      ISweetPricing original, ImmutableArray<IAP> iaps
    ) {
      return F.none<ISweetPricing>(); 
    }
  }
}
