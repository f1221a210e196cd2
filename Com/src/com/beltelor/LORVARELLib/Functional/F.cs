/*
 * Supplies the library's functional building blocks: delegate types, a unit value, tuples and sum
 * types. Either, OneOf and Try each keep a tag or reference that says which case holds, and the
 * unused fields stay at their defaults. Readers branch on that through leftValue, voidFold or
 * exceptionOut. F gathers the constructors, so F.some, F.opt and F.t are the usual way to build
 * Options and tuples.
 */
using System;
using System.Collections.Generic;

namespace com.beltelor.LORVARELLib.Functional {
  /// <summary>
  /// Act returns nothing and Fn returns R. The in and out markers let an Fn&lt;object, string&gt;
  /// be passed where an Fn&lt;string, object&gt; is expected.
  /// </summary>
  public delegate void Act<in A>(A a);
  public delegate R Fn<out R>();
  public delegate R Fn<in A, out R>(A a);
  public delegate R Fn<in A, in B, out R>(A a, B b);
  public delegate R Fn<in A, in B, in C, out R>(A a, B b, C c);

  /// <summary>Function helpers; the generic delegates above share its name.</summary>
  public static class Fn {}

  public struct Unit {
    public override string ToString() => "Unit";
  }

  public static class F {
    public static readonly Unit unit = new Unit();
    public static Option<A> some<A>(A a) => new Option<A>(a);
    public static Option<A> none<A>() => Option<A>.None;
    /// <summary>None for null.</summary>
    public static Option<A> opt<A>(A a) where A : class => a == null ? Option<A>.None : new Option<A>(a);
    public static Tpl<A, B> t<A, B>(A a, B b) => new Tpl<A, B>(a, b);
    public static Tpl<A, B, C> t<A, B, C>(A a, B b, C c) => new Tpl<A, B, C>(a, b, c);
  }

  public struct Tpl<A, B> {
    public readonly A _1;
    public readonly B _2;
    public Tpl(A a, B b) { _1 = a; _2 = b; }
    public void Deconstruct(out A a, out B b) { a = _1; b = _2; }
    public override string ToString() => $"({_1}, {_2})";
  }

  public struct Tpl<A, B, C> {
    public readonly A _1;
    public readonly B _2;
    public readonly C _3;
    public Tpl(A a, B b, C c) { _1 = a; _2 = b; _3 = c; }
    public void Deconstruct(out A a, out B b, out C c) { a = _1; b = _2; c = _3; }
    public override string ToString() => $"({_1}, {_2}, {_3})";
  }

  /// <summary>Either a Left (usually an error) or a Right value.</summary>
  public struct Either<A, B> {
    readonly A left;
    readonly B right;
    /// <summary>
    /// isLeft alone decides the case; the unused side holds default.
    /// </summary>
    public readonly bool isLeft;

    public Either(A left) { this.left = left; right = default(B); isLeft = true; }
    public Either(B right) { left = default(A); this.right = right; isLeft = false; }

    public Option<A> leftValue => isLeft ? F.some(left) : F.none<A>();
    public Option<B> rightValue => isLeft ? F.none<B>() : F.some(right);

    public static implicit operator Either<A, B>(A left) => new Either<A, B>(left);
    public static implicit operator Either<A, B>(B right) => new Either<A, B>(right);
    public override string ToString() => isLeft ? $"Left({left})" : $"Right({right})";
  }

  /// <summary>Exactly one of four types.</summary>
  public struct OneOf<A, B, C, D> : IEquatable<OneOf<A, B, C, D>> {
    /// <summary>
    /// which runs 0 to 3 for A to D. default(OneOf) has which 0, so it reads as an A holding
    /// default(A).
    /// </summary>
    readonly byte which;
    readonly A a; readonly B b; readonly C c; readonly D d;

    OneOf(byte which, A a, B b, C c, D d) { this.which = which; this.a = a; this.b = b; this.c = c; this.d = d; }

    public static implicit operator OneOf<A, B, C, D>(A v) => new OneOf<A, B, C, D>(0, v, default(B), default(C), default(D));
    public static implicit operator OneOf<A, B, C, D>(B v) => new OneOf<A, B, C, D>(1, default(A), v, default(C), default(D));
    public static implicit operator OneOf<A, B, C, D>(C v) => new OneOf<A, B, C, D>(2, default(A), default(B), v, default(D));
    public static implicit operator OneOf<A, B, C, D>(D v) => new OneOf<A, B, C, D>(3, default(A), default(B), default(C), v);

    public void voidFold(Act<A> onA, Act<B> onB, Act<C> onC, Act<D> onD) {
      switch (which) {
        case 0: onA(a); break;
        case 1: onB(b); break;
        case 2: onC(c); break;
        default: onD(d); break;
      }
    }

    /// <summary>
    /// Boxes only the active field, so equality and hashing ignore the inactive ones.
    /// </summary>
    object boxed => which == 0 ? a : which == 1 ? b : which == 2 ? c : (object) d;
    /// <summary>
    /// Tag and value both count, so an A and a B whose values are Equals still differ.
    /// </summary>
    public bool Equals(OneOf<A, B, C, D> other) => which == other.which && Equals(boxed, other.boxed);
    public override bool Equals(object obj) => obj is OneOf<A, B, C, D> && Equals((OneOf<A, B, C, D>) obj);
    /// <summary>
    /// Multiplying the value's hash by 4 and adding the tag keeps cases apart: a null C gives 0 * 4
    /// + 2 = 2.
    /// </summary>
    public override int GetHashCode() => (boxed?.GetHashCode() ?? 0) * 4 + which;
    public override string ToString() => $"OneOf({boxed})";
  }

  /// <summary>The result of a call that may have thrown.</summary>
  public struct Try<A> {
    readonly A value;
    readonly Exception exception;

    public Try(A value) { this.value = value; exception = null; }
    public Try(Exception exception) { value = default(A); this.exception = exception; }

    /// <summary>
    /// Any exception thrown by f, of any type, becomes a failed Try instead of propagating.
    /// </summary>
    public static Try<A> of(Fn<A> f) {
      try { return new Try<A>(f()); }
      catch (Exception e) { return new Try<A>(e); }
    }

    /// <summary>
    /// Returns true when f threw, with e set to the exception; on success e is null.
    /// </summary>
    public bool exceptionOut(out Exception e) {
      e = exception;
      return exception != null;
    }
  }

  public static class FunctionalExts {
    /// <summary>
    /// The constraint A : B checks the conversion at compile time, so a List&lt;int&gt; can become
    /// an IEnumerable&lt;int&gt; for overload choice or inference.
    /// </summary>
    public static B upcast<A, B>(this A a) where A : B => a;
    /// <summary>
    /// Runs f for its effect and returns a itself, so it can sit in the middle of an expression
    /// chain.
    /// </summary>
    public static A tap<A>(this A a, Act<A> f) { f(a); return a; }
    /// <summary>
    /// Maps only the second element: (1, 2) with x =&gt; x * 10 gives (1, 20).
    /// </summary>
    public static Tpl<A, C> map2<A, B, C>(this Tpl<A, B> t, Fn<B, C> f) => F.t(t._1, f(t._2));
  }
}
