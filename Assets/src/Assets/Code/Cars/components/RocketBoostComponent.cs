using System.Collections;
using UnityEngine;

namespace Assets.Code.Cars.components {
  /// <summary>The car's rocket: a boost pushes the car forward for a while, then needs rocketCooldown to recharge.</summary>
  public class RocketBoostComponent : MonoBehaviour {
    [SerializeField] BaseCar car;
    [SerializeField] float _rocketCooldown = 5, duration = 1, speed = 10;
    public float rocketCooldown => _rocketCooldown;

    public IEnumerator rocketRoutine() {
      for (var left = duration; left > 0; left -= Time.deltaTime) {
        car.transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
        yield return null;
      }
    }
  }
}
