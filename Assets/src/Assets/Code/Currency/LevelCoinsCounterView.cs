using UnityEngine;

namespace Assets.Code.Currency {
  /// <summary>The coin counter shown during a level.</summary>
  public class LevelCoinsCounterView : MonoBehaviour {}
}
