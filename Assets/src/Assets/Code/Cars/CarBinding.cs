using UnityEngine;

namespace Assets.Code.Cars {
  /// <summary>An authored car: the prefab that a car selection or a promotion hands out.</summary>
  public class CarBinding : MonoBehaviour {
    [SerializeField] BaseCar _car;
    public BaseCar car => _car;
  }
}
