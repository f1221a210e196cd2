/*
 * Base for components that swap an object's asset by a string type key during Awake. Awake fetches
 * the world-binding level part from Level.instance and passes it to the subclass's awake, or logs
 * an error if that part is missing. Subclasses supply the key list, the swap itself and a label
 * for log messages.
 */
using System.Collections.Generic;
using Assets.Code;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Logger;
using JetBrains.Annotations;
using Module.AdvancedInspector.ext;
using UnityEngine;
using UnityEngine.Serialization;

namespace Code.AssetSwappers {
  public abstract class SwapBase : MonoBehaviour, IMB_Awake {
    /// <summary>
    /// Shows the key read-only in the inspector.
    /// </summary>
    [UsedImplicitly, AdvancedInspector.Inspect, AdvancedInspector.ReadOnly]
    private string actualType => type;
    /// <summary>
    /// FormerlySerializedAs lets data saved under the field name "type" load into this field.
    /// </summary>
    [SerializeField, FormerlySerializedAs("type")] private string _type;

    public void Awake() {
      // Level.instance must already be set when this Awake runs, or the call fails before the null
      // check.
      var lvlPart = Level.instance.worldBindingLp;
      if (!lvlPart) Log.d.error($"[{typeName}] Level Part not found");
      else awake(lvlPart);
    }

    protected abstract List<string> getPossibleTypes(WorldBindingLevelPart lp);

    protected abstract void awake(WorldBindingLevelPart lp);
    protected abstract string typeName { get; }

    public string type => _type;
  }
}
