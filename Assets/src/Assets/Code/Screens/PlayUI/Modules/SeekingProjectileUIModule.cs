/*
 * Runs a seeking-projectile fire button. Init builds a button that counts only while actions are
 * active and shooting is allowed, a TargetSeeker that tracks the closest target and its on-screen
 * marker, and a per-frame loop that fires at that target and refreshes the seeker. Everything Init
 * creates is tracked in one DisposableTracker, so Dispose ends the loop and the seeker together.
 */
using System;
using Assets.Code.Cars.Projectiles;
using Assets.Code.Transformers;
using com.beltelor.LORVARELGame.Components.Controller;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.unity_setting_handles;
using com.beltelor.LORVARELLib.unity_serialization;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;


namespace Assets.Code.Screens.PlayUI.Modules {
  public class SeekingProjectileUIModule : MonoBehaviour {
    [SerializeField, NotNull] UIClickForwarder fireButtonClickForwarder;
    /// <summary>
    /// Minimum seconds between shots, compared against Time.time.
    /// </summary>
    [SerializeField]float shootingCooldown=1f;
    [SerializeField, NotNull] GameObject fireButtonVisuals;
    [SerializeField, NotNull] Image targetImage;

    public class Init : IDisposable {
      public readonly GameObject fireButtonVisuals;
      /// <summary>
      /// Starts at 0, so the first shot needs Time.time to exceed shootingCooldown.
      /// </summary>
      float lastProjectileShotTime;
      readonly DisposableTracker dt = new DisposableTracker();

      public Init(SeekingProjectileUIModule backing,
        CarSeekingProjectileBinding binding,
        StandardPlayUIBase.StandardPlayUIBaseParameters parameters,
        Camera mainCamera,
        Val<bool> actionsActive,
        Val<bool> canShoot,
        Transform nonSeekingDirection,
        Rigidbody2D colliderTargetArea,
        BaseCar car,
        PlayScreen.EnableMovementControls enableMovementControlsFn
      ) {
        fireButtonVisuals = backing.fireButtonVisuals;

        var fireButton = new PlayUIButton(
          backing, new[] {backing.fireButtonClickForwarder.gameObject}, new[] {InputController.playerActions.x},
          null, actionsActive: () => actionsActive.value && canShoot.value
        );
        var seeker = new TargetSeeker<Target>(parameters.car, backing.targetImage, mainCamera, 
          canShoot, nonSeekingDirection, colliderTargetArea
        );
        dt.track(seeker);

        dt.track(ASync.EveryFrame(backing, () => {
          float currentTime = Time.time;

          // Shots repeat while the button is held. The comparison is strict: with a cooldown of 1
          // and a shot at 5.0, the next shot needs a frame later than 6.0.
          if (fireButton.isDown && canShoot.value && (lastProjectileShotTime + backing.shootingCooldown < currentTime)) {
            // Aims at the closest target, or at the nonSeekingDirection position when none is in
            // range.
            binding.fire(seeker.getTarget(), enableMovementControlsFn);
            lastProjectileShotTime = currentTime;
          }
          seeker.update();
          return true;
        }));
      }

      public void Dispose() => dt.Dispose();
    }
  }
}
