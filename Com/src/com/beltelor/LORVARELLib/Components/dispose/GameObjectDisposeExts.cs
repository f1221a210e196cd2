/*
 * Ties disposal to a GameObject's lifetime: asDisposableTracker finds or adds a
 * GameObjectDisposeTracker on the object and hands out its tracker, which OnDestroy then disposes.
 */
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Extensions;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Components.dispose {
  /// <summary>Disposes what it tracks when its GameObject is destroyed.</summary>
  public class GameObjectDisposeTracker : MonoBehaviour {
    public readonly DisposableTracker tracker = new DisposableTracker();
    void OnDestroy() => tracker.Dispose();
  }

  public static class GameObjectDisposeExts {
    public static IDisposableTracker asDisposableTracker(this GameObject go) =>
      go.EnsureComponent<GameObjectDisposeTracker>().tracker;
  }
}
