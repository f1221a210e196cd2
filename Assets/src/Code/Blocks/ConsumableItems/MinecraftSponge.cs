/*
 * Block that, once placed, pulls in every liquid block within the sponge upgrade's suction radius.
 * Each liquid block's sprites are moved to a temporary parent and tweened toward the sponge's cell
 * while shrinking to zero, and the block object is destroyed. All tweens run in parallel, and the
 * temporary parent is destroyed when the combined tween ends.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.modules.code_events.Events;
using Code.Blocks.MinecraftUpgradables;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Tween.fun_tween;
using UnityEngine;

namespace Code.Blocks.ConsumableItems {
  public class MinecraftSponge : Block {
    [SerializeField, AdvancedInspector.Help(AdvancedInspector.HelpType.Warning, "Don't set 'from' value higher than 'to'")]
    private FRange suctionDuration;
    [SerializeField, AdvancedInspector.CreateDerived] private CodeEvent[] onPlace = CodeEvent.empty;
    private TweenManager tweenManager;
    
    protected override void invokeOnPlaced(BlockGridManager gridManager, MinecraftUpgradeModels models) {
      base.invokeOnPlaced(gridManager, models);
      onPlace.invoke();

      var spriteParent = new GameObject("Sprite parents of liquid blocks");
      var startPosition = gridManager.worldToGridPos(transform.position);
      // The radius comes from the sponge upgrade's current level.
      var animation = animations(spriteParent, startPosition, gridManager,
        models.consumables.sponge.safe.currentLevel.value.data.blockSuctionRadius);
      var tween = TweenTimeline.parallelEnumerable(animation).build();
      
      // The temporary parent still holds every moved sprite, so destroying it on end removes them
      // all.
      tween.managed(0).play().onEnd.subscribe(gameObject, _ => {
        Destroy(spriteParent);
      });
    }

    /// <summary>
    /// Lazy: each block is handled when the timeline enumerates it. Reparenting the sprites first
    /// keeps them alive after the block's GameObject is destroyed.
    /// </summary>
    private IEnumerable<TweenTimelineElement> animations(GameObject spriteParent, Point2D startPos, BlockGridManager grid, uint radius) {
      foreach (var theLiquid in getBlocks(startPos, grid, radius)) {
        theLiquid.spritesParent.SetParent(spriteParent.transform);
        // The same duration drives both tweens, so movement and shrinking finish together.
        var duration = suctionDuration.random;
        var startValue = theLiquid.transform.position;
        // The target is the center of the sponge's grid cell.
        yield return Tweener.tweenPosition(theLiquid.spritesParent.transform, startValue, BlockGridData.gridToWorldPos(startPos),
          Eases.sineIn, duration);
        yield return Tweener.tweenScale(theLiquid.spritesParent.transform, theLiquid.spritesParent.localScale, Vector3.zero,
          Eases.sineIn, duration);
        // Runs when enumeration moves past the two tweens; the sprites were already reparented out
        // of this object.
        Destroy(theLiquid.gameObject);
      }
    }

    /// <summary>
    /// Cells around the start position that hold liquid, mapped to their blocks through getBlock.
    /// </summary>
    private IEnumerable<Block> getBlocks(Point2D startPos, BlockGridManager grid, uint radius) =>
      startPos.around(radius).Where(grid.isPositionTakenByLiquid).collect(grid.getBlock);
  }
}
