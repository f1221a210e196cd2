/*
 * Thin bindings over the Java Traits and Variant classes used by the pricing bridge. Traits is a
 * ValueMap whose put forwards key/value pairs to the Java object, and Variant answers which SKU to
 * use for a product.
 */
using com.beltelor.LORVARELLib.Android;
using com.beltelor.LORVARELLib.Android.Bindings;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using UnityEngine;

namespace com.beltelor.LORVARELGame.sweet_pricing.bindings.com.sweetpricing.dynamicpricing {
  public class ValueMap : Binding {
    public ValueMap(AndroidJavaObject java) : base(java) { }

    public void put(string key, object value) => java.cjo("put", key, value);
  }

  public class Traits : ValueMap {
    public Traits() : base(new AndroidJavaObject("com.sweetpricing.dynamicpricing.Traits")) { }
  }
  
  public class Variant : Binding, sweet_pricing.Variant {
    readonly ILog log;

    public Variant(ILog log, AndroidJavaObject java) : base(java) {
      this.log = log;
    }

    /// <summary>
    /// Each lookup is a synchronous Java call; with debug logging on, both the requested id and the
    /// chosen SKU are logged under the scope given at construction.
    /// </summary>
    public SPSku getProductSku(ProductId id) {
      if (log.isDebug()) log.debug($"#getProductSku({id})");
      // Always required to have some default; if this is returned, 
      // a default will be used.
      var r = new SPSku(java.Call<string>("getProductSku", id.id, "this_should_never_be_returned"));
      if (log.isDebug()) log.debug($"#getProductSku({id}) = {r}");
      return r;
    }
  }
}
