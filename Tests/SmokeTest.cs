using com.beltelor.LORVARELLib.Reactive;
using Xunit;

namespace Tests {
  public class SmokeTest : EngineTest {
    [Fact] public void rxRefCallsNewSubscriberAtOnce() {
      var seen = 0;
      new RxRef<int>(3).subscribe(com.beltelor.LORVARELLib.dispose.NoOpDisposableTracker.instance, v => seen = v);
      Assert.Equal(3, seen);
    }
  }
}
