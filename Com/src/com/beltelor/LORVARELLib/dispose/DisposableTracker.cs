using System;
using System.Collections.Generic;

namespace com.beltelor.LORVARELLib.dispose {
  public interface IDisposableTracker {
    void track(IDisposable a);
  }

  /// <summary>Disposes everything it tracks when it is disposed.</summary>
  public class DisposableTracker : IDisposableTracker, IDisposable {
    readonly List<IDisposable> tracked = new List<IDisposable>();

    public void track(IDisposable a) => tracked.Add(a);

    public void Dispose() {
      var all = tracked.ToArray();
      tracked.Clear();
      foreach (var a in all) a.Dispose();
    }
  }

  /// <summary>Tracks nothing: what is handed to it lives until it is disposed by hand.</summary>
  public class NoOpDisposableTracker : IDisposableTracker {
    public static readonly IDisposableTracker instance = new NoOpDisposableTracker();
    public void track(IDisposable a) {}
  }

  /// <summary>For subscriptions that are meant to live as long as the application.</summary>
  public static class NeverDisposeDisposableTracker {
    public static readonly IDisposableTracker instance = NoOpDisposableTracker.instance;
  }
}
