// Stand-in for Unity's script base classes and coroutines; messages (Awake, Update, ...) are called by name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
  /// <summary>A component that can be enabled.</summary>
  public class Behaviour : Component {
    bool on = true;
    [NonSerialized] internal bool awoken, started, live;

    public bool enabled { get => on; set { if (on != value) { on = value; sync(); } } }

    /// <summary>Awake once its object is active, then OnEnable/OnDisable as active-and-enabled changes.</summary>
    internal void sync() {
      if (destroyed) return;
      var active = go.activeInHierarchy;
      if (active && !awoken) {
        awoken = true;
        send(this, "Awake");
        if (destroyed) return;
      }
      if (!active) (this as MonoBehaviour)?.StopAllCoroutines();
      if (live == (active && on)) return;
      live = !live;
      send(this, live ? "OnEnable" : "OnDisable");
    }

    internal override void end() { if (live) { live = false; send(this, "OnDisable"); } }
  }

  /// <summary>Base of game scripts.</summary>
  public class MonoBehaviour : Behaviour {
    internal readonly List<Coroutine> running = new List<Coroutine>();

    /// <summary>Runs the first step now, the rest in later frames; null if the object is inactive, as in Unity.</summary>
    public Coroutine StartCoroutine(IEnumerator routine) {
      if (!go.activeInHierarchy) return null;
      var c = new Coroutine(this, routine);
      running.Add(c);
      Coroutine.all.Add(c);
      c.step();
      return c;
    }
    public void StopCoroutine(Coroutine routine) => routine?.stop();
    public void StopAllCoroutines() { foreach (var c in running.ToArray()) c.stop(); }

    internal override void end() {
      base.end();
      StopAllCoroutines();
      if (awoken) send(this, "OnDestroy");
    }
  }

  /// <summary>A data asset.</summary>
  public class ScriptableObject : Object {
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    public static ScriptableObject CreateInstance(Type type) {
      var o = (ScriptableObject)create(type);
      send(o, "Awake");
      send(o, "OnEnable");
      return o;
    }
  }

  /// <summary>A running coroutine: a stack of nested enumerators, stepped once a frame.</summary>
  public sealed class Coroutine {
    internal static readonly List<Coroutine> all = new List<Coroutine>();
    readonly MonoBehaviour owner;
    readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    double resumeAt;
    Coroutine awaited;
    internal bool done;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

    internal void stop() {
      done = true;
      owner.running.Remove(this);
      all.Remove(this);
    }

    /// <summary>Runs until the next yield that waits: null (a frame), WaitForSeconds, or an unfinished Coroutine.</summary>
    internal void step() {
      while (!done) {
        if (awaited != null && !awaited.done || Time.now < resumeAt) return;
        awaited = null;
        if (stack.Count == 0) { stop(); return; }
        var e = stack.Peek();
        if (!e.MoveNext()) { stack.Pop(); continue; }
        switch (e.Current) {
          case IEnumerator nested: stack.Push(nested); break;
          case Coroutine other: awaited = other; break;
          case WaitForSeconds w: resumeAt = Time.now + w.seconds; return;
          default: return;
        }
      }
    }
  }

  /// <summary>Yielded from a coroutine: resumes after that much scaled time.</summary>
  public sealed class WaitForSeconds {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }
}
