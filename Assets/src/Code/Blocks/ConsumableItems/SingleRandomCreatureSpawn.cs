/*
 * Block that, once placed, clones one creature chosen at random from the upgrade model's spawn
 * roster at its own position and then destroys itself.
 */
using Code.Blocks.MinecraftUpgradables;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using UnityEngine;

namespace Code.Blocks.ConsumableItems {
  public class SingleRandomCreatureSpawn : Block {
    protected override void invokeOnPlaced(BlockGridManager gridManager, MinecraftUpgradeModels models) {
      base.invokeOnPlaced(gridManager, models);
      var rng = Rng.now;
      // The random pick uses a time-seeded Rng.
      models.creatureSpawnRoster.value.random(ref rng).clone(transform.position);
      // The block is removed after the clone has been made at its position.
      Destroy(gameObject);
    }
  }
}
