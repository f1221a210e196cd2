/*
 * Selects the pricing agent for the running platform and defines the small value types it is keyed
 * by. create returns the bridge-backed agent on Android and a logging no-op on every other
 * platform. AppKey, StoreId, ProductId and SPSku each wrap one string or int, with equality,
 * hashing and operators that compare only that value, so they work as dictionary keys and with ==.
 * SweetPricingBakedData and StoreAndSPSkus group these values.
 */
using System;
using System.Collections.Generic;
using com.beltelor.LORVARELGame.Purchases.sweet_pricing;
using com.beltelor.LORVARELGame.sweet_pricing.Android;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using JetBrains.Annotations;
using UnityEngine;

namespace com.beltelor.LORVARELGame.sweet_pricing {
  public static class SweetPricing {
    /// <summary>
    /// Checked on each call, so every call on Android builds a new AndroidSweetPricing and with it
    /// a new Java bridge.
    /// </summary>
    public static ISweetPricing create(
      ILog log, AppKey key, IDictionary<string, string> traits
    ) => Application.platform == RuntimePlatform.Android
      ? (ISweetPricing) new AndroidSweetPricing(log, key, traits)
      : new SweetPricingNoOp(log, key, traits);
  }
  
  /** 
   * What's in the package received:
   *  - Sweetpricing appkey
   *  - Store ID
   **/
  public class SweetPricingBakedData {
    public readonly AppKey appKey;
    public readonly StoreId storeId;

    public SweetPricingBakedData(AppKey appKey, StoreId storeId) {
      this.appKey = appKey;
      this.storeId = storeId;
    }
  }

  /// <summary>
  /// Takes the same constructor arguments as the Android agent so either can be returned by create,
  /// but it only logs at debug level.
  /// </summary>
  public class SweetPricingNoOp : ISweetPricing {
    readonly ILog log;
    public AppKey key { get; }
    public IDictionary<string, string> traits { get; }

    public SweetPricingNoOp(ILog log, AppKey key, IDictionary<string, string> traits) {
      this.log = log;
      this.key = key;
      this.traits = traits;
    }

    public Future<Variant> fetch(StoreId id) {
      if (log.isDebug()) log.debug($"#fetch({id})");
      // The Future never completes, so anything waiting for a variant keeps waiting instead of
      // getting an error.
      return Future<Variant>.unfulfilled;
    }

    public void trackViewStore(Variant variant, IEnumerable<Properties> productsList) {
      if (log.isDebug()) log.debug($"#trackViewStore({variant}, {productsList.mkStringEnum()})");
    }

    public void trackPurchase(SPSku sku, string inappPurchaseData, string inappSignature) {
      if (log.isDebug()) log.debug($"#trackPurchase({sku}, {inappPurchaseData}, {inappSignature})");
    }
  }

  /// <summary>
  /// Equality is ordinal string equality on key; a default AppKey has a null key, hashes to 0 and
  /// equals any other AppKey whose key is null.
  /// </summary>
  public struct AppKey : IEquatable<AppKey> {
    /** The key */
    public readonly string key;

    public AppKey(string key) {
      this.key = key;
    }
    public bool Equals(AppKey other) {
      return string.Equals(key, other.key);
    }

    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj)) return false;
      return obj is AppKey && Equals((AppKey) obj);
    }

    public override int GetHashCode() {
      return key != null ? key.GetHashCode() : 0;
    }

    public static bool operator ==(AppKey left, AppKey right) {
      return left.Equals(right);
    }

    public static bool operator !=(AppKey left, AppKey right) {
      return !left.Equals(right);
    }
    public override string ToString() => $"{nameof(AppKey)}({key})";
  }
  
  /// <summary>
  /// Equality is by the int id, and the id itself is the hash, e.g. new StoreId(7) hashes to 7.
  /// </summary>
  public struct StoreId : IEquatable<StoreId> {
    public readonly int id;

    public StoreId(int id) {
      this.id = id;
    }
    public bool Equals(StoreId other) {
      return id == other.id;
    }

    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj)) return false;
      // Only boxed StoreId values pass the type test, so a ProductId with the same id is unequal.
      return obj is StoreId && Equals((StoreId) obj);
    }

    public override int GetHashCode() {
      return id;
    }

    public static bool operator ==(StoreId left, StoreId right) {
      return left.Equals(right);
    }

    public static bool operator !=(StoreId left, StoreId right) {
      return !left.Equals(right);
    }
    public override string ToString() => $"{nameof(StoreId)}({id})";
  }

  /// <summary>
  /// Same int-backed pattern as StoreId; as a separate type, a ProductId cannot be passed where a
  /// StoreId is expected.
  /// </summary>
  public struct ProductId : IEquatable<ProductId> {
    public readonly int id;

    public ProductId(int id) {
      this.id = id;
    }
    public bool Equals(ProductId other) {
      return id == other.id;
    }

    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj)) return false;
      return obj is ProductId && Equals((ProductId) obj);
    }

    public override int GetHashCode() {
      return id;
    }

    public static bool operator ==(ProductId left, ProductId right) {
      return left.Equals(right);
    }

    public static bool operator !=(ProductId left, ProductId right) {
      return !left.Equals(right);
    }
    public override string ToString() => $"{nameof(ProductId)}({id})";
  }

  /// <summary>
  /// Wraps the SKU string the variant chooses; equality follows the string, and a null SKU hashes
  /// to 0.
  /// </summary>
  public struct SPSku : IEquatable<SPSku> {
    public readonly string sku;

    public SPSku(string sku) {
      this.sku = sku;
    }
    public bool Equals(SPSku other) {
      return string.Equals(sku, other.sku);
    }

    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj)) return false;
      return obj is SPSku && Equals((SPSku) obj);
    }

    public override int GetHashCode() {
      return sku != null ? sku.GetHashCode() : 0;
    }

    public static bool operator ==(SPSku left, SPSku right) {
      return left.Equals(right);
    }

    public static bool operator !=(SPSku left, SPSku right) {
      return !left.Equals(right);
    }

    public override string ToString() => $"{nameof(SPSku)}({sku})";
  }

  /// <summary>
  /// Pairs a store SKU string with an optional pricing SKU and defines no equality of its own;
  /// ToString prints both fields.
  /// </summary>
  public struct StoreAndSPSkus {
    public readonly Option<SPSku> sweetPricing;
    public readonly string store;

    public StoreAndSPSkus(Option<SPSku> sweetPricing, string store) {
      this.sweetPricing = sweetPricing;
      this.store = store;
    }

    public override string ToString() => $"{nameof(StoreAndSPSkus)}[{nameof(store)}: {store}, {nameof(sweetPricing)}: {sweetPricing}]";
  }
}
