/*
 * Declares a serializable prefab reference type for LevelCoinsCounterView.
 */
using com.beltelor.LORVARELLib.Data;
using System;

namespace Assets.Code.Currency {
  [Serializable]
  public class LevelCoinsCounterViewPrefab : TagPrefab<LevelCoinsCounterView> { }
}
