using UnityEngine;

namespace com.beltelor.LORVARELLib.Utilities {
  /// <summary>A UI outline effect; the UI renderer draws its graphic's outline in effectColor.</summary>
  public class SuperOutline : MonoBehaviour {
    public Color effectColor = new Color(0, 0, 0, .5f);
  }
}
