using Assets.Code.Screens;
using Assets.Code.Transformers;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Tween.fun_tween;
using UnityEngine;

namespace Assets.Code.Cars.Projectiles {
  /// <summary>A car-mounted cannon: an attack spawns its projectile at the muzzle.</summary>
  public class CarProjectileBinding : MonoBehaviour {
    [SerializeField] GameObject projectile;
    [SerializeField] float _fireCooldown = 1;
    public float fireCooldown => _fireCooldown;

    public void attack(BaseCar car, PlayScreen.EnableMovementControls enableMovementControls) =>
      Instantiate(projectile, transform.position, Quaternion.identity);
  }

  /// <summary>Launches a projectile that flies to the target, or to the given point when there is none.</summary>
  public class CarSeekingProjectileBinding : MonoBehaviour {
    [SerializeField] GameObject projectile;
    [SerializeField] float flightTime = .5f;

    public void fire(Either<Target, Vector3> target, PlayScreen.EnableMovementControls enableMovementControls) {
      var end = target.leftValue.fold(() => target.rightValue.get, t => t.transform.position);
      var flying = Instantiate(projectile, transform.position, Quaternion.identity);
      Tweener.tweenPosition(flying.transform, end, Eases.quadOut, flightTime).managed().play()
        .onEnd.subscribe(flying, _ => Destroy(flying));
    }
  }
}
