using System.Collections.Immutable;
using com.beltelor.LORVARELLib.Reactive;

namespace Code.Blocks {
  public static class MiningTools {
    public enum MiningTool : byte { Axe, LavaBucket, Pickaxe, Shovel, WaterBucket }

    /// <summary>The tools the player has unlocked in story mode; none at first.</summary>
    public static readonly IRxRef<ImmutableHashSet<MiningTool>> set = RxRef.a(ImmutableHashSet<MiningTool>.Empty);
  }
}
