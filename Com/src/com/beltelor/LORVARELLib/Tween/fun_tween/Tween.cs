using System.Collections.Generic;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Tween.fun_tween {
  /// <summary>Maps the share of a tween's time passed, 0 to 1, to its progress.</summary>
  public delegate float Ease(float t);

  public static class Eases {
    public static readonly Ease
      quadOut = t => -t * (t - 2),
      quadInOut = t => t < .5f ? 2 * t * t : -1 + (4 - 2 * t) * t,
      sineIn = t => 1 - Mathf.Cos(t * Mathf.PI / 2),
      circularIn = t => 1 - Mathf.Sqrt(1 - t * t),
      backOut = t => { t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1; };
  }

  /// <summary>Something placed on a timeline: it has a duration and shows its state at a time.</summary>
  public interface TweenTimelineElement {
    float duration { get; }
    /// <summary>Playback moved from previousTime to time, both relative to the element's start.</summary>
    void setTime(float previousTime, float time);
  }

  /// <summary>Sets a value from start to end, eased, over its duration.</summary>
  public class Tweener : TweenTimelineElement {
    readonly Ease ease;
    readonly Act<float> apply;
    public float duration { get; }

    public Tweener(Ease ease, float duration, Act<float> apply) {
      this.ease = ease;
      this.duration = duration;
      this.apply = apply;
    }

    public void setTime(float previousTime, float time) =>
      apply(ease(duration <= 0 ? 1 : Mathf.Clamp01(time / duration)));

    static Vector3 lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

    /// <summary>Moves the world position from where it is when the tween is made.</summary>
    public static Tweener tweenPosition(Transform t, Vector3 end, Ease ease, float duration) =>
      tweenPosition(t, t.position, end, ease, duration);
    public static Tweener tweenPosition(Transform t, Vector3 start, Vector3 end, Ease ease, float duration) =>
      new Tweener(ease, duration, p => t.position = lerp(start, end, p));

    public static Tweener tweenScale(Transform t, Vector3 from, Vector3 to, Ease ease, float duration) =>
      new Tweener(ease, duration, p => t.localScale = lerp(from, to, p));
    /// <summary>From the given scale to the scale the transform has when the tween is made.</summary>
    public static Tweener tweenScaleFrom(Transform t, Vector3 from, Ease ease, float duration) =>
      tweenScale(t, from, t.localScale, ease, duration);
    /// <summary>From the scale when the tween is made to that scale multiplied by v.</summary>
    public static Tweener tweenScaleRelative(Transform t, Vector3 v, Ease ease, float duration) {
      var s = t.localScale;
      return tweenScale(t, s, new Vector3(s.x * v.x, s.y * v.y, s.z * v.z), ease, duration);
    }

    public static Tweener tweenColorAlpha(UnityEngine.UI.Graphic g, float from, float to, Ease ease, float duration) =>
      new Tweener(ease, duration, p => {
        var c = g.color;
        g.color = new Color(c.r, c.g, c.b, from + (to - from) * p);
      });
  }

  /// <summary>Runs f when playback passes its place on the timeline.</summary>
  public class TweenCallback : TweenTimelineElement {
    readonly Act<Unit> f;
    public TweenCallback(Act<Unit> f) { this.f = f; }
    public float duration => 0;
    public void setTime(float previousTime, float time) { if (previousTime < 0 && time >= 0) f(F.unit); }
  }

  /// <summary>Elements placed at absolute times; its duration ends with the last element.</summary>
  public class TweenTimeline : TweenTimelineElement {
    readonly List<Tpl<float, TweenTimelineElement>> elements;
    public float duration { get; }

    TweenTimeline(List<Tpl<float, TweenTimelineElement>> elements, float duration) {
      this.elements = elements;
      this.duration = duration;
    }

    /// <summary>Every element that playback touched between the two times sees the move.</summary>
    public void setTime(float previousTime, float time) {
      foreach (var e in elements) {
        var start = e._1;
        if (previousTime < start + e._2.duration && time >= start)
          e._2.setTime(previousTime - start, Mathf.Clamp(time - start, 0, e._2.duration));
      }
    }

    public static Builder parallel(params TweenTimelineElement[] elements) => parallelEnumerable(elements);

    public static Builder parallelEnumerable(IEnumerable<TweenTimelineElement> elements) {
      var b = Builder.create();
      foreach (var e in elements) b.insert(0, e);
      return b;
    }

    public class Builder {
      readonly List<Tpl<float, TweenTimelineElement>> elements = new List<Tpl<float, TweenTimelineElement>>();
      float duration;

      public static Builder create() => new Builder();

      /// <summary>Places e at the absolute time at.</summary>
      public Builder insert(float at, TweenTimelineElement e) {
        elements.Add(F.t(at, e));
        duration = Mathf.Max(duration, at + e.duration);
        return this;
      }

      /// <summary>Places e after the current end.</summary>
      public Builder append(TweenTimelineElement e) => insert(duration, e);

      public TweenTimeline build() => new TweenTimeline(elements, duration);
    }
  }

  public enum TweenTime : byte { OnUpdate, OnUpdateUnscaled }

  /// <summary>Plays an element on the frame loop, on scaled or unscaled time.</summary>
  public class TweenManager {
    readonly TweenTimelineElement element;
    readonly TweenTime time;
    readonly Subject<Unit> _onEnd = new Subject<Unit>();
    Concurrent.Coroutine playing;

    public TweenManager(TweenTimelineElement element, TweenTime time) {
      this.element = element;
      this.time = time;
    }

    /// <summary>Emits when playback reaches the end, on a frame (never inside play, even for no duration).</summary>
    public IObservable<Unit> onEnd => _onEnd;

    /// <summary>Plays from the start, showing the start state at once.</summary>
    public TweenManager play() {
      playing?.stop();
      var t = 0f;
      element.setTime(-1, 0);
      playing = ASync.EveryFrame(() => {
        var previous = t;
        t = Mathf.Min(t + (time == TweenTime.OnUpdate ? Time.deltaTime : Time.unscaledDeltaTime), element.duration);
        element.setTime(previous, t);
        if (t < element.duration) return true;
        _onEnd.push(F.unit);
        return false;
      });
      return this;
    }
  }

  public static class TweenManagerExts {
    public static TweenManager managed(this TweenTimelineElement e, TweenTime time = TweenTime.OnUpdate) =>
      new TweenManager(e, time);
  }
}
