/*
 * Holds small value types used across the library: read-only and writable value interfaces, a
 * duration, a seeded generator with a float range that draws from it, a URL, an error message, a
 * prefab reference, a set of enabled instances and a price. Rng is a struct whose methods advance
 * its own seed. Callers who keep one must hold it in a variable or pass it by ref, or their draws
 * repeat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Data {
  public interface Val<out A> {
    A value { get; }
  }

  public interface Ref<A> : Val<A> {
    new A value { get; set; }
  }

  [Serializable]
  public struct Duration {
    [SerializeField] int _millis;
    public Duration(int millis) { _millis = millis; }
    public int millis => _millis;
    public float seconds => _millis / 1000f;
    public override string ToString() => $"{seconds}s";
  }

  public static class DurationExts {
    /// <summary>
    /// Whole seconds only: 3.seconds() gives 3000 millis, which prints as 3s.
    /// </summary>
    public static Duration seconds(this int n) => new Duration(n * 1000);
  }

  /// <summary>A small seeded random generator (xorshift); its methods advance the given state.</summary>
  public struct Rng {
    public ulong seed;
    /// <summary>
    /// A xorshift state of zero stays zero forever, so a zero seed is swapped for a fixed nonzero
    /// one.
    /// </summary>
    public Rng(ulong seed) { this.seed = seed == 0 ? 0x9E3779B97F4A7C15UL : seed; }

    public static Rng now => new Rng((ulong) DateTime.Now.Ticks);

    /// <summary>A value in [0, max).</summary>
    public int nextInt(int max) {
      // Three shift-xor steps scramble the state, and the new state taken modulo max is the
      // result. max must be positive, since zero makes the modulo throw.
      seed ^= seed << 13;
      seed ^= seed >> 7;
      seed ^= seed << 17;
      return (int) (seed % (ulong) max);
    }

    /// <summary>
    /// 1 &lt;&lt; 24 (16777216) steps fit a float's mantissa exactly, so the result lies in [0, 1);
    /// a draw of 8388608 gives 0.5.
    /// </summary>
    public float nextFloat() => nextInt(1 << 24) / (float) (1 << 24);
  }

  [Serializable]
  public struct FRange {
    public float from, to;
    public FRange(float from, float to) { this.from = from; this.to = to; }

    /// <summary>
    /// Every FRange shares this one generator. Each read of random advances it in place, because it
    /// is a non-readonly static field.
    /// </summary>
    static Rng rng = Rng.now;
    /// <summary>A uniform value between from and to.</summary>
    public float random => from + (to - from) * rng.nextFloat();
  }

  public static class FRangeExts {
    /// <summary>Where value lies in the range, as 0 to 1; an empty range divides by zero.</summary>
    public static float remap01(this float value, FRange range) => (value - range.from) / (range.to - range.from);
  }

  [Serializable]
  public struct Url : IEquatable<Url> {
    [SerializeField] string url;
    public Url(string url) { this.url = url; }
    public static explicit operator string(Url u) => u.url;
    public bool Equals(Url other) => url == other.url;
    public override bool Equals(object obj) => obj is Url && Equals((Url) obj);
    public override int GetHashCode() => url?.GetHashCode() ?? 0;
  }

  public class ErrorMsg {
    public readonly string message;
    public readonly UnityEngine.Object context;
    public ErrorMsg(string message, UnityEngine.Object context = null) { this.message = message; this.context = context; }
    public override string ToString() => $"ErrorMsg({message})";
  }

  /// <summary>A serializable reference to a component prefab.</summary>
  [Serializable]
  public class TagPrefab<A> where A : Component {
    [SerializeField] A _prefab;
    public A prefab => _prefab;
  }

  /// <summary>The instances that are enabled now.</summary>
  public class ActiveInstanceTracker<A> {
    /// <summary>
    /// Being a set, enabling twice adds once, and disabling an absent instance does nothing; active
    /// is the live set, not a copy.
    /// </summary>
    readonly HashSet<A> _active = new HashSet<A>();
    public IEnumerable<A> active => _active;
    public void onEnable(A a) => _active.Add(a);
    public void onDisable(A a) => _active.Remove(a);
  }

  public struct Price : IEquatable<Price> {
    public readonly int cents;
    public Price(int cents) { this.cents = cents; }
    public bool Equals(Price other) => cents == other.cents;
    public override bool Equals(object obj) => obj is Price && Equals((Price) obj);
    public override int GetHashCode() => cents;
    public override string ToString() => $"Price({cents})";
  }
}
