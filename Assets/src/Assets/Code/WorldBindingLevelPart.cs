/*
 * Stores assets under designer-chosen type names as serialized arrays of name–value entries,
 * because Unity does not serialize dictionaries, and turns each array into a dictionary whenever
 * it is read. Four kinds of asset are kept this way: sprites, Ferr2D terrain materials, sounds and
 * prefabs with a scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.modules.module_sounds;
using UnityEngine;

namespace Assets.Code {
  /// <summary>
  /// The assets of one part of a world's levels that the asset swappers pick from, listed under
  /// designer-chosen type names.
  /// </summary>
  public class WorldBindingLevelPart : ScriptableObject {
    /// <summary>
    /// These wrapper structs let an array be an entry's value, because Unity does not serialize an
    /// array of arrays directly.
    /// </summary>
    [Serializable] public struct SpriteArray { public Sprite[] array; }
    [Serializable] public struct Ferr2DMatArray { public Ferr2DT_TerrainMaterial[] array; }
    [Serializable] public struct SoundInfoArray { public SoundInfo[] array; }
    [Serializable] public struct PrefabAndScaleArray { public PrefabAndScale[] array; }

    [Serializable]
    public struct PrefabAndScale {
      public GameObject prefab;
      public Vector3 scale;

      /// <summary>Makes the prefab under parent, at its scale.</summary>
      public GameObject instantiate(Transform parent) {
        // Passing false keeps the prefab's local position and rotation relative to parent, not its
        // world position.
        var go = Instantiate(prefab, parent, false);
        // This replaces the prefab's own local scale.
        go.transform.localScale = scale;
        return go;
      }
    }

    /// <summary>One serialized dictionary entry.</summary>
    [Serializable]
    public struct Entry<A> {
      /// <summary>
      /// This is the dictionary key. ToDictionary throws if two entries of one array share it or if
      /// it is null.
      /// </summary>
      public string type;
      public A value;
    }

    [SerializeField] Entry<SpriteArray>[] sprites = new Entry<SpriteArray>[0];
    [SerializeField] Entry<Ferr2DMatArray>[] ferrMats = new Entry<Ferr2DMatArray>[0];
    [SerializeField] Entry<SoundInfoArray>[] soundInfos = new Entry<SoundInfoArray>[0];
    [SerializeField] Entry<PrefabAndScaleArray>[] prefabsWithScale = new Entry<PrefabAndScaleArray>[0];

    /// <summary>
    /// Each call builds a new dictionary. Edits to the result never reach the serialized arrays,
    /// and every read costs one pass over the entries.
    /// </summary>
    static IDictionary<string, A> dict<A>(Entry<A>[] entries) => entries.ToDictionary(e => e.type, e => e.value);

    public IDictionary<string, SpriteArray> assetSwapSprites => dict(sprites);
    public IDictionary<string, Ferr2DMatArray> assetSwapFerrMat => dict(ferrMats);
    public IDictionary<string, SoundInfoArray> assetSwapSoundInfo => dict(soundInfos);
    public IDictionary<string, PrefabAndScaleArray> assetSwapPrefabsWithScale => dict(prefabsWithScale);
  }
}
