using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

namespace com.beltelor.LORVARELLib.binding {
  public static class BindExts {
    /// <summary>
    /// Starts a coroutine for the current value and each new one, stopping the one started for the
    /// previous value; the tracker's disposal stops the last one.
    /// </summary>
    public static void bind<A>(this IRxVal<A> rx, IDisposableTracker tracker, Fn<A, Coroutine> f) {
      Coroutine last = null;
      tracker.track(new Subscription(() => last?.stop()));
      rx.subscribe(tracker, a => {
        last?.stop();
        last = f(a);
      });
    }
  }
}
