// Stand-ins for third-party packages that can't be had here: DOTween Pro, InControl, Ferr2D, AdvancedInspector,
// Linq to GameObject.
using System;
using UnityEngine;

namespace DG.Tweening {
  /// <summary>A tween set up in the editor: here a playing flag and the scaled time it has played.</summary>
  public class DOTweenAnimation : MonoBehaviour {
    public bool isPlaying;
    public float elapsed;
    public void DOPlay() => isPlaying = true;
    public void DOPause() => isPlaying = false;
    public void DORestart(bool fromHere = false) { elapsed = 0; isPlaying = true; }
    void Update() { if (isPlaying) elapsed += Time.deltaTime; }
  }
}

namespace InControl {
  /// <summary>A bound input action; the host sets whether it is pressed.</summary>
  public class PlayerAction {
    public bool IsPressed { get; set; }
  }
}

/// <summary>A terrain material asset.</summary>
public class Ferr2DT_TerrainMaterial : ScriptableObject {}

/// <summary>A path terrain: ForceMaterial sets the material and counts full rebuilds.</summary>
public class Ferr2DT_PathTerrain : MonoBehaviour {
  public Ferr2DT_TerrainMaterial TerrainMaterial;
  public int fullRebuilds;
  public void ForceMaterial(Ferr2DT_TerrainMaterial material, bool aForceUpdate, bool aFullRebuild = true) {
    if (TerrainMaterial == material && !aForceUpdate) return;
    TerrainMaterial = material;
    if (aFullRebuild) fullRebuilds++;
  }
}

namespace AdvancedInspector {
  public enum HelpType { None, Info, Warning, Error }
  public class InspectAttribute : Attribute {}
  public class ReadOnlyAttribute : Attribute {}
  public class CreateDerivedAttribute : Attribute {}
  public class HelpAttribute : Attribute { public HelpAttribute(HelpType type, string message) {} }
  public class GroupAttribute : Attribute { public GroupAttribute(string name) {} }
  public interface IInspectorRunning { void OnHeaderGUI(); void OnFooterGUI(); }
  public interface IListAttribute {}
  public delegate void AdvancedInspectorForceRefresh(bool rebuild);
}

namespace Unity.Linq {
  /// <summary>Holds the namespace (nothing from it is called); an empty namespace would not reach other assemblies.</summary>
  internal static class GameObjectExtensions {}
}
