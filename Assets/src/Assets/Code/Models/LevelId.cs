/*
 * Keeps the 0-based index used in storage keys and comparisons apart from the 1-based number shown
 * to the player, with value equality for ids and completion data.
 */
using System;

namespace Assets.Code.Models {
  /// <summary>A 0-based level index within a world.</summary>
  public struct LevelId : IEquatable<LevelId> {
    public readonly int index;
    public LevelId(int index) { this.index = index; }

    public bool Equals(LevelId other) => index == other.index;
    public override bool Equals(object obj) => obj is LevelId && Equals((LevelId) obj);
    /// <summary>
    /// The index itself serves as the hash.
    /// </summary>
    public override int GetHashCode() => index;
    public override string ToString() => $"{nameof(LevelId)}({index})";
  }

  /// <summary>The 1-based number a level is shown and played as.</summary>
  public struct LevelNumber {
    public readonly int number;
    /// <summary>
    /// Index 0 becomes number 1, index 4 becomes number 5.
    /// </summary>
    public LevelNumber(LevelId id) { number = id.index + 1; }
    public override string ToString() => $"{nameof(LevelNumber)}({number})";
  }

  /// <summary>What every level-completed variant shares.</summary>
  public class LevelCompletedCommonData : IEquatable<LevelCompletedCommonData> {
    public readonly LevelId levelId;
    public LevelCompletedCommonData(LevelId levelId) { this.levelId = levelId; }

    /// <summary>
    /// A null other is never equal; two completion data are equal when their level ids are.
    /// </summary>
    public bool Equals(LevelCompletedCommonData other) => !ReferenceEquals(other, null) && levelId.Equals(other.levelId);
    public override bool Equals(object obj) => Equals(obj as LevelCompletedCommonData);
    public override int GetHashCode() => levelId.GetHashCode();
    public override string ToString() => $"{nameof(LevelCompletedCommonData)}({levelId})";
  }
}
