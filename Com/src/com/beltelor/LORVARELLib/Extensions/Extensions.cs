/*
 * Adds extension methods for lists and sequences, for strings, colors and vectors, and for
 * GameObjects, components and transforms. The random helpers draw from Rng: random on a list uses
 * one generator shared by the class, while the ref overloads advance the caller's own generator.
 * The Option-based helpers rely on Option's enumerator, so a foreach over a result runs once for
 * Some and not at all for None.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using com.beltelor.LORVARELLib.Collection;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Extensions {
  public static class CollectionExts {
    static Rng rng = Rng.now;

    /// <summary>A uniformly random element; None for an empty list.</summary>
    public static Option<A> random<A>(this IList<A> list) =>
      list.Count == 0 ? F.none<A>() : F.some(list[rng.nextInt(list.Count)]);

    /// <summary>
    /// Draws with the caller's generator through ref, so successive calls with the same variable
    /// give different indices.
    /// </summary>
    public static A random<A>(this NonEmpty<ImmutableArray<A>> ne, ref Rng rng) => ne.a[rng.nextInt(ne.a.Length)];

    /// <summary>Some when the index is in range.</summary>
    public static Option<A> get<A>(this IList<A> list, int index) =>
      index >= 0 && index < list.Count ? F.some(list[index]) : F.none<A>();

    /// <summary>The Some results of f, in order.</summary>
    public static IEnumerable<B> collect<A, B>(this IEnumerable<A> src, Fn<A, Option<B>> f) {
      foreach (var a in src) foreach (var b in f(a)) yield return b;
    }

    public static IEnumerable<B> collect<A, B>(this IEnumerable<A> src, Fn<A, int, Option<B>> f) {
      var idx = 0;
      // idx counts every element, kept or not: for x, y, z where y maps to None, z is passed index
      // 2.
      foreach (var a in src) foreach (var b in f(a, idx++)) yield return b;
    }

    public static Option<B> collectFirst<A, B>(this IEnumerable<A> src, Fn<A, Option<B>> f) {
      // Returns at the first Some, so later elements are not enumerated and f is not called on
      // them.
      foreach (var a in src) { var b = f(a); if (b.isSome) return b; }
      return F.none<B>();
    }

    /// <summary>
    /// pred(a).opt(a) turns a true test into Some(a) and a false one into None.
    /// </summary>
    public static Option<A> find<A>(this IEnumerable<A> src, Fn<A, bool> pred) => src.collectFirst(a => pred(a).opt(a));

    /// <summary>Up to count distinct elements in random order; all of them if there are fewer.</summary>
    public static IEnumerable<A> takeRandomly<A>(this IEnumerable<A> src, int count, ref Rng rng) {
      // Runs eagerly and copies the source at call time, because iterator methods cannot take ref
      // parameters; a count of zero or less returns an empty list.
      var left = src.ToList();
      var taken = new List<A>();
      while (taken.Count < count && left.Count > 0) {
        var idx = rng.nextInt(left.Count);
        taken.Add(left[idx]);
        // Removing each pick keeps the elements distinct: 5 elements and a count of 2 give two
        // draws, one from 5 and then one from 4.
        left.RemoveAt(idx);
      }
      return taken;
    }

    /// <summary>
    /// Uses each element's ToString: 1, 2, 3 give "[1, 2, 3]", and an empty source gives "[]".
    /// </summary>
    public static string mkStringEnum<A>(this IEnumerable<A> src) => "[" + string.Join(", ", src) + "]";
  }

  public static class UnityExts {
    /// <summary>
    /// Ordinal comparison compares character codes and skips culture-aware rules.
    /// </summary>
    public static bool StartsWithFast(this string s, string prefix, bool ignoreCase) =>
      s.StartsWith(prefix, ignoreCase ? System.StringComparison.OrdinalIgnoreCase : System.StringComparison.Ordinal);

    public static Color withAlpha(this Color c, float a) => new Color(c.r, c.g, c.b, a);
    public static Vector3 withX(this Vector3 v, float x) => new Vector3(x, v.y, v.z);
    public static Vector3 withY(this Vector3 v, float y) => new Vector3(v.x, y, v.z);

    public static A EnsureComponent<A>(this GameObject go) where A : Component => go.GetComponent<A>() ?? go.AddComponent<A>();

    public static Option<A> GetComponentInChildrenOption<A>(this Component c) where A : Component =>
      F.opt(c.GetComponentInChildren<A>());

    /// <summary>Local position zero, rotation identity and scale one.</summary>
    public static void Reset(this Transform t) {
      t.localPosition = Vector3.zero;
      t.localRotation = Quaternion.identity;
      t.localScale = Vector3.one;
    }

    /// <summary>Pointer clicks on the object, through its click forwarder.</summary>
    public static IObservable<Unit> uiClick(this GameObject go) => go.EnsureComponent<UIClickForwarder>().onClick;

    /// <summary>Shows the whole texture in place of the renderer's sprite.</summary>
    public static void replaceSpriteTexture(this SpriteRenderer sr, Texture2D texture) =>
      sr.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
  }
}
