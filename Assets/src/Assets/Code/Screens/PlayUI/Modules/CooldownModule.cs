/*
 * Drives a hold-to-fire button with a cooldown and a fill indicator. The component only relays
 * Unity's Update through a private event. The nested abstract Init attaches its onUpdate to that
 * event, and subclasses supply the firing action and the cooldown length. Disposing an Init
 * detaches it.
 */
using System;
using AdvancedInspector;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Components.ripoffs.draggable;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.unity_serialization;
using JetBrains.Annotations;
using Unity.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Logger;

namespace Assets.Code.Screens.PlayUI.Modules {
  public class CooldownModule : MonoBehaviour, IMB_Update {
    [SerializeField, NotNull] UIClickForwarder _fireButton;
    
    [SerializeField, NotNull] Image fireImage;
    public UIClickForwarder fireButton => _fireButton;

    event Action onUpdate;
    
    public void Update() => onUpdate?.Invoke();

    public abstract class Init : IDisposable {
      protected readonly DisposableTracker dt = new DisposableTracker();
      readonly CooldownModule backing;
      readonly PlayUIButton fireButton;

      float currentCooldown;
      float fireCooldown;
      readonly Subject<Unit> editorFireClick = new Subject<Unit>();
      
      protected Init(CooldownModule backing, IRxVal<bool> actionsActive, InControl.PlayerAction controllerAction) {
        this.backing = backing;
        backing.onUpdate += onUpdate;
        // Tracked in dt, so Dispose removes this handler from the component's frame event.
        dt.track(new Subscription(() => {
          if (Log.d.isDebug()) Log.d.debug($"Unsubscribing from handlers: {this}");
          backing.onUpdate -= onUpdate;
        }));
        
        fireButton = new PlayUIButton(
          backing, new[] {backing._fireButton.gameObject}, new[] {controllerAction},
          null, actionsActive: () => actionsActive.value
        );
      }

      protected abstract void fire();
      protected abstract float getCooldown();

      /// <summary>
      /// A held button fires once the timer drops below zero, and then the timer restarts. Before
      /// the first reset fireCooldown is 0, so a held button fires on the first frame; otherwise
      /// the timer is loaded then. For example, a cooldown of 2 with 0.5 left gives a fill of
      /// InverseLerp(2, 0, 0.5) = 0.75, and 1 means ready.
      /// </summary>
      protected virtual void onUpdate() {
        currentCooldown -= Time.deltaTime;
        if (fireButton.isDown && currentCooldown < 0) {
          fire();
          resetCooldown();
        }
        else if (fireCooldown == 0) resetCooldown();
        backing.fireImage.fillAmount = Mathf.InverseLerp(fireCooldown, 0f, currentCooldown);
        if (Input.GetKey(KeyCode.Keypad0)) editorFireClick.push(F.unit);
      }

      void resetCooldown() => currentCooldown = fireCooldown = getCooldown();

      public void Dispose() => dt.Dispose();
    }
  }
}
