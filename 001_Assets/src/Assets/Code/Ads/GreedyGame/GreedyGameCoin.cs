using System;
using System.Collections.Immutable;
using com.beltelor.TLPLib.Data;
using com.beltelor.TLPLib.Extensions;
using com.beltelor.TLPLib.Functional;
using UnityEngine;

namespace Assets.Code.Ads.GreedyGame {
  public class GreedyGameCoin : GreedyGameNativeAd {
    /// <summary>
    /// Static and shared by all coins; it stays empty until some other code assigns it.
    /// </summary>
    [NonSerialized] public static ImmutableList<Texture2D> textures = ImmutableList<Texture2D>.Empty;

    public override System.Collections.Generic.IList<Texture2D> textureSource => textures;
  }
}
