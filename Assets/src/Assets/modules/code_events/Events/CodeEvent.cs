using System;

namespace Assets.modules.code_events.Events {
  /// <summary>A side effect that designers attach to game code; invoking it runs what is attached.</summary>
  [Serializable]
  public class CodeEvent {
    public static readonly CodeEvent[] empty = new CodeEvent[0];

    public event Action attached;
    public virtual void invoke() => attached?.Invoke();
  }

  public static class CodeEventExts {
    public static void invoke(this CodeEvent[] events) {
      foreach (var e in events) e.invoke();
    }
  }
}
