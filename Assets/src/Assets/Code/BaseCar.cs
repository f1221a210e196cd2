/*
 * Holds a car's physics body, its tunables and what a level gives it. init stores whether a real
 * player drives it, its optional starting health and its level number, and moves it only when a
 * start position is given. setCarProperties replaces the whole property set.
 */
using System;
using Assets.Code.Models;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace Assets.Code {
  /// <summary>The car's tunables, built from its upgrades.</summary>
  [Serializable]
  public class CarProperties {
    public float speed, jumpForce;

    public CarProperties(float speed, float jumpForce) {
      this.speed = speed;
      this.jumpForce = jumpForce;
    }
  }

  /// <summary>The car's physics root: its body, its properties and what the level started it with.</summary>
  public class BaseCar : MonoBehaviour, ICarUsingLevelNumber, ICarWithSettableProperties {
    /// <summary>Where the level starts the car.</summary>
    public struct CarInitData {
      public readonly Vector3 position;
      public CarInitData(Vector3 position) { this.position = position; }
    }

    [SerializeField] Rigidbody2D _body;
    [SerializeField] CarProperties _properties;
    public Rigidbody2D body => _body;
    public CarProperties properties => _properties;

    public bool realPlayer { get; private set; }
    public Option<WorldBinding.PlayerHp> health { get; private set; }
    public LevelNumber levelNumber { get; private set; }

    public void init(
      bool realPlayer, Option<WorldBinding.PlayerHp> startingHealth,
      Option<CarInitData> carInitData, LevelNumber levelNumber
    ) {
      this.realPlayer = realPlayer;
      health = startingHealth;
      this.levelNumber = levelNumber;
      // Option enumerates zero or one value, so with no init data the car keeps the position it
      // was placed at.
      foreach (var data in carInitData) transform.position = data.position;
    }

    public void setCarProperties(CarProperties props) => _properties = props;
  }
}
