/*
 * Shows a billboard texture picked at random from the static textures list once the play screen
 * initializes, using the GreedyGameNativeAd flow. When that list is empty, noFillMode decides
 * whether the object is hidden or keeps its default sprite.
 */
using System;
using System.Collections.Immutable;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using UnityEngine;

namespace Assets.Code.Ads.GreedyGame {
  public class GreedyGameBillboard : GreedyGameNativeAd {
    [NonSerialized] public static ImmutableList<Texture2D> textures = ImmutableList<Texture2D>.Empty;

    public override System.Collections.Generic.IList<Texture2D> textureSource => textures;

    [SerializeField] NoFillMode noFillMode;
    public enum NoFillMode {
      DisableGameObject, LeaveDefaultTexture
    }

    protected override void onNoTexture() {
      if (noFillMode == NoFillMode.DisableGameObject) base.onNoTexture();
      else if (shouldLog) log("No texture, leaving default for game object");
    }
  }
}
