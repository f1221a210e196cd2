/*
 * An inspector-filled set of achievement sprites, with a lookup from achievement type to sprite.
 */
using System;
using UnityEngine;

namespace Assets.Code.Advanced {
  public class AchievementIcons : ScriptableObject {
    public Sprite backFlip;
    public Sprite frontFlip;
    public Sprite star;
    public Sprite time;
    public Sprite levelFinished;
    public Sprite perfect;

    /// <summary>
    /// Covers BACKFLIPS, FRONTFLIPS, STAR and TIME. Any other AchievementType value throws
    /// ArgumentOutOfRangeException carrying the offending value.
    /// </summary>
    public Sprite iconByType(WorldBinding.AchievementType type) {
      switch (type) {
        case WorldBinding.AchievementType.BACKFLIPS:
          return backFlip;
        case WorldBinding.AchievementType.FRONTFLIPS:
          return frontFlip;
        case WorldBinding.AchievementType.STAR:
          return star;
        case WorldBinding.AchievementType.TIME:
          return time;
        default:
          throw new ArgumentOutOfRangeException(nameof(type), type, null);
      }
    }
  }
}
