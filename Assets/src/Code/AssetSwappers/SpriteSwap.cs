/*
 * Replaces this object's look using the current level part's tables for its type key. A non-empty
 * prefab list is used first: it hides the sprite renderer and spawns a random prefab child.
 * Otherwise it assigns a random sprite from the sprite list. If neither list has entries, an error
 * is logged and the sprite is left as is.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Code;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Logger;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Rendering;

namespace Code.AssetSwappers {
  [RequireComponent(typeof(SpriteRenderer))]
  public class SpriteSwap : SwapBase, AdvancedInspector.IInspectorRunning {
    protected override List<string> getPossibleTypes(WorldBindingLevelPart lp) =>
      lp.assetSwapSprites.Keys.Concat(lp.assetSwapPrefabsWithScale.Keys).ToList();

    protected override void awake(WorldBindingLevelPart lp) {
      var spriteRenderer = GetComponent<SpriteRenderer>();
      // The prefab table wins when both tables have non-empty entries for the same key.
      if (lp.assetSwapPrefabsWithScale.TryGetValue(type, out var prefabs) && prefabs.array.Length > 0) {
        spriteRenderer.enabled = false;
        var go = prefabs.array.random().get.instantiate(transform);
        // The SortingGroup takes the renderer's sorting layer and order, so the spawned prefab
        // draws where the hidden sprite would have.
        var sr = go.EnsureComponent<SortingGroup>();
        sr.sortingOrder = spriteRenderer.sortingOrder;
        sr.sortingLayerID = spriteRenderer.sortingLayerID;
      }
      else if (lp.assetSwapSprites.TryGetValue(type, out var spriteArr) && spriteArr.array.Length > 0) {
        spriteRenderer.sprite = spriteArr.array.random().get;
      }
      else Log.d.error($"[{typeName}] Type \"{type}\" is empty");
    }

    protected override string typeName => "SpriteSwap";

    /// <summary>
    /// Empty header and footer hooks of the inspector interface.
    /// </summary>
    public void OnHeaderGUI() { }

    public void OnFooterGUI() { }
  }
}
