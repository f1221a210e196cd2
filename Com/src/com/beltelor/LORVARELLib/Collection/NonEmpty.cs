/*
 * Wraps a collection once it is known to be non-empty. toNonEmpty is the checking path, and it
 * gives None for an empty array.
 */
using System.Collections.Immutable;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Collection {
  /// <summary>A collection known to hold at least one element.</summary>
  public struct NonEmpty<A> {
    public readonly A a;
    public NonEmpty(A a) { this.a = a; }
    public override string ToString() => $"NonEmpty({a})";
  }

  public static class NonEmptyExts {
    /// <summary>
    /// IsDefaultOrEmpty also rejects an uninitialized default array, which has no elements to wrap.
    /// </summary>
    public static Option<NonEmpty<ImmutableArray<A>>> toNonEmpty<A>(this ImmutableArray<A> arr) =>
      arr.IsDefaultOrEmpty ? F.none<NonEmpty<ImmutableArray<A>>>() : F.some(new NonEmpty<ImmutableArray<A>>(arr));
  }
}
