using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
  /// <summary>Each test starts on a clean engine.</summary>
  public abstract class EngineTest : IDisposable {
    protected EngineTest() => EngineHost.reset();
    public void Dispose() => EngineHost.reset();

    protected static A add<A>(string name = null) where A : Component => new GameObject(name ?? typeof(A).Name).AddComponent<A>();
  }
}
