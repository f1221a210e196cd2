using UnityEngine;

namespace com.beltelor.LORVARELLib.ResourceReference {
  /// <summary>An asset that points at a resource of type A, so it can be found and loaded by name.</summary>
  public class ResourceReference<A> : ScriptableObject where A : Object {
    [SerializeField] A _reference;
    public A reference => _reference;
  }
}
