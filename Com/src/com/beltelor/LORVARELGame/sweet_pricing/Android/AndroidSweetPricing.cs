/*
 * Implements the pricing agent on Android by forwarding to a Java UnityBridge built once in the
 * constructor. The bridge gets the current activity, the app key and the traits copied into a Java
 * Traits map. fetch wraps the bridge's callback-based fetch in a Future that is completed on the
 * main thread with a wrapped Java variant. trackViewStore accepts only that Java-backed variant
 * type, and trackPurchase forwards the SKU string and the purchase data.
 */
using System.Collections.Generic;
using com.beltelor.LORVARELGame.Purchases.sweet_pricing;
using com.beltelor.LORVARELGame.sweet_pricing.bindings.com.sweetpricing.dynamicpricing;
using com.beltelor.LORVARELGame.sweet_pricing.bindings.com.beltelor.sweet_pricing;
using com.beltelor.LORVARELLib.Android;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Threads;

namespace com.beltelor.LORVARELGame.sweet_pricing.Android {
  public class AndroidSweetPricing : ISweetPricing {
    readonly ILog log;
    readonly UnityBridge bridge;
    public AppKey key { get; }
    public IDictionary<string, string> traits { get; }

    public AndroidSweetPricing(ILog log, AppKey key, IDictionary<string, string> traits) {
      this.log = log;
      this.key = key;
      this.traits = traits;
      if (log.isDebug()) log.debug($"{nameof(AndroidSweetPricing)}({key}, {traits.mkStringEnum()})");
      // Traits are copied entry by entry before init, so later changes to the dictionary do not
      // reach the Java map.
      var androidTraits = new Traits();
      foreach (var kv in traits) androidTraits.put(kv.Key, kv.Value);
      bridge = UnityBridge.init(AndroidActivity.current, key.key, androidTraits);
    }

    public Future<Variant> fetch(StoreId id) {
      if (log.isDebug()) log.debug($"#fetch({id})");
      // A new listener is made for each fetch, so concurrent fetches do not share callbacks.
      return Future<Variant>.async(promise => {
        var listener = new UnityBridge.Listener();
        listener.error += e => {
          // Timeout and unknown-host errors are dropped without logging; on any error the promise
          // is not completed, so the Future stays pending.
          if (!e.StartsWithFast("java.net.SocketTimeoutException", false) && // spotty internet
               !e.StartsWithFast("java.net.UnknownHostException", false))   // no internet
            log.error($"Error while fetching sweetpricing {id}, {e}");
        };
        // The Java callback is moved to the main thread before the promise completes; the variant
        // gets a logger scoped with the store id.
        listener.success += v => OnMainThread.run(() =>
          promise.complete(new bindings.com.sweetpricing.dynamicpricing.Variant(log.withScope(id + ">"), v))
        );
        bridge.fetch(id.id, listener);
      });
    }

    public void trackViewStore(Variant variant, IEnumerable<Properties> productsList) {
      if (log.isDebug()) log.debug($"#trackViewStore({variant}, {productsList.mkStringEnum()})");
      var androidVariant = variant as bindings.com.sweetpricing.dynamicpricing.Variant;
      // The loop runs at most once: a matching variant is tracked and the method returns, and
      // anything else falls through to the error.
      foreach (var aVariant in F.opt(androidVariant)) {
        bridge.trackViewStore(aVariant, productsList);
        return;
      }
      log.error($"Received variant {variant} is not a java variant!");
    }

    public void trackPurchase(
      SPSku sku, string inappPurchaseData, string inappSignature
    ) {
      if (log.isDebug()) log.debug($"#trackPurchase({sku}, {inappPurchaseData}, {inappSignature})");
      bridge.trackPurchase(sku.sku, inappPurchaseData, inappSignature);
    }
  }
}
