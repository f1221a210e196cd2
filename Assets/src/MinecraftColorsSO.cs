using UnityEngine;

/// <summary>The colour of each upgrade level; levels past the last colour keep the last one.</summary>
public class MinecraftColorsSO : ScriptableObject {
  [SerializeField] Color[] upgradeColors;

  public Color upgradeColor(int levelIndex) => upgradeColors[Mathf.Min(levelIndex, upgradeColors.Length - 1)];
}
