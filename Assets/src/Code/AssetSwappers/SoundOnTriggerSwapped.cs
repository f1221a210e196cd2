/*
 * Picks a sound at random for this object's type key from the current level part during Awake. It
 * plays that sound the first time an object on the Body layer enters this trigger. Later entries
 * are ignored.
 */
using System.Collections.Generic;
using Assets.Code;
using Assets.modules.module_sounds;
using JetBrains.Annotations;
using UnityEngine;

namespace Code.AssetSwappers {
  public class SoundOnTriggerSwapped : SwapBaseSimple<WorldBindingLevelPart.SoundInfoArray, SoundInfo> {
    /// <summary>
    /// Set on the first qualifying entry and never cleared, so the sound plays at most once per
    /// component.
    /// </summary>
    private bool triggered;
    private SoundInfo soundInfo;

    public void OnTriggerEnter2D(Collider2D collision) {
      if (triggered) return;
      // Colliders on other layers neither play the sound nor use up the single trigger.
      if (collision.gameObject.layer == (int) com.beltelor.LORVARELLib.unity_setting_handles.Layers.Body) {
        triggered = true;
        soundInfo.play();
      }
    }

    protected override IDictionary<string, WorldBindingLevelPart.SoundInfoArray> extract(WorldBindingLevelPart lp) =>
      lp.assetSwapSoundInfo;

    protected override SoundInfo[] extract(WorldBindingLevelPart.SoundInfoArray arrayStruct) =>
      arrayStruct.array;

    protected override void awake(SoundInfo element) {
      // Only stores the choice; playback waits for the trigger.
      soundInfo = element;
    }

    protected override string typeName => "SoundOnTriggerSwapped";
  }
}
