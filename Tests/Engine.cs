using System;
using System.Globalization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
  /// <summary>Each test starts on a clean engine, in a culture that writes 1.99 as such.</summary>
  public abstract class EngineTest : IDisposable {
    protected EngineTest() {
      EngineHost.reset();
      CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }
    public void Dispose() => EngineHost.reset();

    protected static A add<A>(string name = null) where A : Component => new GameObject(name ?? typeof(A).Name).AddComponent<A>();
  }
}
