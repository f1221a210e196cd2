using System.Collections;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Threads;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Concurrent {
  /// <summary>A running coroutine of the library; disposing it stops it.</summary>
  public class Coroutine : System.IDisposable {
    readonly MonoBehaviour behaviour;
    readonly UnityEngine.Coroutine handle;
    public bool finished { get; private set; }

    public Coroutine(MonoBehaviour behaviour, IEnumerator enumerator) {
      this.behaviour = behaviour;
      handle = behaviour.StartCoroutine(run(enumerator));
    }

    IEnumerator run(IEnumerator enumerator) {
      yield return enumerator;
      finished = true;
    }

    public void stop() {
      if (!finished && behaviour && handle != null) behaviour.StopCoroutine(handle);
      finished = true;
    }

    public void Dispose() => stop();
  }

  /// <summary>The hidden behaviour that hosts the library's coroutines and app messages.</summary>
  public class ASyncHost : MonoBehaviour {
    void Update() {
      OnMainThread.onMainThreadUpdate();
      ASync.everyFrameSubject.push(F.unit);
    }

    void OnApplicationPause(bool paused) => ASync.onAppPauseSubject.push(paused);
  }

  public static class ASync {
    internal static readonly Subject<bool> onAppPauseSubject = new Subject<bool>();
    internal static readonly Subject<Unit> everyFrameSubject = new Subject<Unit>();
    static ASyncHost _host;

    /// <summary>Created on first use, and again if the engine destroyed it.</summary>
    public static ASyncHost host {
      get {
        if (!_host) {
          var go = new GameObject("LORVARELLib ASync host") {hideFlags = HideFlags.HideAndDontSave};
          Object.DontDestroyOnLoad(go);
          _host = go.AddComponent<ASyncHost>();
        }
        return _host;
      }
    }

    /// <summary>true on application pause, false on resume.</summary>
    public static IObservable<bool> onAppPause { get { _ = host; return onAppPauseSubject; } }
    public static IObservable<Unit> everyFrame { get { _ = host; return everyFrameSubject; } }

    /// <summary>Calls f each frame, starting with the next one, until it returns false.</summary>
    public static Coroutine EveryFrame(Fn<bool> f) => EveryFrame(host, f);
    public static Coroutine EveryFrame(MonoBehaviour behaviour, Fn<bool> f) =>
      new Coroutine(behaviour, frames(f));

    /// <summary>Calls f every given seconds of game time until it returns false.</summary>
    public static Coroutine EveryXSeconds(float seconds, MonoBehaviour behaviour, Fn<bool> f) =>
      new Coroutine(behaviour, periods(seconds, f));

    static IEnumerator frames(Fn<bool> f) {
      do yield return null; while (f());
    }

    static IEnumerator periods(float seconds, Fn<bool> f) {
      do yield return new WaitForSeconds(seconds); while (f());
    }
  }
}
