/*
 * Turns clicks on a zone, or an optional editor key, into one rocket boost at a time, gated by the
 * car's rocket cooldown. bind wires it all: accepted clicks start a coroutine that turns driving
 * controls off for the rocket routine, a per-frame handler run from Update redraws the recharge
 * fill, and actionsActive shows or hides the button.
 */
using System;
using System.Collections;
using System.Linq;
using AdvancedInspector;
using Assets.Code.Cars.components;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.unity_serialization;
using com.beltelor.LORVARELLib.Reactive;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Code.Screens.PlayUI.Modules {
  public class RocketBoostModule : MonoBehaviour, IMB_Update {
    [SerializeField, NotNull]
    UIClickForwarder _clickZone;
    [SerializeField, NotNull, Help(HelpType.Info, "This object is deactivated when user UI actions are disabled")] 
    GameObject _buttonGameObject;
    [SerializeField, NotNull, Help(HelpType.Info, "Fill amount of this object is changed from 0 to 1 when boost is on cooldown")] 
    Image _progressIndicator;
    [SerializeField, NotNull, Help(HelpType.Info, "Key code for Unity Editor")]
    UnityOptionKeyCode _editorShortcut;

    bool boostRunning;
    float lastBoost;

    event Action onUpdate;

    public void bind(
      RocketBoostComponent carRocketBoostComponent, 
      Act<bool> setControlsActive,
      IRxVal<bool> actionsActive
    ) {
      var rocketCooldown = carRocketBoostComponent.rocketCooldown;
      // Places the last boost one full cooldown in the past, so the boost is available and the
      // indicator is full right away.
      lastBoost = Time.time - rocketCooldown;
      // Clicks are merged with the shortcut stream; with no shortcut configured that stream is
      // empty, which leaves only clicks.
      _clickZone.onClick.join(
        _editorShortcut.value.fold(Observable.empty<Unit>(), shortcut => 
          Observable.everyFrame.filter(_ => Input.GetKeyDown(shortcut))
        )
      ).subscribe(gameObject, _ => {
        if (!boostRunning && Time.time >= lastBoost + rocketCooldown) {
          IEnumerator boost() {
            boostRunning = true;
            setControlsActive(false);
            yield return carRocketBoostComponent.rocketRoutine();
            setControlsActive(true);
            // Set only after the routine ends, so the cooldown counts from the end of the boost
            // and the fill stays as it was while the boost ran.
            lastBoost = Time.time;
            boostRunning = false;
          }
          StartCoroutine(boost());
        }
      });

      onUpdate += () => {
        var nextRechargeTime = lastBoost + rocketCooldown;
        var remainingCooldown = Math.Max(nextRechargeTime - Time.time, 0);
        // For example, a cooldown of 10 with 4 s since the last boost leaves 6 remaining, and
        // InverseLerp(10, 0, 6) = 0.4.
        _progressIndicator.fillAmount = Mathf.InverseLerp(rocketCooldown, 0, remainingCooldown);
      };

      actionsActive.subscribe(_buttonGameObject, _buttonGameObject.SetActive);
    }

    public void disable() {
      _clickZone.gameObject.SetActive(false);
      _buttonGameObject.gameObject.SetActive(false);
    }

    public void Update() => onUpdate?.Invoke();
  }

  /// <summary>
  /// A non-generic subclass, so Unity's serializer can store an optional module reference in
  /// inspector fields.
  /// </summary>
  [Serializable] public class RocketBoostModuleOption : UnityOption<RocketBoostModule> {}
}
