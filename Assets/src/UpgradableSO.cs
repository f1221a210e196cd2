/*
 * Defines upgrade tracks as ScriptableObject assets whose title, description, starting value and
 * level list are set in the Unity editor. UpgradableSO exposes those serialized fields through
 * IUpgradable and leaves the preferences key to each concrete asset type, and the tool-type tracks
 * also override the mining tool. Each concrete class fixes its data and level types and gets a
 * create-menu entry. The creature spawner additionally builds the roster of creatures unlocked up
 * to a given level.
 */
using com.beltelor.LORVARELLib.Collection;
using UnityEngine;
using JetBrains.Annotations;
using Code.Blocks;
using static Code.Blocks.MiningTools;
using com.beltelor.LORVARELLib.Functional;
using System.Collections.Immutable;
using System.Collections.Generic;
using com.beltelor.LORVARELLib.validations;
using com.beltelor.LORVARELLib.Extensions;
 
public interface IDataWithPrice {
  int price { get; }
}

public abstract class UpgradableSO<Data, DataWithPrice>
  : ScriptableObject, IUpgradable<Data, DataWithPrice>
  where DataWithPrice : LevelData<Data> {

  [SerializeField, NotNull] private string _title;
  [SerializeField, NotNull] private string _description;
  [SerializeField] private Data _initialValue;
  [SerializeField, NotNull, NonEmpty] private DataWithPrice[] _levels;

  /// <summary>
  /// Caches the immutable wrapper of _levels; it stays null until levels is first read.
  /// </summary>
  private ImmutableList<DataWithPrice> __levels;
  /// <summary>
  /// The first read builds the list from the serialized array and stores it, and later reads return
  /// that same list, so changes to _levels after the first read are not reflected.
  /// </summary>
  public ImmutableList<DataWithPrice> levels => __levels ?? (__levels = System.Collections.Immutable.ImmutableList.Create(_levels));
  /// <summary>
  /// Each concrete asset supplies a fixed key string, and the keys differ across the shown
  /// subclasses.
  /// </summary>
  public abstract string preferencesKey { get; }

  /// <summary>
  /// The base property has no setter, so it returns the default Option value unless a subclass
  /// overrides it, as the mining-tool tracks do.
  /// </summary>
  public virtual Option<MiningTool> miningTool { get; }
  public string title { get => _title; }
  public string description { get => _description; }
  public Data initialValue { get => _initialValue; }
}

/// <summary>
/// The create-menu path adds an entry for making this asset in the Unity editor.
/// </summary>
[CreateAssetMenu(menuName = "Minecraft/Upgradable/Axe")]
public class UpgradableAxe : UpgradableSO<
  MiningSpeedData, MiningSpeedDataWithPrice
> {
  public override Option<MiningTool> miningTool => 
    MiningTool.Axe.some();
  public override string preferencesKey => "axe-mining-speed";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/Backpack")]
public class UpgradableBackpack : UpgradableSO<
  BackpackUpgradeData, BackpackUpgradeDataWithPrice
> {
  public override string preferencesKey => "backpack";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/CarJumpHeight")]
public class UpgradableCarJumpHeight : UpgradableSO<
  CarJumpHeightUpgradeData, CarJumpHeightUpgradeDataWithPrice
> {
  public override string preferencesKey => "car-jump-height";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/CarSpeed")]
public class UpgradableCarSpeed : UpgradableSO<
  CarSpeedUpgradeData, CarSpeedUpgradeDataWithPrice
> {
  public override string preferencesKey => "car-speed";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/CreatureSpawner")]
public class UpgradableCreatureSpawner : UpgradableSO<
  CreatureSpawnerUpgradeData, CreatureSpawnerUpgradeDataWithPrice
> {
  public override string preferencesKey => "creature-spawner";
  /// <summary>
  /// The sequence always starts with the initial creature, so converting it to a non-empty array
  /// cannot fail. For example, upgradeLevel 2 yields three creatures: the initial one plus those of
  /// levels 0 and 1.
  /// </summary>
  public NonEmpty<ImmutableArray<Creature>> creatureSpawnRoster(uint upgradeLevel) =>
    creatures(upgradeLevel).ToImmutableArray().toNonEmpty().__unsafeGetValue;

  private IEnumerable<Creature> creatures(uint upgradeLevel) {
    yield return initialValue.creatureAddedToSpawnRoster;

    // Stops at whichever is smaller, upgradeLevel or the number of levels, so a level past the
    // end, such as 10 with 5 levels, yields just six creatures.
    for (var i = 0; i < upgradeLevel && i < levels.Count; i++)
      yield return levels[i].data.creatureAddedToSpawnRoster;
  }
}

/// <summary>
/// Uses the same RocketUpgradeData types as UpgradableRocket, told apart only by the class and its
/// preferences key.
/// </summary>
[CreateAssetMenu(menuName = "Minecraft/Upgradable/Drill")]
public class UpgradableDrill : UpgradableSO<
  RocketUpgradeData, RocketUpgradeDataWithPrice
> {
  public override string preferencesKey => "drill";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/GoldenDuck")]
public class UpgradableGoldenDuck : UpgradableSO<
  GoldenDuckUpgradeData, GoldenDuckUpgradeDataWithPrice
> {
  public override string preferencesKey => "golden-duck";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/Laser")]
public class UpgradableLaser : UpgradableSO<
  LaserUpgradeData, LaserUpgradeDataWithPrice
> {
  public override string preferencesKey => "laser";
}

/// <summary>
/// Shares ItemBombUpgradeData with UpgradableWaterBomb; the two differ only in class and key.
/// </summary>
[CreateAssetMenu(menuName = "Minecraft/Upgradable/LavaBomb")]
public class UpgradableLavaBomb : UpgradableSO<
  ItemBombUpgradeData, ItemBombUpgradeDataWithPrice
> {
  public override string preferencesKey => "lava-bomb";
}

/// <summary>
/// One of several tracks over MiningSpeedData; these tracks differ only in the MiningTool they
/// return and their key.
/// </summary>
[CreateAssetMenu(menuName = "Minecraft/Upgradable/LavaBucket")]
public class UpgradableLavaBucket : UpgradableSO<
  MiningSpeedData, MiningSpeedDataWithPrice
> {
  public override Option<MiningTool> miningTool =>
    MiningTool.LavaBucket.some();
  public override string preferencesKey => "lava-bucket-mining-speed";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/Nuke")]
public class UpgradableNuke : UpgradableSO<
  NukeUpgradeData, NukeUpgradeDataWithPrice
> {
  public override string preferencesKey => "nuke";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/Pickaxe")]
public class UpgradablePickaxe : UpgradableSO<
  MiningSpeedData, MiningSpeedDataWithPrice
> {
  public override Option<MiningTool> miningTool => 
    MiningTool.Pickaxe.some();
  public override string preferencesKey => "pickaxe-mining-speed";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/Rocket")]
public class UpgradableRocket : UpgradableSO<
  RocketUpgradeData, RocketUpgradeDataWithPrice
> {
  public override string preferencesKey => "rocket";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/Shovel")]
public class UpgradableShovel : UpgradableSO<
  MiningSpeedData, MiningSpeedDataWithPrice
> {
  public override Option<MiningTool> miningTool =>
    MiningTool.Shovel.some();
  public override string preferencesKey => "shovel-mining-speed";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/Sponge")]
public class UpgradableSponge : UpgradableSO<
  SpongeUpgradeData, SpongeUpgradeDataWithPrice
> {
  public override string preferencesKey => "sponge";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/Tnt")]
public class UpgradableTnt : UpgradableSO<TntUpgradeData, TntUpgradeDataWithPrice>
{
  public override string preferencesKey => "tnt";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/Turret")]
public class UpgradableTurret : UpgradableSO<
  TurretUpgradeData, TurretUpgradeDataWithPrice
> {
  public override string preferencesKey => "turret";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/WaterBomb")]
public class UpgradableWaterBomb : UpgradableSO<
  ItemBombUpgradeData, ItemBombUpgradeDataWithPrice
> {
  public override string preferencesKey => "water-bomb";
}

[CreateAssetMenu(menuName = "Minecraft/Upgradable/WaterBucket")]
public class UpgradableWaterBucket : UpgradableSO<
  MiningSpeedData, MiningSpeedDataWithPrice
> {
  /// <summary>
  /// Follows the other tool tracks, tying this MiningSpeedData track to the water bucket.
  /// </summary>
  public override Option<MiningTool> miningTool =>
    MiningTool.WaterBucket.some();
  public override string preferencesKey => "water-bucket-mining-speed";
}
