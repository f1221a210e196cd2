/*
 * Shows only the fog blocks whose level range contains the world's completed-level count, and sets
 * the scroll content width from the matching block. This re-runs on every change of that count.
 */
using System;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code.Screens.ScreenElements {
  internal class AdvancedMapFog : MonoBehaviour, IWorldBoundedScreenElement {
    [Serializable]
    internal class FogBlockData {
      public GameObject go;
      public int minLevel;
      public int maxLevel;
      public int scrollWidth;
    }

    public FogBlockData[] blockDatas;
    public RectTransform scrollContent;

    public void init(Models.WorldModel world) {
      world.levelsCompleted.subscribe(gameObject, level => {
        foreach(var blockData in blockDatas) {
          var active = level >= blockData.minLevel && level <= blockData.maxLevel;
          if (blockData.go) blockData.go.SetActive(active);
          if (active) {
            // When several blocks match, the last matching one in the array decides the width.
            // When none match, the width keeps its previous value.
            scrollContent.sizeDelta = new Vector2(blockData.scrollWidth, scrollContent.sizeDelta.y);
          }
        }
      });
    }
  }
}
