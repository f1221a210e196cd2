/*
 * Generic swap for level-part tables that map a key to a wrapper around an element array. The
 * first extract overload picks the table, the second unwraps the array, and awake(Element) applies
 * one randomly chosen element. A missing key and an empty array each log their own error and apply
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Code;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Logger;
using JetBrains.Annotations;
using UnityEngine;

namespace Code.AssetSwappers {
  public abstract class SwapBaseSimple<ElementArrayStruct, Element> : SwapBase {
    protected abstract IDictionary<string, ElementArrayStruct> extract(WorldBindingLevelPart lp);
    protected abstract Element[] extract(ElementArrayStruct arrayStruct);

    protected abstract void awake(Element element);

    /// <summary>
    /// Applies exactly one element per Awake, or none if the lookup fails.
    /// </summary>
    protected override void awake(WorldBindingLevelPart lp) {
      if (extract(lp).TryGetValue(type, out var arrayStruct)) {
        var array = extract(arrayStruct);
        // valueOut is false when the array has no elements, so an empty array ends up in the "is
        // empty" error.
        if (array.random().valueOut(out var element)) awake(element);
        else Log.d.error($"[{typeName}] Type \"{type}\" is empty");
      }
      else Log.d.error($"[{typeName}] Type \"{type}\" does not exist in current Level Part");
    }

    /// <summary>
    /// The table's keys only; keys with empty arrays are included.
    /// </summary>
    protected override List<string> getPossibleTypes(WorldBindingLevelPart lp) => extract(lp).Keys.ToList();
  }
}
