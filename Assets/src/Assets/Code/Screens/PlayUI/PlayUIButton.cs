using System.Linq;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace Assets.Code.Screens.PlayUI {
  /// <summary>
  /// A play button: down while UI actions are active and one of its objects is pressed, one of its
  /// controller actions is, or one of its keys is held.
  /// </summary>
  public class PlayUIButton {
    readonly UIClickForwarder[] buttons;
    readonly InControl.PlayerAction[] controllerActions;
    readonly KeyCode[] keys;
    public readonly Fn<bool> actionsActive;

    public PlayUIButton(
      MonoBehaviour owner, GameObject[] buttons, InControl.PlayerAction[] controllerActions, KeyCode[] keys,
      Fn<bool> actionsActive
    ) {
      this.buttons = buttons.Select(b => b.EnsureComponent<UIClickForwarder>()).ToArray();
      this.controllerActions = controllerActions;
      this.keys = keys ?? new KeyCode[0];
      this.actionsActive = actionsActive;
    }

    public bool isDown => actionsActive() && (
      buttons.Any(b => b.isPressed) || controllerActions.Any(a => a.IsPressed) || keys.Any(Input.GetKey)
    );
  }
}
