using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

namespace com.beltelor.LORVARELLib.Concurrent {
  /// <summary>A value that arrives at most once.</summary>
  public class Future<A> {
    public static Future<A> unfulfilled => new Future<A>();

    Option<A> result;
    readonly Subject<A> completed = new Subject<A>();

    Future() {}

    public static Future<A> successful(A a) => new Future<A> {result = F.some(a)};

    /// <summary>Hands a promise to body at once; the future completes when the promise does.</summary>
    public static Future<A> async(Act<Promise<A>> body) {
      var f = new Future<A>();
      body(new Promise<A>(f));
      return f;
    }

    public Option<A> value => result;

    /// <summary>Calls f once with the value: at once if it is here, else when it arrives.</summary>
    public void onComplete(Act<A> f) => onCompleteCancellable(f);

    /// <summary>Like onComplete, but f never runs once the returned subscription is unsubscribed.</summary>
    public ISubscription onCompleteCancellable(Act<A> f) {
      if (result.isSome) {
        f(result.__unsafeGetValue);
        return Subscription.empty;
      }
      return completed.subscribe(NoOpDisposableTracker.instance, f);
    }

    internal bool tryComplete(A a) {
      if (result.isSome) return false;
      result = F.some(a);
      completed.push(a);
      return true;
    }
  }

  public class Promise<A> {
    readonly Future<A> future;
    public Promise(Future<A> future) { this.future = future; }
    /// <summary>False if the future was already complete.</summary>
    public bool complete(A a) => future.tryComplete(a);
  }
}
