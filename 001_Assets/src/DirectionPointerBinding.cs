using System;
using com.beltelor.TLPLib.Data;
using JetBrains.Annotations;
using com.beltelor.TLPLib.validations;
using UnityEngine;
using com.beltelor.TLPLib.Extensions;

public class DirectionPointerBinding : MonoBehaviour {
  [SerializeField, NotNull, NonEmpty]
  Renderer[] pointerRenderers;

  /// <summary>
  /// Reading r.material gives each renderer its own material instance, so the alpha change affects
  /// only these pointers.
  /// </summary>
  public void setAlpha(float a) {
    foreach (var r in pointerRenderers) r.material.color = r.material.color.withAlpha(a);
  }

  [Serializable]
  public class DirectionPointerBindingPrefab : TagPrefab<DirectionPointerBinding> {}
}
