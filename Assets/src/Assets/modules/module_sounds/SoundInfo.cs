/*
 * Pairs a clip with a volume from 0 to 1, and plays it once at the world origin through a
 * temporary audio source.
 */
using System;
using UnityEngine;

namespace Assets.modules.module_sounds {
  /// <summary>A sound clip with its volume.</summary>
  [Serializable]
  public class SoundInfo {
    [SerializeField] AudioClip clip;
    [SerializeField, Range(0, 1)] float volume = 1;

    public SoundInfo(AudioClip clip, float volume) {
      this.clip = clip;
      this.volume = volume;
    }

    public void play() => AudioSource.PlayClipAtPoint(clip, Vector3.zero, volume);
  }
}
