/*
 * Specializes CooldownModule for cars that fire a CarProjectileBinding on the controller's x
 * action. validateCar and findCarProjectileBinding check a car before a UI is built, looking in
 * turn at weapon accessory placements, the car sprites' body and the physics car. Init then fires
 * the binding it is given and takes its cooldown from it.
 */
using System.Linq;
using Assets.Code.Cars.Projectiles;
using Assets.Code.Driving;
using com.beltelor.LORVARELGame.Components.Controller;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Reactive;
using Assert = UnityEngine.Assertions.Assert;

namespace Assets.Code.Screens.PlayUI.Modules {
  public class TankPlayUIModule : CooldownModule {
    /// <summary>
    /// Returns an error only when the sprites have no weapon placement and no binding can be found.
    /// Missing sprites count as having no weapon placements.
    /// </summary>
    public Option<ErrorMsg> validateCar(
      BaseCar carPhysics, Option<CarSprites> maybeCarSprites
    ) => 
      (!maybeCarSprites.exists(carSprites => carSprites.accessoryPlacementsGroups.Any(group => 
        group.placements.Any(a => a.type.isWeapon)
      )) && findCarProjectileBinding(carPhysics, maybeCarSprites).isLeft).opt(() => 
        new ErrorMsg(
          $"A car should either have weapon accessory placements or have {nameof(CarProjectileBinding)} on " +
          $"{maybeCarSprites} or {carPhysics} to be usable with {nameof(TankPlayUI)}!", this
        )
      );
    
    /// <summary>
    /// Search order: each placement spot of each weapon placement, taking the first one with a
    /// binding in its children, then the sprites' body, and then the physics car's children if the
    /// sprites are absent or yield nothing. The result is Right with the binding or Left with the
    /// error.
    /// </summary>
    public Either<ErrorMsg, CarProjectileBinding> findCarProjectileBinding(
      BaseCar carPhysics, Option<CarSprites> maybeCarSprites
    ) => (
        maybeCarSprites
          .flatMap(carSprites => carSprites
            .accessoryPlacementsGroups
            .SelectMany(group => group.placements.Where(a => a.type.isWeapon))
            .SelectMany(placement => placement.placementSpots)
            .collectFirst(a => a.GetComponentInChildrenOption<CarProjectileBinding>())
            || carSprites.getBodyComponentOption<CarProjectileBinding>())
          || carPhysics.GetComponentInChildrenOption<CarProjectileBinding>()
      ).toRight(new ErrorMsg(
        $"Can't find {nameof(CarProjectileBinding)} on {maybeCarSprites} weapon placements/body nor on {carPhysics}!", this
      ));

    public class Init : CooldownModule.Init {
      readonly TankPlayUIModule backing;
      readonly StandardPlayUIBase.StandardPlayUIBaseParameters parameters;
      readonly CarProjectileBinding projectile;
      readonly PlayScreen.EnableMovementControls enableMovementControlsFn;
      readonly UnityEngine.ParticleSystem particles;

      public Init(TankPlayUIModule backing, StandardPlayUIBase.StandardPlayUIBaseParameters parameters, CarProjectileBinding projectile, IRxVal<bool> actionsActive, PlayScreen.EnableMovementControls enableMovementControlsFn)
        : base(backing, actionsActive, InputController.playerActions.x) {
        this.backing = backing;
        this.parameters = parameters;
        this.projectile = projectile;
        this.enableMovementControlsFn = enableMovementControlsFn;
      }
      protected override void fire() => projectile.attack(parameters.car, enableMovementControlsFn);
      /// <summary>
      /// Read on every reset, so a changed fireCooldown applies from the next shot.
      /// </summary>
      protected override float getCooldown() => projectile.fireCooldown;
    }
  }
}
