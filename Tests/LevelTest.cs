/*
 * Runs the level's asset swappers and the block grid's bombs, sponge and spawn egg inside the
 * engine host, then checks scene state after a set number of frames or seconds. The swapper tests
 * first register a Level whose world part maps type strings to arrays of sprites, prefabs, terrain
 * materials or sounds. They then create swappers that read those maps when they are activated. The
 * block tests make their block prefabs, then call blockGrid to build a 5x5 play zone with upgrade
 * models, and finally place blocks and advance time.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Code;
using Assets.modules.module_sounds;
using Code.AssetSwappers;
using Code.Blocks;
using Code.Blocks.ConsumableItems;
using Code.Blocks.MinecraftUpgradables;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.unity_setting_handles;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;
using static UnityEngine.EngineHost;
using LP = Assets.Code.WorldBindingLevelPart;
using Object = UnityEngine.Object;

namespace Tests {
  public class LevelTest : EngineTest {
    /// <summary>
    /// Set by blockGrid; the block tests place blocks through it and map world positions back to
    /// cells with it.
    /// </summary>
    BlockGridManager grid;
    /// <summary>
    /// Roster models for the spawner upgrade, made by blockGrid; the spawn test excludes them to
    /// find the one new creature.
    /// </summary>
    Creature creeper, zombie;

    /// <summary>The level, with the world part the swappers take their looks from.</summary>
    static void level(params (string field, object entries)[] part) {
      // A fresh world part per call, so each test sees only the type maps it passes in.
      var lp = ScriptableObject.CreateInstance<LP>();
      // Each pair names a list field of the part and its entries, e.g. ("sprites",
      // entries(("rock", ...))).
      foreach (var p in part) set(lp, p.field, p.entries);
      set(add<Level>(), "_worldBindingLp", lp);
    }

    /// <summary>
    /// Wraps (type, value) pairs as part entries keyed by their type string, keeping their order.
    /// </summary>
    static LP.Entry<A>[] entries<A>(params (string type, A value)[] es) => es.Select(e => new LP.Entry<A> {type = e.type, value = e.value}).ToArray();
    /// <summary>
    /// Each name becomes a new GameObject used as a prefab with scale (2, 2, 2), which the prefab
    /// swap test expects on the spawned child.
    /// </summary>
    static LP.PrefabAndScaleArray prefabs(params string[] names) =>
      new LP.PrefabAndScaleArray {array = names.Select(n => new LP.PrefabAndScale {prefab = new GameObject(n), scale = new Vector3(2, 2, 2)}).ToArray()};

    /// <summary>A swapper of the given type, set up before it wakes, as a scene loads it.</summary>
    static A swapper<A>(string type, Action<GameObject> before = null) where A : SwapBase {
      var go = new GameObject(type);
      // Starting inactive stops the added component from waking before _type is set, since Unity
      // defers Awake on an inactive object until it is activated.
      go.SetActive(false);
      var s = set(go.AddComponent<A>(), "_type", type);
      // Lets a test change components before the swapper wakes, e.g. the tree test sets
      // sortingOrder 4, which the spawned prefab must copy.
      before?.Invoke(go);
      // Activation is the point where the swapper looks up its type and applies or logs.
      go.SetActive(true);
      return s;
    }

    /// <summary>
    /// Captures what act writes to Console, which is where the swappers' error messages are read
    /// from.
    /// </summary>
    static string logged(Action act) {
      var console = Console.Out;
      var log = new StringWriter();
      Console.SetOut(log);
      // The finally block puts the previous writer back even if act throws, so later output is not
      // swallowed.
      try { act(); } finally { Console.SetOut(console); }
      return log.ToString();
    }

    /// <summary>
    /// One sprite swapper per case: a type with only sprites, a type with a prefab, and two types
    /// with nothing usable.
    /// </summary>
    [Fact] public void spriteSwapShowsAPrefabOfItsTypeElseARandomSpriteElseLogs() {
      Sprite sprite() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2());
      var s = new[] {sprite(), sprite()};
      // "tree" has both sprites and a prefab; "bush" has empty sprite and prefab arrays; "cave"
      // has no entry at all.
      level(("sprites", entries(("rock", new LP.SpriteArray {array = s}), ("tree", new LP.SpriteArray {array = s}), ("bush", new LP.SpriteArray {array = new Sprite[0]}))),
        ("prefabsWithScale", entries(("tree", prefabs("oak")), ("bush", prefabs()))));
      // "rock" has no prefab, so its renderer gets one of the two sprites, chosen at random.
      Assert.Contains(swapper<SpriteSwap>("rock").GetComponent<SpriteRenderer>().sprite, s);
      var tree = swapper<SpriteSwap>("tree", go => go.GetComponent<SpriteRenderer>().sortingOrder = 4);
      var oak = tree.transform.GetChild(0);
      // For "tree" the prefab wins: the renderer is disabled, the child is the oak clone, and its
      // SortingGroup takes order 4 from the renderer.
      Assert.Equal((false, "oak(Clone)", 4), (tree.GetComponent<SpriteRenderer>().enabled, oak.name, oak.GetComponent<SortingGroup>().sortingOrder));
      // An empty array and a missing type are both logged, and both leave the renderer enabled
      // with no sprite and no child.
      foreach (var type in new[] {"bush", "cave"}) {
        SpriteSwap swap = null;
        Assert.Contains($"[SpriteSwap] Type \"{type}\"", logged(() => swap = swapper<SpriteSwap>(type)));
        var look = swap.GetComponent<SpriteRenderer>();
        Assert.True(look.enabled && !look.sprite && swap.transform.childCount == 0);
      }
    }

    /// <summary>
    /// Covers the terrain-material, prefab and sound swappers, including the rule that only a
    /// collider on the Body layer makes a sound play.
    /// </summary>
    [Fact] public void otherSwappersApplyARandomEntryOfTheirTypeElseLogAndTheSoundPlaysOnceForABody() {
      var m = new[] {ScriptableObject.CreateInstance<Ferr2DT_TerrainMaterial>(), ScriptableObject.CreateInstance<Ferr2DT_TerrainMaterial>()};
      var clip = new AudioClip();
      level(("ferrMats", entries(("grass", new LP.Ferr2DMatArray {array = m}), ("snow", new LP.Ferr2DMatArray {array = new Ferr2DT_TerrainMaterial[0]}))),
        ("prefabsWithScale", entries(("bird", prefabs("crow", "owl")))),
        ("soundInfos", entries(("splash", new LP.SoundInfoArray {array = new[] {new SoundInfo(clip, .5f)}}))));
      // "grass" has two materials; either may be picked.
      Assert.Contains(swapper<FerrMatSwap>("grass").GetComponent<Ferr2DT_PathTerrain>().TerrainMaterial, m);
      var bird = swapper<PrefabSwap>("bird").transform.GetChild(0);
      // The child is a clone of crow or owl, scaled (2, 2, 2) as the entry sets.
      Assert.Equal((new Vector3(2, 2, 2), true), (bird.localScale, new[] {"crow(Clone)", "owl(Clone)"}.Contains(bird.name)));
      var splash = swapper<SoundOnTriggerSwapped>("splash");
      var body = add<Collider2D>();
      body.gameObject.layer = (int) Layers.Body;
      // A collider outside the Body layer plays nothing.
      triggerEnter(splash.gameObject, add<Collider2D>());
      Assert.Empty(AudioSource.played);
      triggerEnter(splash.gameObject, body);
      // Two enters by the same body still give one play, with the clip, position zero and volume
      // .5.
      triggerEnter(splash.gameObject, body);
      Assert.Equal(new[] {(clip, Vector3.zero, .5f)}, AudioSource.played);
      FerrMatSwap snow = null;
      PrefabSwap cave = null;
      // "snow" has an empty array, "cave" has no prefab entry, and "grass" exists only as a
      // material type, so the sound swapper has no "grass" entry.
      var log = logged(() => {
        snow = swapper<FerrMatSwap>("snow");
        cave = swapper<PrefabSwap>("cave");
        swapper<SoundOnTriggerSwapped>("grass");
      });
      foreach (var error in new[] {"[FerrMatSwap] Type \"snow\" is empty", "[PrefabSwap] Type \"cave\" does not", "[SoundOnTriggerSwapped] Type \"grass\" does not"})
        Assert.Contains(error, log);
      // The failed swappers change nothing: no material, no child, and still only the one earlier
      // sound.
      Assert.True(!snow.GetComponent<Ferr2DT_PathTerrain>().TerrainMaterial && cave.transform.childCount == 0 && AudioSource.played.Count == 1);
    }

    /// <summary>An upgrade asset with its initial value and levels.</summary>
    static S upgrade<S>(object initial, params object[] levels) where S : ScriptableObject {
      // Reflection fills any upgrade asset type.
      var so = ScriptableObject.CreateInstance<S>();
      // Takes the second generic argument of S's direct base type as the level type, so S must
      // derive directly from a generic base with at least two type arguments.
      var levelType = typeof(S).BaseType.GetGenericArguments()[1];
      var array = Array.CreateInstance(levelType, levels.Length);
      // Each level object gets its data in _data; e.g. upgrade<UpgradableWaterBomb>(bomb(1, 1),
      // bomb(20, 2)) has one level, bomb(20, 2).
      for (var i = 0; i < levels.Length; i++) array.SetValue(set(Activator.CreateInstance(levelType), "_data", levels[i]), i);
      return set(set(so, "_initialValue", initial), "_levels", array);
    }

    /// <summary>
    /// Chained set calls fill both private fields of one data object.
    /// </summary>
    static ItemBombUpgradeData bomb(uint amount, uint radius) =>
      set(set(new ItemBombUpgradeData(), "_amountSpawnedFromExplosion", amount), "_explosionRadius", radius);
    static CreatureSpawnerUpgradeData spawns(Creature c) => set(new CreatureSpawnerUpgradeData(), "_creatureAddedToSpawnRoster", c);

    /// <summary>A 5x5 grid with its models: water bomb 20 blocks radius 2, lava bomb 3 radius 2, sponge radius 1, creeper and zombie.</summary>
    void blockGrid() {
      creeper = add<Creature>("creeper");
      zombie = add<Creature>("zombie");
      var water = upgrade<UpgradableWaterBomb>(bomb(1, 1), bomb(20, 2));
      var spawner = upgrade<UpgradableCreatureSpawner>(spawns(creeper), spawns(zombie));
      // Stores level 1 for the water bomb and the spawner, so they use their upgraded levels; the
      // lava bomb and sponge get no stored level and keep their initial values.
      PlayerPrefs.SetInt(water.preferencesKey, 1);
      PlayerPrefs.SetInt(spawner.preferencesKey, 1);
      grid = add<BlockGridManager>();
      set(grid, "_minecraftPlayZone", new PlayZone {min = new Point2D(0, 0), max = new Point2D(4, 4)});
      grid.init(new MinecraftUpgradeModels(water, upgrade<UpgradableLavaBomb>(bomb(3, 2)),
        upgrade<UpgradableSponge>(set(new SpongeUpgradeData(), "_blockSuctionRadius", 1u)), spawner));
    }

    /// <summary>A block prefab with its sprites; made before the grid, so that it takes no cell.</summary>
    static B block<B>(string name) where B : Block {
      // add creates the block object; the child made next holds its sprites.
      var b = add<B>(name);
      new GameObject(name + " sprites").transform.SetParent(b.transform);
      // The sponge test watches this sprites child being pulled and then destroyed.
      return set(b, "_spritesParent", b.transform.GetChild(0));
    }

    /// <summary>
    /// Cells map to world positions one to one on z = 0, e.g. cell(3, 1) is (3, 1, 0).
    /// </summary>
    static Vector3 cell(int x, int y) => new Vector3(x, y, 0);

    /// <summary>
    /// Water at (0, 0) next to stone at (1, 0), then lava in the far corner (4, 4).
    /// </summary>
    [Fact] public void liquidBombFillsAtMostItsUpgradesAmountOfFreeZoneCellsInItsRadius() {
      var liquid = block<LiquidBlock>("liquid");
      LiquidBlockExplode bomb(LiquidBlockExplode.ExplosionType type) => set(set(block<LiquidBlockExplode>("bomb"), "liquidBlock", liquid), "_type", type);
      LiquidBlockExplode water = bomb(LiquidBlockExplode.ExplosionType.Water), lava = bomb(LiquidBlockExplode.ExplosionType.Lava);
      var stone = block<Block>("stone");
      blockGrid();
      // Lists the cells of all liquid clones, leaving out the prefab itself.
      Point2D[] filled() => Object.FindObjectsOfType<LiquidBlock>().Where(b => b != liquid).Select(b => grid.worldToGridPos(b.transform.position)).ToArray();
      grid.place(stone, cell(1, 0));
      grid.place(water, cell(0, 0));
      // Expected water cells: all non-negative cells within 2 of (0, 0) except (0, 0) itself and
      // the stone at (1, 0). The amount of 20 is more than that count, so every one is filled. The
      // key x*9+y sorts uniquely because y is at most 2.
      var free = new Point2D(0, 0).around(2).Where(p => p.x >= 0 && p.y >= 0 && (p.x > 1 || p.y > 0)).OrderBy(p => p.x * 9 + p.y).ToArray();
      Assert.Equal(free, filled().OrderBy(p => p.x * 9 + p.y));
      grid.place(lava, cell(4, 4));
      // Lava may land only on cells water left free; its amount is 3.
      var lavas = filled().Except(free).ToArray();
      Assert.Equal(3, lavas.Length);
      // Within radius 2 of (4, 4), clamped by the zone edge at 4.
      Assert.All(lavas, p => Assert.True(Math.Min(p.x, p.y) >= 2 && Math.Max(p.x, p.y) <= 4));
    }

    /// <summary>
    /// Liquid at (3, 3) and (1, 2) lies within radius 1 of the sponge at (2, 2), diagonal included;
    /// (4, 2) is two cells away.
    /// </summary>
    [Fact] public void spongePullsTheLiquidInItsRadiusAndRemovesItWhenTheTweenEnds() {
      var liquid = block<LiquidBlock>("liquid");
      // Each pull lasts between .2 s and .4 s.
      var sponge = set(block<MinecraftSponge>("sponge"), "suctionDuration", new FRange(.2f, .4f));
      blockGrid();
      var sprites = grid.place(liquid, cell(3, 3)).spritesParent;
      grid.place(liquid, cell(1, 2));
      grid.place(liquid, cell(4, 2));
      grid.place(sponge, cell(2, 2));
      // At .15 s no pull can have ended, yet the cells in range already read as free of liquid.
      run(.15f);
      Assert.Equal(new[] {false, false, true}, new[] {new Point2D(3, 3), new Point2D(1, 2), new Point2D(4, 2)}.Select(grid.isPositionTakenByLiquid));
      // The sprites of the (3, 3) liquid are mid-way toward the sponge at x = 2, not yet arrived.
      Assert.InRange(sprites.position.x, 2.01f, 2.99f);
      run(.3f);
      // By .45 s every pull has passed its .4 s maximum, so the sprites are destroyed and test
      // false.
      Assert.False(sprites);
    }

    /// <summary>
    /// The spawner's stored level gives a roster of creeper and zombie.
    /// </summary>
    [Fact] public void creatureSpawnClonesOneRosterCreatureAndRemovesItself() {
      var spawn = block<SingleRandomCreatureSpawn>("spawn egg");
      blockGrid();
      var placed = grid.place(spawn, cell(3, 1));
      // The spawn happens within one frame of placing.
      frame();
      var born = Object.FindObjectsOfType<Creature>().Except(new[] {creeper, zombie}).Single();
      Assert.Contains(born.name, new[] {"creeper(Clone)", "zombie(Clone)"});
      Assert.Equal(cell(3, 1), born.transform.position);
      // The egg block is destroyed and its cell is free again.
      Assert.False(placed || grid.isPositionTaken(new Point2D(3, 1)));
    }
  }
}
