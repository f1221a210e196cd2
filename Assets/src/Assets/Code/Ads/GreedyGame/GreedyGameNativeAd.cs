/*
 * Base behaviour that swaps a SpriteRenderer's texture for one picked at random from a list
 * supplied by a subclass. Awake only hands a callback to PlayScreen.onPlayScreenInitialized, so
 * the list is read when that callback runs, not during Awake. An empty list calls onNoTexture,
 * which by default deactivates the GameObject.
 */
using System.Collections.Generic;
using Assets.Code.Screens;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Logger;
using UnityEngine;

namespace Assets.Code.Ads.GreedyGame {
  public abstract class GreedyGameNativeAd : MonoBehaviour, IMB_Awake {
    [SerializeField] SpriteRenderer spriteToReplace;

    public abstract System.Collections.Generic.IList<Texture2D> textureSource { get; }

    public void Awake() {
      PlayScreen.onPlayScreenInitialized(ps => {
        var textureOpt = textureSource.random();
        if (textureOpt.isSome) {
          var texture = textureOpt.get;
          spriteToReplace.replaceSpriteTexture(texture);
          if (shouldLog) Log.d.verbose($"Replaced texture with {texture}");
        }
        else onNoTexture();
      });
    }

    protected virtual void onNoTexture() {
      gameObject.SetActive(false);
      if(shouldLog) log("No texture, disabling game object.");
    }

    protected bool shouldLog => Log.d.isVerbose();
    protected void log(object o) => Log.d.verbose($"[{nameof(GreedyGameNativeAd)}|{name}] {o}");
  }
}
