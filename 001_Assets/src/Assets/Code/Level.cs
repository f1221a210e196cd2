using UnityEngine;

namespace Assets.Code {
  /// <summary>The level being played, with the world part its objects take their looks from.</summary>
  public class Level : MonoBehaviour {
    public static Level instance;

    [SerializeField] WorldBindingLevelPart _worldBindingLp;
    public WorldBindingLevelPart worldBindingLp => _worldBindingLp;

    void Awake() => instance = this;
  }
}
