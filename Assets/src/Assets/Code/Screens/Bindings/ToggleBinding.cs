using UnityEngine;

namespace Assets.Code.Screens.Bindings {
  /// <summary>Switches a control between its enabled and disabled looks.</summary>
  public class ToggleBinding : MonoBehaviour {
    [SerializeField] GameObject[] enabledLook, disabledLook;

    public void setEnabled(bool enabled) {
      foreach (var go in enabledLook) go.SetActive(enabled);
      foreach (var go in disabledLook) go.SetActive(!enabled);
    }
  }
}
