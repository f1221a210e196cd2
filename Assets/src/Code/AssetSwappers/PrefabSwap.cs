/*
 * Instantiates, as a child of this object, a prefab-and-scale entry chosen at random from the
 * current level part's list for this object's type key. The base class resolves the key and picks
 * the entry.
 */
using System.Collections.Generic;
using Assets.Code;
using JetBrains.Annotations;
using UnityEngine;

namespace Code.AssetSwappers {
  public class PrefabSwap : SwapBaseSimple<WorldBindingLevelPart.PrefabAndScaleArray, WorldBindingLevelPart.PrefabAndScale> {
    protected override IDictionary<string, WorldBindingLevelPart.PrefabAndScaleArray> extract(WorldBindingLevelPart lp) =>
      lp.assetSwapPrefabsWithScale;

    protected override WorldBindingLevelPart.PrefabAndScale[] extract(WorldBindingLevelPart.PrefabAndScaleArray arrayStruct) =>
      arrayStruct.array;

    protected override void awake(WorldBindingLevelPart.PrefabAndScale element) {
      // The new instance is parented under this object's transform.
      element.instantiate(transform);
    }
    protected override string typeName => "PrefabSwap";
  }
}
