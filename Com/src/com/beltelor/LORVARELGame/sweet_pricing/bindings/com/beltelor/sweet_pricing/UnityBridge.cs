/*
 * Wraps the Java class com.beltelor.sweet_pricing.UnityBridge so C# can start it, fetch variants
 * and report store views and purchases. init calls the static Java init and wraps the returned
 * object, and each of the other methods forwards to a call on that object. Listener implements the
 * Java listener interface, and its onError and onSuccess callbacks pass their arguments to the
 * error and success delegates through invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELGame.sweet_pricing.bindings.com.sweetpricing.dynamicpricing;
using com.beltelor.LORVARELLib.Android;
using com.beltelor.LORVARELLib.Android.Ads;
using com.beltelor.LORVARELLib.Android.Bindings;
using com.beltelor.LORVARELLib.Android.Bindings.android.content;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Threads;
using UnityEngine;

namespace com.beltelor.LORVARELGame.sweet_pricing.bindings.com.beltelor.sweet_pricing {
  public class UnityBridge : Binding {
    static readonly AndroidJavaClass klass = 
      new AndroidJavaClass("com.beltelor.sweet_pricing.UnityBridge");

    /** Will not throw, may return null **/
    public static UnityBridge init(
      Context context, string apiKey, Traits traits
    ) => new UnityBridge(klass.csjo(
      "init", context.java, apiKey, traits.java
    ));

    private UnityBridge(AndroidJavaObject java) : base(java) { }

    /// <summary>
    /// The result arrives later through the listener, not as a return value.
    /// </summary>
    public void fetch(int storeId, Listener listener) => java.Call("fetch", storeId, listener);

    public void trackViewStore(sweetpricing.dynamicpricing.Variant variant, IEnumerable<Properties> productsList) {
      // Each price is converted from cents to major units, e.g. 499 cents becomes 4.99, and each
      // Java property object is made by a Java call on the bridge.
      var properties = (from p in productsList 
          select createProperties(p.currency, p.sku.sku, p.price.cents * 0.01)).ToArray();
      java.Call(
        "trackViewStore", 
        variant.java,
        properties
      );
      // The Java side keeps what it needs; our local references go now, not at finalization.
      foreach (var property in properties) property.Dispose();
    }

    public void trackPurchase(string sku, string inappPurchaseData, string inappSignature) => 
      java.Call("trackPurchase", sku, inappPurchaseData, inappSignature);
    
    public AndroidJavaObject createProperties(
      string currencyCode, string productId, Double price
    ) => java.Call<AndroidJavaObject>("createProperty", currencyCode, productId, price);

    public class Listener : BaseAdListener {
      static readonly AndroidJavaClass klass =
        new AndroidJavaClass("com.beltelor.sweet_pricing.ISweetPricingListener");

      public Listener() : base(klass) {}

      [JetBrains.Annotations.UsedImplicitly]
      void onError(string e) {
        // The delegate is read through a lambda only when the callback arrives, so handlers
        // attached after construction are still reached.
        invoke(() => error, e);
      }
      public Act<string> error;

      [JetBrains.Annotations.UsedImplicitly]
      void onSuccess(AndroidJavaObject variant) {
        invoke(() => success, variant);
      }
      public Act<AndroidJavaObject> success;
    }
  }
}
