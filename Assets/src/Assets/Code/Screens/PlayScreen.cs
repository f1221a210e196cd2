using System.Collections.Generic;
using com.beltelor.LORVARELLib.Functional;

namespace Assets.Code.Screens {
  /// <summary>The gameplay screen; things that wait for it are called back once it is initialized.</summary>
  public class PlayScreen : ScreenBehaviour {
    /// <summary>Lets a weapon turn the driving controls off and on again.</summary>
    public delegate void EnableMovementControls(bool enable);

    static Option<PlayScreen> initialized;
    static readonly List<Act<PlayScreen>> waiting = new List<Act<PlayScreen>>();

    /// <summary>Calls back at once if a play screen that still lives is initialized, else when one is.</summary>
    public static void onPlayScreenInitialized(Act<PlayScreen> callback) {
      if (initialized.exists(ps => ps)) callback(initialized.get);
      else waiting.Add(callback);
    }

    public void init() {
      initialized = F.some(this);
      var all = waiting.ToArray();
      waiting.Clear();
      foreach (var callback in all) callback(this);
    }
  }
}
