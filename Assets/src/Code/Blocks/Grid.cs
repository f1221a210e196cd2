using System;
using System.Collections.Generic;
using Code.Blocks.MinecraftUpgradables;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace Code.Blocks {
  /// <summary>A cell of the block grid.</summary>
  [Serializable]
  public struct Point2D : IEquatable<Point2D> {
    public int x, y;
    public Point2D(int x, int y) { this.x = x; this.y = y; }

    /// <summary>The cells of the square of the given radius around this one, this one included.</summary>
    public IEnumerable<Point2D> around(uint radius) {
      var r = (int) radius;
      for (var dx = -r; dx <= r; dx++)
        for (var dy = -r; dy <= r; dy++)
          yield return new Point2D(x + dx, y + dy);
    }

    public bool Equals(Point2D other) => x == other.x && y == other.y;
    public override bool Equals(object obj) => obj is Point2D && Equals((Point2D) obj);
    public override int GetHashCode() => x * 397 ^ y;
    public override string ToString() => $"({x}, {y})";
  }

  public static class BlockGridData {
    public const float blockSize = 1;
    /// <summary>The world position of the cell's centre.</summary>
    public static Vector3 gridToWorldPos(Point2D p) => new Vector3(p.x * blockSize, p.y * blockSize, 0);
  }

  /// <summary>The cells blocks may be placed in, corners included.</summary>
  [Serializable]
  public struct PlayZone {
    public Point2D min, max;
    public bool insideZone(Point2D p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
  }

  /// <summary>The level's block grid: which block stands in each cell, and where blocks may be placed.</summary>
  public class BlockGridManager : MonoBehaviour {
    public static BlockGridManager instance;

    [SerializeField] PlayZone _minecraftPlayZone;
    public PlayZone minecraftPlayZone => _minecraftPlayZone;

    readonly Dictionary<Point2D, Block> blocks = new Dictionary<Point2D, Block>();
    MinecraftUpgradeModels models;

    void Awake() => instance = this;
    public void init(MinecraftUpgradeModels models) => this.models = models;

    public Point2D worldToGridPos(Vector3 worldPos) => new Point2D(
      Mathf.RoundToInt(worldPos.x / BlockGridData.blockSize), Mathf.RoundToInt(worldPos.y / BlockGridData.blockSize)
    );

    public bool isPositionTaken(Point2D p) => blocks.ContainsKey(p);
    public bool isPositionTakenByLiquid(Point2D p) => getBlock(p).exists(b => b is LiquidBlock);
    public Option<Block> getBlock(Point2D p) => blocks.TryGetValue(p, out var b) && b ? F.some(b) : F.none<Block>();

    /// <summary>Places a copy of the block in the cell at the given position and lets it act.</summary>
    public Block place(Block prefab, Vector3 worldPos) {
      var block = Instantiate(prefab, BlockGridData.gridToWorldPos(worldToGridPos(worldPos)), Quaternion.identity);
      block.placed(this, models);
      return block;
    }

    internal void register(Point2D p, Block b) => blocks[p] = b;
    internal void unregister(Point2D p, Block b) { if (getBlock(p).exists(old => old == b)) blocks.Remove(p); }
  }

  /// <summary>A block of the grid: it takes the cell it stands in while it lives.</summary>
  public class Block : MonoBehaviour {
    [SerializeField] Transform _spritesParent;
    public Transform spritesParent => _spritesParent;

    Option<Point2D> cell;

    void Awake() {
      var grid = BlockGridManager.instance;
      if (!grid) return;
      var p = grid.worldToGridPos(transform.position);
      grid.register(p, this);
      cell = F.some(p);
    }

    void OnDestroy() {
      foreach (var p in cell) if (BlockGridManager.instance) BlockGridManager.instance.unregister(p, this);
    }

    internal void placed(BlockGridManager grid, MinecraftUpgradeModels models) => invokeOnPlaced(grid, models);

    /// <summary>What the block does once placed in the grid.</summary>
    protected virtual void invokeOnPlaced(BlockGridManager gridManager, MinecraftUpgradeModels models) {}
  }

  /// <summary>A water or lava block.</summary>
  public class LiquidBlock : Block {}

  /// <summary>A mob that can be spawned at a position.</summary>
  public class Creature : MonoBehaviour {
    public Creature clone(Vector3 position) => Instantiate(this, position, Quaternion.identity);
  }
}
