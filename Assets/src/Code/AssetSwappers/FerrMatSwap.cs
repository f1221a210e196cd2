/*
 * Gives a Ferr2D path terrain a material chosen at random from the current level part's list for
 * this object's type key. SwapBaseSimple does the lookup and random pick, and this class supplies
 * the table, unwraps the array and applies the chosen material.
 */
using System.Collections.Generic;
using Assets.Code;
using JetBrains.Annotations;
using UnityEngine;

namespace Code.AssetSwappers {
  [RequireComponent(typeof(Ferr2DT_PathTerrain))]
  public class FerrMatSwap : SwapBaseSimple<WorldBindingLevelPart.Ferr2DMatArray, Ferr2DT_TerrainMaterial> {
    protected override IDictionary<string, WorldBindingLevelPart.Ferr2DMatArray> extract(WorldBindingLevelPart lp) =>
      lp.assetSwapFerrMat;

    /// <summary>
    /// Unwraps the serialized array wrapper so the base class can pick one element at random.
    /// </summary>
    protected override Ferr2DT_TerrainMaterial[] extract(WorldBindingLevelPart.Ferr2DMatArray arrayStruct) => arrayStruct.array;

    protected override void awake(Ferr2DT_TerrainMaterial element) {
      // Runs once during Awake through SwapBaseSimple, using the terrain that RequireComponent
      // keeps on this object.
      GetComponent<Ferr2DT_PathTerrain>().ForceMaterial(element, false, false);
    }
    protected override string typeName => "FerrMatSwap";
  }
}
