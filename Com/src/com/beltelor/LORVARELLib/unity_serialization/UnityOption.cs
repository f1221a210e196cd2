/*
 * Lets the inspector serialize an optional value as a flag plus a value; the three closed
 * subclasses below give KeyCode, Transform and UIClickForwarder fields a concrete type.
 */
using System;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace com.beltelor.LORVARELLib.unity_serialization {
  /// <summary>An Option that the inspector can set: a flag and a value.</summary>
  [Serializable]
  public class UnityOption<A> {
    [SerializeField] bool _isSome;
    [SerializeField] A _value;

    public Option<A> value => _isSome ? F.some(_value) : F.none<A>();
    /// <summary>
    /// With the flag off, _value is ignored, and the message names the runtime subclass, e.g.
    /// "UnityOptionTransform is not set".
    /// </summary>
    public A getOrThrow => _isSome ? _value : throw new InvalidOperationException($"{GetType().Name} is not set");
  }

  [Serializable] public class UnityOptionKeyCode : UnityOption<KeyCode> {}
  [Serializable] public class UnityOptionTransform : UnityOption<Transform> {}
  [Serializable] public class UnityOptionUIClickForwarder : UnityOption<UIClickForwarder> {}
}
