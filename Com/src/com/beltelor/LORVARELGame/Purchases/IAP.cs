using System.Collections.Immutable;
using com.beltelor.LORVARELGame.Purchases.sweet_pricing;
using com.beltelor.LORVARELGame.sweet_pricing;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELGame.Purchases {
  public enum StoreKind : byte { GooglePlay, AppleAppStore }

  /// <summary>An in-app product: its SKUs and catalog price in each store, and its Sweet Pricing group if it is priced dynamically.</summary>
  public class IAP {
    /// <summary>The store the game is running against.</summary>
    public class Store {
      public readonly StoreKind storeKind;
      public Store(StoreKind storeKind) { this.storeKind = storeKind; }
    }

    public struct Product {
      public readonly StoreAndSPSkus skus;
      public readonly Price price;
      public Product(StoreAndSPSkus skus, Price price) { this.skus = skus; this.price = price; }
    }

    public readonly string name;
    readonly ImmutableDictionary<StoreKind, Product> products;
    public readonly Option<SweetPricingGroup> sweetPricing;

    public IAP(string name, ImmutableDictionary<StoreKind, Product> products, Option<SweetPricingGroup> sweetPricing) {
      this.name = name;
      this.products = products;
      this.sweetPricing = sweetPricing;
    }

    public StoreAndSPSkus skus(StoreKind kind) => products[kind].skus;
    public Price price(StoreKind kind) => products[kind].price;
    public override string ToString() => $"{nameof(IAP)}({name})";
  }

  /// <summary>A pack of coins: amount coins plus extraAmount for free.</summary>
  public class VirtualCurrencyIAP : IAP {
    public readonly int amount, extraAmount;

    public VirtualCurrencyIAP(
      string name, ImmutableDictionary<StoreKind, Product> products, Option<SweetPricingGroup> sweetPricing,
      int amount, int extraAmount
    ) : base(name, products, sweetPricing) {
      this.amount = amount;
      this.extraAmount = extraAmount;
    }
  }
}
