/*
 * Wires a tank car's controls to its play UI. The cannon module is bound only when it finds a
 * projectile binding, the seeking module is shown and bound only when the car has a seeking
 * projectile, and the rocket module is bound or disabled by whether the car has a rocket. dt
 * tracks the modules so they are disposed with the UI.
 */
using Assets.Code.Cars.components;
using Assets.Code.Cars.Projectiles;
using Assets.Code.Screens.PlayUI.Modules;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code.Screens.PlayUI {
  /// <summary>The play UI of a tank: its cannon, its seeking projectile if it has one, and its rocket boost if it has one.</summary>
  public class TankPlayUI : StandardPlayUIBase {
    [SerializeField] TankPlayUIModule tankModule;
    [SerializeField] SeekingProjectileUIModule seekingModule;
    [SerializeField] RocketBoostModuleOption rocketBoost;
    [SerializeField] Transform nonSeekingDirection;
    [SerializeField] Rigidbody2D targetArea;

    public override void init(StandardPlayUIBaseParameters parameters) {
      var car = parameters.car;
      // Validation errors are only logged; init goes on with whatever parts were found.
      foreach (var error in tankModule.validateCar(car, parameters.carSprites)) Log.d.error(error.message, this);
      foreach (var projectile in tankModule.findCarProjectileBinding(car, parameters.carSprites).rightValue)
        dt.track(new TankPlayUIModule.Init(tankModule, parameters, projectile, actionsActive, enableMovementControls));

      var seeking = car.GetComponentInChildrenOption<CarSeekingProjectileBinding>();
      seekingModule.gameObject.SetActive(seeking.isSome);
      foreach (var binding in seeking) dt.track(new SeekingProjectileUIModule.Init(
        seekingModule, binding, parameters, parameters.mainCamera, actionsActive, RxVal.cached(true),
        nonSeekingDirection, targetArea, car, enableMovementControls
      ));

      // With no rocket boost module set, the car's rocket is never looked up.
      foreach (var module in rocketBoost.value)
        car.GetComponentInChildrenOption<RocketBoostComponent>().voidFold(
          module.disable, rocket => module.bind(rocket, enableMovementControls, actionsActive)
        );
    }
  }
}
