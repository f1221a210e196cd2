/*
 * Holds one product's price, currency and pricing SKU for store-view tracking, with value equality
 * over all three fields so that duplicates collapse under Distinct.
 */
using com.beltelor.LORVARELGame.Purchases.sweet_pricing;
using com.beltelor.LORVARELLib.Data;

namespace com.beltelor.LORVARELGame.sweet_pricing {
  
  /** Object for properties that are available when we have all the product information. */
  public struct Properties : System.IEquatable<Properties> {
    public readonly Price price;
    public readonly string currency;
    public readonly SPSku sku;

    public Properties(Price price, string currency, SPSku sku) {
      this.price = price;
      this.currency = currency;
      this.sku = sku;
    }

    /// <summary>
    /// Takes the price and product SKU from the price point, while the currency comes from the
    /// caller, e.g. EUR in toSweetPricingProperties.
    /// </summary>
    public Properties(PricePoint pricePoint, string currency)
      : this(pricePoint.price, currency, pricePoint.productSku) {}

    #region Equality
    public bool Equals(Properties other) {
      return price.Equals(other.price) && 
             string.Equals(currency, other.currency) &&
             sku.Equals(other.sku);
    }

    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj)) return false;
      return obj is Properties && Equals((Properties) obj);
    }

    /// <summary>
    /// Mixes price, currency (0 when null) and SKU with the 397 multiply-xor pattern, consistent
    /// with Equals; unchecked lets the products wrap.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        var hashCode = price.GetHashCode();
        hashCode = (hashCode*397) ^ (currency != null ? currency.GetHashCode() : 0);
        hashCode = (hashCode*397) ^ sku.GetHashCode();
        return hashCode;
      }
    }

    public static bool operator ==(Properties left, Properties right) {
      return left.Equals(right);
    }

    public static bool operator !=(Properties left, Properties right) {
      return !left.Equals(right);
    }
    #endregion

    public override string ToString() =>
      $"{nameof(Properties)}[" +
      $"{nameof(price)}: {price}, " +
      $"{nameof(currency)}: {currency}, " +
      $"{sku}]";
  }
}
