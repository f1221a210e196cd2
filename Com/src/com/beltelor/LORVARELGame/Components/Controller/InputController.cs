/*
 * Holds one shared set of InControl player actions, created once, for code to bind and read.
 */
using InControl;

namespace com.beltelor.LORVARELGame.Components.Controller {
  /// <summary>The game controller's actions.</summary>
  public static class InputController {
    public class PlayerActions {
      /// <summary>Fire.</summary>
      public readonly PlayerAction x = new PlayerAction();
    }

    public static readonly PlayerActions playerActions = new PlayerActions();
  }
}
