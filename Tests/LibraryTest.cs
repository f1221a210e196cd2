/*
 * Checks the library's reactive values, subscriptions tied to game objects, bound coroutines,
 * futures, frame and interval loops, tween timelines, options and random picks. Each test advances
 * the engine host's clock and compares recorded values. Subscriptions go to the shared tracker
 * unless a test disposes them itself.
 */
using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELLib.binding;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Tween.fun_tween;
using UnityEngine;
using Xunit;

namespace Tests {
  public class LibraryTest : EngineTest {
    /// <summary>
    /// Shared tracker for subscriptions that the tests never dispose.
    /// </summary>
    static readonly IDisposableTracker noOp = NoOpDisposableTracker.instance;

    [Fact] public void rxValCallsAtOnceThenOnChangeAndDerivedOnesFollowTheirSources() {
      var a = new RxRef<int>(1);
      var b = new RxRef<int>(10);
      var seen = new List<int>();
      // The subscriber is called at once with 1; setting 1 again sends nothing, and setting 2
      // sends 2.
      a.subscribe(noOp, seen.Add);
      a.value = 1;
      a.value = 2;
      Assert.Equal(new[] {1, 2}, seen);

      var sum = a.zip(b, (x, y) => x + y);
      var three = a.zip(b, a.map(x => x * 100), (x, y, z) => x + y + z);
      var other = new RxRef<int>(5);
      var useB = new RxRef<bool>(true);
      var flat = useB.flatMap(u => u ? b : (IRxVal<int>) other);
      b.value = 20;
      // With a = 2 and b = 20: sum is 22, three is 2 + 20 + 200 = 222, and flat follows b, giving
      // 20.
      Assert.Equal(new[] {22, 222, 20}, new[] {sum.value, three.value, flat.value});
      useB.value = false;
      b.value = 30;
      // After switching to other, flat ignores b's change to 30 and reads 5.
      Assert.Equal(5, flat.value);
      other.value = 6;
      Assert.Equal(6, flat.value);
    }

    /// <summary>
    /// An owner that is inactive, or was never active, still receives pushes; destroying it ends
    /// the subscription after a frame.
    /// </summary>
    [Fact] public void gameObjectSubscriptionOutlivesDeactivationButNotDestruction() {
      var subject = new Subject<int>();
      var owner = new GameObject("owner");
      var neverActive = new GameObject("never active");
      neverActive.SetActive(false);
      int seen = 0, seenByIdle = 0;
      subject.subscribe(owner, v => seen = v);
      subject.subscribe(neverActive, v => seenByIdle = v);
      owner.SetActive(false);
      subject.push(1);
      Assert.Equal(1, seen);
      Object.Destroy(owner);
      Object.Destroy(neverActive);
      EngineHost.frame();
      subject.push(2);
      Assert.Equal(1, seen);
      Assert.Equal(1, seenByIdle);
    }

    [Fact] public void bindStopsTheCoroutineOfThePreviousValueAndTheTrackerTheLast() {
      var rx = new RxRef<int>(0);
      var ticks = new int[2];
      var tracker = new DisposableTracker();
      // Each value starts a per-frame counter at ticks[value]; binding a new value stops the
      // previous one.
      rx.bind(tracker, v => ASync.EveryFrame(() => { ticks[v]++; return true; }));
      EngineHost.frame();
      rx.value = 1;
      EngineHost.frame();
      EngineHost.frame();
      tracker.Dispose();
      EngineHost.frame();
      // ticks[0] counts one frame before the switch; ticks[1] counts two, and none after the
      // tracker is disposed.
      Assert.Equal(new[] {1, 2}, ticks);
    }

    [Fact] public void futureCompletesOnceAndACancelledCallbackNeverRuns() {
      Promise<int> promise = null;
      var f = Future<int>.async(p => promise = p);
      var got = new List<int>();
      ISubscription second = null;
      // Callbacks run in registration order, so this one cancels the second before it can run.
      f.onComplete(v => { got.Add(v); second.unsubscribe(); });
      second = f.onCompleteCancellable(v => got.Add(-v));
      // Cancelled at once, so it never adds.
      f.onCompleteCancellable(v => got.Add(-v)).unsubscribe();
      Assert.True(promise.complete(1));
      // A second completion is refused and keeps the value 1.
      Assert.False(promise.complete(2));
      // Registering after completion runs at once with 1, giving [1, 1].
      f.onComplete(got.Add);
      Assert.Equal(new[] {1, 1}, got);
    }

    [Fact] public void everyFrameAndEveryXSecondsRunUntilFalseOrDisposed() {
      int counted = 0, disposed = 0, periodic = 0;
      // Stops when it returns false, at counted = 3; nothing runs before the first frame.
      ASync.EveryFrame(() => ++counted < 3);
      var c = ASync.EveryFrame(() => ++disposed > 0);
      ASync.EveryXSeconds(1, add<MonoBehaviour>(), () => ++periodic < 2);
      Assert.Equal(0, counted);
      EngineHost.frame(.25f);
      // Disposed after one run, so disposed stays 1.
      c.Dispose();
      EngineHost.run(1.25f, .25f);
      // At 1.5 s the one-second loop has run once; its second run returns false, leaving periodic
      // at 2.
      Assert.Equal(1, periodic);
      EngineHost.run(5, .25f);
      Assert.Equal(new[] {3, 1, 2}, new[] {counted, disposed, periodic});
    }

    [Fact] public void timelinePlacesElementsAndPlaysOnScaledOrUnscaledTime() {
      var log = new List<string>();
      float a = 0, b = 0, c = 0;
      // Layout: quadOut a over 1–2 s, callback at 2 s, linear b over 2–3 s, and at 0 s c over .5 s
      // plus a "start" callback, for a total of 3 s.
      var timeline = TweenTimeline.Builder.create()
        .insert(1, new Tweener(Eases.quadOut, 1, p => a = p))
        .append(new TweenCallback(_ => log.Add("cb")))
        .append(new Tweener(t => t, 1, p => b = p))
        .insert(0, TweenTimeline.parallel(new Tweener(t => t, .5f, p => c = p), new TweenCallback(_ => log.Add("start"))).build())
        .build();
      Assert.Equal(3, timeline.duration);
      var ends = 0;
      var scaled = timeline.managed();
      scaled.onEnd.subscribe(noOp, _ => ends++);
      Time.timeScale = .5f;
      scaled.play();
      Assert.Equal(new[] {"start"}, log);
      for (var i = 0; i < 12; i++) EngineHost.frame(.25f);
      // At timeScale .5, 12 frames of .25 s give 1.5 s of timeline: c is done, and a is half way,
      // so quadOut gives 1 − .5² = .75.
      Assert.Equal(new[] {1, .75f, 0}, new[] {c, a, b});
      Assert.Single(log);
      for (var i = 0; i < 12; i++) EngineHost.frame(.25f);
      Assert.Equal(new[] {1f, 1}, new[] {a, b});
      Assert.Equal(1, ends);

      var unscaled = timeline.managed(TweenTime.OnUpdateUnscaled);
      unscaled.onEnd.subscribe(noOp, _ => ends++);
      unscaled.play();
      // Unscaled play ignores timeScale: 11 frames reach 2.75 s, and the 12th ends at 3 s.
      for (var i = 0; i < 11; i++) EngineHost.frame(.25f);
      Assert.Equal(1, ends);
      EngineHost.frame(.25f);
      Assert.Equal(2, ends);
      Assert.Equal(new[] {"start", "cb", "start", "cb"}, log);
    }

    /// <summary>
    /// Subscribing to onEnd after play still sees the end on the next frame.
    /// </summary>
    [Fact] public void anEmptyTimelineEndsForWhoSubscribesAfterPlay() {
      var ended = false;
      TweenTimeline.parallelEnumerable(new TweenTimelineElement[0]).build().managed().play()
        .onEnd.subscribe(noOp, _ => ended = true);
      EngineHost.frame();
      Assert.True(ended);
    }

    [Fact] public void optionOrTakesTheFirstSomeAndLookupsGiveNoneWhereThereIsNothing() {
      var none = F.none<int>();
      // || yields the first some, or none when both are none.
      Assert.Equal(F.some(1), F.some(1) || F.some(2));
      Assert.Equal(F.some(2), none || F.some(2));
      Assert.Equal(none, none || none);
      Assert.Equal(none, new int[0].random());
      // Index 1 and index −1 are both out of range for a one-element array.
      Assert.Equal(new[] {none, none}, new[] {new[] {1}.get(1), new[] {1}.get(-1)});
      Assert.Equal(none, new[] {1, 2}.find(x => x > 2));
      Assert.Equal(F.some(2), new[] {1, 2, 3}.find(x => x > 1));
    }

    [Fact] public void takeRandomlyGivesDistinctElementsAndAllOfASmallerSource() {
      var rng = new Rng(7);
      var src = Enumerable.Range(0, 10).ToList();
      // The ref Rng carries its state across calls, so the picks can differ.
      var picks = Enumerable.Range(0, 20).Select(_ => src.takeRandomly(4, ref rng).ToList()).ToList();
      Assert.All(picks, p => Assert.Equal(4, p.Distinct().Intersect(src).Count()));
      Assert.True(picks.Select(p => string.Join(",", p)).Distinct().Count() > 1);
      // Asking for 5 of 3 returns all 3.
      Assert.Equal(new[] {1, 2, 3}, new[] {3, 1, 2}.takeRandomly(5, ref rng).OrderBy(x => x));
    }
  }
}
