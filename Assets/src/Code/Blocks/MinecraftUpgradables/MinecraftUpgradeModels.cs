/*
 * Builds the upgrade models that placed blocks read. Each of the four consumable upgrades gets a
 * model under its own types and one widened to the shared visual data. The creature spawn roster
 * is derived from the spawner model's current level.
 */
using System.Collections.Immutable;
using com.beltelor.LORVARELLib.Collection;
using com.beltelor.LORVARELLib.Reactive;

namespace Code.Blocks.MinecraftUpgradables {
  /// <summary>An upgrade track both as its own types (safe) and widened to what every upgrade shows (generic).</summary>
  public class UpgradeModels<Data, DataWithPrice> where DataWithPrice : LevelData<Data> where Data : UpgradeDataWithVisual {
    public readonly UpgradeModel<Data, DataWithPrice> safe;
    public readonly UpgradeModel<UpgradeDataWithVisual, LevelData<UpgradeDataWithVisual>> generic;

    public UpgradeModels(IUpgradable<Data, DataWithPrice> upgradable) {
      // UpgradeModel reads the saved level from PlayerPrefs once, in its constructor, so this
      // model holds the level as it stood when it was built.
      safe = new UpgradeModel<Data, DataWithPrice>(upgradable);
      generic = new UpgradeModel<UpgradeDataWithVisual, LevelData<UpgradeDataWithVisual>>(
        upgradable.toGeneric((UpgradeDataWithVisual) null)
      );
    }
  }

  /// <summary>The models of the upgrades that blocks read when they are placed.</summary>
  public class MinecraftUpgradeModels {
    public class Consumables {
      public readonly UpgradeModels<ItemBombUpgradeData, ItemBombUpgradeDataWithPrice> waterBomb, lavaBomb;
      public readonly UpgradeModels<SpongeUpgradeData, SpongeUpgradeDataWithPrice> sponge;
      public readonly UpgradeModels<CreatureSpawnerUpgradeData, CreatureSpawnerUpgradeDataWithPrice> creatureSpawner;

      public Consumables(
        UpgradableWaterBomb waterBomb, UpgradableLavaBomb lavaBomb, UpgradableSponge sponge,
        UpgradableCreatureSpawner creatureSpawner
      ) {
        // The water and lava bombs share data types but are separate upgradables, so each has its
        // own track.
        this.waterBomb = new UpgradeModels<ItemBombUpgradeData, ItemBombUpgradeDataWithPrice>(waterBomb);
        this.lavaBomb = new UpgradeModels<ItemBombUpgradeData, ItemBombUpgradeDataWithPrice>(lavaBomb);
        this.sponge = new UpgradeModels<SpongeUpgradeData, SpongeUpgradeDataWithPrice>(sponge);
        this.creatureSpawner = new UpgradeModels<CreatureSpawnerUpgradeData, CreatureSpawnerUpgradeDataWithPrice>(creatureSpawner);
      }
    }

    public readonly Consumables consumables;
    /// <summary>The creatures a spawn may pick, following the creature spawner's level.</summary>
    public readonly IRxVal<NonEmpty<ImmutableArray<Creature>>> creatureSpawnRoster;

    public MinecraftUpgradeModels(
      UpgradableWaterBomb waterBomb, UpgradableLavaBomb lavaBomb, UpgradableSponge sponge,
      UpgradableCreatureSpawner creatureSpawner
    ) {
      // This must come first, because the roster below reads consumables.creatureSpawner.
      consumables = new Consumables(waterBomb, lavaBomb, sponge, creatureSpawner);
      // UpgradeModel clamps levelIndex to 0 through levels.Count, so the uint cast never sees a
      // negative. Index 0 is the initial value, so a saved level of 2 asks for roster 2.
      creatureSpawnRoster = consumables.creatureSpawner.safe.currentLevel.map(
        level => creatureSpawner.creatureSpawnRoster((uint) level.levelIndex)
      );
    }
  }
}
