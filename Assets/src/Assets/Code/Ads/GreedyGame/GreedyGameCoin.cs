/*
 * Gives GreedyGameNativeAd the static coin textures list. One texture is picked from it at random
 * on play-screen init, and the object is hidden when the list is empty.
 */
using System;
using System.Collections.Immutable;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace Assets.Code.Ads.GreedyGame {
  public class GreedyGameCoin : GreedyGameNativeAd {
    [NonSerialized] public static ImmutableList<Texture2D> textures = ImmutableList<Texture2D>.Empty;

    public override System.Collections.Generic.IList<Texture2D> textureSource => textures;
  }
}
