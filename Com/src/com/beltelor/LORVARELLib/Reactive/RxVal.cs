using System.Collections.Generic;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Reactive {
  /// <summary>A value that calls each new subscriber at once with its value, then on each change.</summary>
  public interface IRxVal<A> : IObservable<A>, Val<A> {}
  public interface IRxRef<A> : IRxVal<A>, Ref<A> {}

  public class RxRef<A> : Observable<A>, IRxRef<A> {
    A _value;
    public RxRef(A value) { _value = value; }

    /// <summary>Setting an equal value notifies nobody.</summary>
    public A value {
      get => _value;
      set {
        if (EqualityComparer<A>.Default.Equals(_value, value)) return;
        _value = value;
        submit(value);
      }
    }

    public override ISubscription subscribe(IDisposableTracker tracker, Act<A> onEvent) {
      var sub = base.subscribe(tracker, onEvent);
      onEvent(_value);
      return sub;
    }

    public override string ToString() => $"RxRef({_value})";
  }

  public static class RxRef {
    public static IRxRef<A> a<A>(A value) => new RxRef<A>(value);
  }

  public static class RxVal {
    public static IRxVal<A> cached<A>(A value) => new RxRef<A>(value);

    /// <summary>An RxVal that follows its sources for as long as they live.</summary>
    static IRxVal<B> derived<B>(Act<RxRef<B>> follow) {
      var r = new RxRef<B>(default(B));
      follow(r);
      return r;
    }

    public static IRxVal<B> map<A, B>(this IRxVal<A> rx, Fn<A, B> f) =>
      derived<B>(r => rx.subscribe(NoOpDisposableTracker.instance, a => r.value = f(a)));

    public static IRxVal<R> zip<A, B, R>(this IRxVal<A> a, IRxVal<B> b, Fn<A, B, R> f) =>
      derived<R>(r => {
        a.subscribe(NoOpDisposableTracker.instance, _ => r.value = f(a.value, b.value));
        b.subscribe(NoOpDisposableTracker.instance, _ => r.value = f(a.value, b.value));
      });

    public static IRxVal<R> zip<A, B, C, R>(this IRxVal<A> a, IRxVal<B> b, IRxVal<C> c, Fn<A, B, C, R> f) =>
      a.zip(b, F.t).zip(c, (ab, cv) => f(ab._1, ab._2, cv));

    /// <summary>Follows the inner RxVal of the outer's current value, dropping the previous inner one.</summary>
    public static IRxVal<B> flatMap<A, B>(this IRxVal<A> rx, Fn<A, IRxVal<B>> f) =>
      derived<B>(r => {
        var inner = Subscription.empty;
        rx.subscribe(NoOpDisposableTracker.instance, a => {
          inner.unsubscribe();
          inner = f(a).subscribe(NoOpDisposableTracker.instance, b => r.value = b);
        });
      });
  }
}
