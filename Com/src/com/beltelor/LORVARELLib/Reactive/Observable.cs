using System.Collections.Generic;
using com.beltelor.LORVARELLib.Components.dispose;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Reactive {
  public interface ISubscription : System.IDisposable {
    bool isSubscribed { get; }
    void unsubscribe();
  }

  /// <summary>Runs its action once, on the first unsubscribe or dispose.</summary>
  public class Subscription : ISubscription {
    public static readonly ISubscription empty = new Subscription(() => {});

    System.Action onUnsubscribe;
    public Subscription(System.Action onUnsubscribe) { this.onUnsubscribe = onUnsubscribe; }

    public bool isSubscribed => onUnsubscribe != null;

    public void unsubscribe() {
      var a = onUnsubscribe;
      onUnsubscribe = null;
      a?.Invoke();
    }

    public void Dispose() => unsubscribe();
  }

  public interface IObservable<A> {
    /// <summary>Subscribes now; the tracker owns the returned subscription.</summary>
    ISubscription subscribe(IDisposableTracker tracker, Act<A> onEvent);
  }

  /// <summary>
  /// Either a source of its own events (pushed with submit) or a view of another source, which is
  /// subscribed to once per subscriber.
  /// </summary>
  public class Observable<A> : IObservable<A> {
    readonly Fn<Act<A>, ISubscription> source;
    readonly List<Tpl<Subscription, Act<A>>> observers = new List<Tpl<Subscription, Act<A>>>();

    protected Observable() {}
    public Observable(Fn<Act<A>, ISubscription> source) { this.source = source; }

    public virtual ISubscription subscribe(IDisposableTracker tracker, Act<A> onEvent) {
      ISubscription sub;
      if (source != null) sub = source(onEvent);
      else {
        Subscription own = null;
        own = new Subscription(() => observers.RemoveAll(o => o._1 == own));
        observers.Add(F.t(own, onEvent));
        sub = own;
      }
      tracker.track(sub);
      return sub;
    }

    /// <summary>Calls every observer subscribed now that is still subscribed when its turn comes.</summary>
    protected void submit(A a) {
      foreach (var o in observers.ToArray()) if (o._1.isSubscribed) o._2(a);
    }
  }

  public class Subject<A> : Observable<A> {
    public void push(A a) => submit(a);
  }

  public static class Observable {
    public static IObservable<A> empty<A>() => new Observable<A>(_ => new Subscription(() => {}));
    /// <summary>Emits once each frame, from the library's host behaviour.</summary>
    public static IObservable<Unit> everyFrame => ASync.everyFrame;
  }

  public static class ObservableExts {
    /// <summary>Lasts until the GameObject is destroyed; deactivating it keeps the subscription.</summary>
    public static ISubscription subscribe<A>(this IObservable<A> o, GameObject owner, Act<A> onEvent) {
      // A GameObject that was never active gets no OnDestroy, so the first event after its destruction ends it.
      ISubscription sub = null;
      return sub = o.subscribe(owner.asDisposableTracker(), a => { if (owner) onEvent(a); else sub?.unsubscribe(); });
    }

    public static IObservable<B> map<A, B>(this IObservable<A> o, Fn<A, B> f) =>
      new Observable<B>(obs => o.subscribe(NoOpDisposableTracker.instance, a => obs(f(a))));

    public static IObservable<A> filter<A>(this IObservable<A> o, Fn<A, bool> pred) =>
      new Observable<A>(obs => o.subscribe(NoOpDisposableTracker.instance, a => { if (pred(a)) obs(a); }));

    /// <summary>Emits whenever either source emits.</summary>
    public static IObservable<A> join<A>(this IObservable<A> o, IObservable<A> other) => new[] {o, other}.joinAll();

    public static IObservable<A> joinAll<A>(this IEnumerable<IObservable<A>> all) =>
      new Observable<A>(obs => {
        var subs = new List<ISubscription>();
        foreach (var o in all) subs.Add(o.subscribe(NoOpDisposableTracker.instance, obs));
        return new Subscription(() => { foreach (var s in subs) s.unsubscribe(); });
      });
  }
}
