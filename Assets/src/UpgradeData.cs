/*
 * Holds the per-level data behind each upgrade track, as plain serializable classes filled in the
 * Unity inspector. Every data class carries a sprite and reports through asPurchasable whether it
 * can also be bought as a consumable. The mining and vehicle upgrades return none, while
 * consumable ones return their Purchasable price. Each data class is paired with an empty
 * LevelData subclass, giving Unity a concrete non-generic type to serialize for a level's data and
 * price.
 */
using System;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using Code.Blocks;
using JetBrains.Annotations;
using UnityEngine;
using com.beltelor.LORVARELLib.Extensions;

/// <summary>
/// Base of every data class here; subclasses decide purchasability by overriding asPurchasable.
/// </summary>
public abstract class UpgradeDataWithVisual {
  [SerializeField, NotNull] Sprite _visual;

  public abstract Option<Purchasable> asPurchasable { get; }

  public Sprite visual { get { return _visual; } }
}

public abstract class ConsumableUpgradeDataWithVisual : UpgradeDataWithVisual {
  [SerializeField] private Purchasable _purchasable;
  /// <summary>
  /// Always returns Some, since Purchasable is a struct; an unset one has a purchasePrice of 0.
  /// </summary>
  public override Option<Purchasable> asPurchasable => _purchasable.some();
  public Purchasable purchasable { get { return _purchasable; } }
}

/// <summary>
/// A struct with one serialized price, so it is copied by value and defaults to 0 when not set in
/// the inspector.
/// </summary>
[Serializable]
public struct Purchasable {
  [SerializeField] private int _purchasePrice;
  public int purchasePrice { get { return _purchasePrice; } }
}

#region Mining upgrades

[Serializable]
public class BackpackUpgradeData : UpgradeDataWithVisual {
  [SerializeField] float _inventorySizeMultiplier;
  /// <summary>
  /// Backpack, car and mining-speed upgrades cannot be bought as consumables, so they report None.
  /// </summary>
  public override Option<Purchasable> asPurchasable => Option<Purchasable>.None;
  public float inventorySizeMultiplier { get => _inventorySizeMultiplier; }
}

/// <summary>
/// Adds no members; it exists to give Unity a concrete, non-generic type for this level entry.
/// </summary>
[Serializable]
public class BackpackUpgradeDataWithPrice : LevelData<BackpackUpgradeData> {}

[Serializable]
public class CarSpeedUpgradeData : UpgradeDataWithVisual {
  [SerializeField] float _carSpeed;
  public override Option<Purchasable> asPurchasable => Option<Purchasable>.None;
  public float carSpeed { get { return _carSpeed; } }
}

[Serializable]
public class CarSpeedUpgradeDataWithPrice : LevelData<CarSpeedUpgradeData> {}

[Serializable]
public class CarJumpHeightUpgradeData : UpgradeDataWithVisual {
  [SerializeField] float _carJumpForce;
  public override Option<Purchasable> asPurchasable => Option<Purchasable>.None;
  public float carJumpForce { get { return _carJumpForce; } }
}

[Serializable]
public class CarJumpHeightUpgradeDataWithPrice : LevelData<CarJumpHeightUpgradeData> {}

[Serializable]
public class MiningSpeedData : UpgradeDataWithVisual {
  [SerializeField] float _miningSpeedMultiplier;
  public override Option<Purchasable> asPurchasable => Option<Purchasable>.None;
  public float miningSpeedMultiplier => _miningSpeedMultiplier;
}

[Serializable]
public class MiningSpeedDataWithPrice : LevelData<MiningSpeedData> {}
#endregion

#region Tnt, Cannon, Water stuff

[Serializable]
public class TntUpgradeData : ConsumableUpgradeDataWithVisual {
  [SerializeField] float _priceMultiplier;
  public float priceMultiplier { get { return _priceMultiplier; } }
}

[Serializable]
public class TntUpgradeDataWithPrice : LevelData<TntUpgradeData> {}

[Serializable]
public class NukeUpgradeData : ConsumableUpgradeDataWithVisual {
  [SerializeField] float _explosionSizeMultiplier;
  public float explosionSizeMultiplier { get { return _explosionSizeMultiplier; } }
}

[Serializable]
public class NukeUpgradeDataWithPrice : LevelData<NukeUpgradeData> {}

/// <summary>
/// Shared by the lava and water bomb tracks; both the spawn count and the radius are unsigned, so
/// neither can be negative.
/// </summary>
[Serializable]
public class ItemBombUpgradeData : ConsumableUpgradeDataWithVisual {
  [SerializeField] uint _amountSpawnedFromExplosion;
  [SerializeField] uint _explosionRadius;

  public uint amountSpawnedFromExplosion { get => _amountSpawnedFromExplosion; }
  public uint explosionRadius { get => _explosionRadius; }
}

[Serializable]
public class ItemBombUpgradeDataWithPrice : LevelData<ItemBombUpgradeData> {}

[Serializable]
public class GoldenDuckUpgradeData : ConsumableUpgradeDataWithVisual {
  [SerializeField] float _spawnRate;
  [SerializeField] uint _eggsToSpawn;

  public float spawnRate { get { return _spawnRate; } }
  public uint eggsToSpawn { get { return _eggsToSpawn; } }

}

[Serializable]
public class GoldenDuckUpgradeDataWithPrice : LevelData<GoldenDuckUpgradeData> {}

/// <summary>
/// Each level adds one creature, and UpgradableCreatureSpawner collects these into the spawn
/// roster.
/// </summary>
[Serializable]
public class CreatureSpawnerUpgradeData : ConsumableUpgradeDataWithVisual {
  [SerializeField] Creature _creatureAddedToSpawnRoster;

  public Creature creatureAddedToSpawnRoster { get => _creatureAddedToSpawnRoster; }
}

[Serializable]
public class CreatureSpawnerUpgradeDataWithPrice : LevelData<CreatureSpawnerUpgradeData> {}

/// <summary>
/// The rocket and drill tracks both use this data type.
/// </summary>
[Serializable]
public class RocketUpgradeData : ConsumableUpgradeDataWithVisual {
  [SerializeField] private uint _amountOfBlocksToDestroyInItsWay;
  [SerializeField] private Duration _timeToWaitBeforeEachBlock;

  public uint amountOfBlocksToDestroyInItsWay { get => _amountOfBlocksToDestroyInItsWay; }
  public Duration timeToWaitBeforeEachBlock { get => _timeToWaitBeforeEachBlock; }
}

[Serializable]
public class RocketUpgradeDataWithPrice : LevelData<RocketUpgradeData> {}

/// <summary>
/// The radius is stored unsigned, so it is never negative.
/// </summary>
[Serializable]
public class SpongeUpgradeData : ConsumableUpgradeDataWithVisual {
  [SerializeField] uint _blockSuctionRadius;
  public uint blockSuctionRadius { get => _blockSuctionRadius; }
}

[Serializable]
public class SpongeUpgradeDataWithPrice : LevelData<SpongeUpgradeData> {}

/// <summary>
/// Each turret level combines a Duration with a float range and fire rate, all read-only once
/// serialized.
/// </summary>
[Serializable]
public class TurretUpgradeData : ConsumableUpgradeDataWithVisual {
 [SerializeField] private Duration _duration; //the duration in which the turrets are alive
 [SerializeField] private float _range;
 [SerializeField] private float _fireRate;

 public Duration duration { get => _duration; }
 public float range { get => _range; }
 public float fireRate { get => _fireRate; }
}

[Serializable]
public class TurretUpgradeDataWithPrice : LevelData<TurretUpgradeData> {}

/// <summary>
/// Laser upgrades carry only a lifetime Duration, besides the inherited sprite and purchase price.
/// </summary>
[Serializable]
public class LaserUpgradeData : ConsumableUpgradeDataWithVisual {
  [SerializeField]
  private Duration _lifetimeDuration;

  public Duration lifetimeDuration {
    get { return _lifetimeDuration; }
  }
}

[Serializable]
public class LaserUpgradeDataWithPrice : LevelData<LaserUpgradeData> {}
#endregion
