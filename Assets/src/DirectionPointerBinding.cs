/*
 * Fades a set of pointer renderers together by writing one alpha onto each renderer's material
 * color.
 */
using System;
using com.beltelor.LORVARELLib.Data;
using JetBrains.Annotations;
using com.beltelor.LORVARELLib.validations;
using UnityEngine;
using com.beltelor.LORVARELLib.Extensions;

public class DirectionPointerBinding : MonoBehaviour {
  [SerializeField, NotNull, NonEmpty]
  Renderer[] pointerRenderers;

  /// <summary>
  /// Reading r.material gives each renderer its own material instance.
  /// </summary>
  public void setAlpha(float a) {
    foreach (var r in pointerRenderers) r.material.color = r.material.color.withAlpha(a);
  }

  [Serializable]
  public class DirectionPointerBindingPrefab : TagPrefab<DirectionPointerBinding> {}
}
