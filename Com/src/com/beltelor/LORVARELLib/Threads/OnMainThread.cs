using System;
using System.Collections.Concurrent;
using System.Threading;
using com.beltelor.LORVARELLib.Concurrent;

namespace com.beltelor.LORVARELLib.Threads {
  public static class OnMainThread {
    static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
    /// <summary>The thread that runs the engine's frames; known once the library's host has updated.</summary>
    static Thread mainThread;

    public static bool isMainThread => Thread.CurrentThread == mainThread;

    /// <summary>Runs a at once on the main thread, else on the main thread's next frame.</summary>
    public static void run(Action a) {
      if (isMainThread) { a(); return; }
      queue.Enqueue(a);
      _ = ASync.host;
    }

    internal static void onMainThreadUpdate() {
      mainThread = Thread.CurrentThread;
      while (queue.TryDequeue(out var a)) a();
    }
  }
}
