/*
 * Option is a struct holding isSome and a value, so default(Option) is None and needs no
 * allocation. The helpers around it build, read and combine it. Readers either test isSome or go
 * through fold, map and the like, which call their function only for Some. GetEnumerator lets
 * foreach and the collection helpers treat an Option as a sequence of zero or one.
 */
using System;
using System.Collections.Generic;

namespace com.beltelor.LORVARELLib.Functional {
  /// <summary>A value that may be missing. default(Option) is None.</summary>
  public struct Option<A> : IEquatable<Option<A>> {
    public static Option<A> None => default(Option<A>);

    public readonly bool isSome;
    readonly A value;

    public Option(A value) {
      isSome = true;
      this.value = value;
    }

    public bool isNone => !isSome;
    public A get => isSome ? value : throw new InvalidOperationException("Option#get on None");
    /// <summary>
    /// Returns the stored field without a check; on None that is default(A).
    /// </summary>
    public A __unsafeGetValue => value;

    /// <summary>
    /// On None, a is still set (to default(A)) and false is returned, so read a only when true.
    /// </summary>
    public bool valueOut(out A a) {
      a = value;
      return isSome;
    }

    public B fold<B>(B ifNone, Fn<A, B> ifSome) => isSome ? ifSome(value) : ifNone;
    public B fold<B>(Fn<B> ifNone, Fn<A, B> ifSome) => isSome ? ifSome(value) : ifNone();

    public void voidFold(Action ifNone, Act<A> ifSome) {
      if (isSome) ifSome(value); else ifNone();
    }

    public Option<B> map<B>(Fn<A, B> f) => isSome ? new Option<B>(f(value)) : Option<B>.None;
    public Option<B> flatMap<B>(Fn<A, Option<B>> f) => isSome ? f(value) : Option<B>.None;
    public bool exists(Fn<A, bool> pred) => isSome && pred(value);
    public A getOrElse(A orElse) => isSome ? value : orElse;
    public void each(Act<A> f) { if (isSome) f(value); }
    public void @foreach(Act<A> f) => each(f);

    /// <summary>
    /// Some only if both are Some: Some(1) zip Some("x") gives Some((1, x)), and Some(1) zip None
    /// gives None.
    /// </summary>
    public Option<Tpl<A, B>> zip<B>(Option<B> other) =>
      isSome && other.isSome ? F.some(F.t(value, other.value)) : Option<Tpl<A, B>>.None;

    public Either<L, A> toRight<L>(L left) => isSome ? new Either<L, A>(value) : new Either<L, A>(left);

    /// <summary>Lets foreach run its body once for Some and never for None.</summary>
    public IEnumerator<A> GetEnumerator() { if (isSome) yield return value; }

    /// <summary>The first Some wins, so a || b gives a when a is Some.</summary>
    public static Option<A> operator |(Option<A> a, Option<A> b) => a.isSome ? a : b;
    /// <summary>
    /// These let an Option stand in a condition. They make a || b yield a without evaluating b when
    /// a is Some.
    /// </summary>
    public static bool operator true(Option<A> o) => o.isSome;
    public static bool operator false(Option<A> o) => o.isNone;

    /// <summary>
    /// Two Nones are equal whatever field they hold; Somes compare their values with the default
    /// comparer.
    /// </summary>
    public bool Equals(Option<A> other) =>
      isSome == other.isSome && (!isSome || EqualityComparer<A>.Default.Equals(value, other.value));
    public override bool Equals(object obj) => obj is Option<A> && Equals((Option<A>) obj);
    /// <summary>
    /// XOR with 1 keeps Some(x) from hashing like None, which hashes to 0.
    /// </summary>
    public override int GetHashCode() => isSome ? EqualityComparer<A>.Default.GetHashCode(value) ^ 1 : 0;
    public override string ToString() => isSome ? $"Some({value})" : "None";
  }

  public static class OptionExts {
    public static Option<A> some<A>(this A a) => new Option<A>(a);
    public static Option<A> opt<A>(this bool condition, A value) => condition ? new Option<A>(value) : Option<A>.None;
    /// <summary>
    /// Evaluates value only when condition is true.
    /// </summary>
    public static Option<A> opt<A>(this bool condition, Fn<A> value) => condition ? new Option<A>(value()) : Option<A>.None;
  }
}
