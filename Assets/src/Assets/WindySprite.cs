using UnityEngine;

namespace Assets {
  /// <summary>Draws a sprite as a mesh whose vertex colours say how far each part sways in the wind.</summary>
  [RequireComponent(typeof(MeshFilter)), RequireComponent(typeof(MeshRenderer))]
  public class WindySprite : MonoBehaviour {
    public enum Type : byte { LINEAR, CIRCULAR }

    [SerializeField] Sprite sprite;
    [SerializeField] Type type;
    [SerializeField] byte shift;

    void Awake() {
      GetComponent<MeshFilter>().sharedMesh =
        WindySpriteHelper.getModifiedMesh(new WindySpriteHelper.WindySpriteData(sprite, type, shift), false);
      GetComponent<MeshRenderer>().sharedMaterial = WindySpriteHelper.getDefaultMaterial();
    }
  }
}
