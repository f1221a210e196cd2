using System;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace Assets.Code {
  /// <summary>One world's authored data: its levels, the player's starting health and, if it is sold, its IAP.</summary>
  public class WorldBinding : ScriptableObject {
    public enum AchievementType : byte { BACKFLIPS, FRONTFLIPS, STAR, TIME, LEVEL_FINISHED, PERFECT }

    [Serializable]
    public struct PlayerHp {
      public int hp;
      public PlayerHp(int hp) { this.hp = hp; }
    }

    [SerializeField] int _numberOfLevels;
    [SerializeField] PlayerHp _playerHp;
    public int numberOfLevels => _numberOfLevels;
    public PlayerHp playerHp => _playerHp;

    /// <summary>Set by the purchases setup for worlds that are sold.</summary>
    [NonSerialized] public Option<IAP> iap;
  }
}
