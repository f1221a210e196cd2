/*
 * Contract for cars set up with a player flag, optional starting health, optional init data and a
 * level number.
 */
using Assets.Code.Models;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code {
  public interface ICarUsingLevelNumber {
    void init(bool realPlayer, Option<WorldBinding.PlayerHp> startingHealth,
              Option<BaseCar.CarInitData> carInitData, LevelNumber levelNumber);
  }
}
