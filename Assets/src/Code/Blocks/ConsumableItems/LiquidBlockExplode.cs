/*
 * Block that, once placed, spawns liquid blocks on free grid cells around itself, optionally after
 * a delay. The number of blocks and the radius come from the current water-bomb or lava-bomb
 * upgrade level. After spawning, it runs its onStart events.
 */
using System.Collections;
using System.Linq;
using Assets.modules.code_events.Events;
using Code.Blocks.MinecraftUpgradables;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using JetBrains.Annotations;
using UnityEngine;

namespace Code.Blocks.ConsumableItems {
  public class LiquidBlockExplode : Block {
    [SerializeField] private ExplosionType _type;
    [SerializeField, NotNull] private LiquidBlock liquidBlock;
    [SerializeField, Range(0, 10)] private float delayBeforeStart;
    [SerializeField, AdvancedInspector.CreateDerived, NotNull] private CodeEvent[] onStart = CodeEvent.empty;

    protected override void invokeOnPlaced(BlockGridManager gridManager, MinecraftUpgradeModels models) {
      base.invokeOnPlaced(gridManager, models);
      // Each flag reflects the serialized enum, not any runtime state.
      var water = type == ExplosionType.Water;
      var lava = type == ExplosionType.Lava;

      // opt holds isWater when the type is water or lava and is empty otherwise. The empty branch
      // logs an error and falls back to 5 blocks within radius 6.
      var (quantity, radius) = (water || lava).opt(water).fold(
        () => {
          Log.d.error($"Unhandled {nameof(LiquidBlockExplode)} of type {type}");
          return F.t(5u, 6u);
        },
        isWater => {
          var upgrade = (isWater ? models.consumables.waterBomb : models.consumables.lavaBomb).safe.currentLevel.value.data;
          return F.t(upgrade.amountSpawnedFromExplosion, upgrade.explosionRadius);
        }
      );

      // The uint quantity is cast to int for takeRandomly.
      StartCoroutine(startSpawning(gridManager, (int) quantity, radius));
    }

    private IEnumerator startSpawning(BlockGridManager grid, int quantity, uint radius) {
      // A zero delay starts spawning in the same frame as placement.
      if (delayBeforeStart > 0) yield return new WaitForSeconds(delayBeforeStart);

      // Every spawned block is parented under this new object, whatever the explosion type.
      var goParent = new GameObject("Water Explosion Parts");
      var rng = Rng.now;
      // Candidate cells lie within radius of this block's cell, inside the play zone and not
      // taken. takeRandomly picks quantity of them using a time-seeded Rng, then each is converted
      // to a world position.
      foreach (var pos in
        grid
          .worldToGridPos(transform.position)
          .around(radius)
          .Where(p => grid.minecraftPlayZone.insideZone(p) && !grid.isPositionTaken(p))
          .takeRandomly(quantity, ref rng)
          .Select(BlockGridData.gridToWorldPos)
      ) {
        Instantiate(liquidBlock, pos, Quaternion.identity, goParent.transform);
      }

      // Runs only after the spawn loop, so the events fire after the liquid blocks exist.
      onStart.invoke();
    }

    public ExplosionType type => _type;
    
    public enum ExplosionType : byte {
      Lava, Water
    }
  }
}
