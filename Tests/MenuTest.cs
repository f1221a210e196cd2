/*
 * Exercises menu-side pieces without a scene: each test builds ScriptableObjects and components by
 * hand, fills their private serialized fields through set, and checks the text, scale, colour,
 * texture or value that comes out. Static state drives the code under test. That state is
 * PlayerPrefs keys, MiningTools.set and the promotion ads' texture lists. The set and the lists
 * are reset in finally blocks so later tests start empty. The generic helpers at the top build
 * upgrade data whose levels are priced from 5 upward, for the first two tests.
 */
using System;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Reflection;
using AdvancedInspector;
using Assets;
using Assets.Code;
using Assets.Code.Advanced;
using Assets.Code.Ads.GreedyGame;
using Assets.Code.Blocks;
using Assets.Code.Cars;
using Assets.Code.Models;
using Assets.Code.Screens;
using Code.Blocks;
using Code.Blocks.MinecraftUpgradables;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Bomb = ItemBombUpgradeData;
using Model = Code.Blocks.UpgradeModel<UpgradeDataWithVisual, LevelData<UpgradeDataWithVisual>>;
using Promotion = Assets.Code.Ads.GreedyGame.GreedyGamePromotion;
using Tool = Code.Blocks.MiningTools.MiningTool;
using Windy = Assets.WindySpriteHelper.WindySpriteData;

namespace Tests {
  public class MenuTest : SceneTest {
    /// <summary>
    /// Makes a sprite over a new size×size texture, with both pivot coordinates equal to pivot and
    /// one pixel per unit; the default 1×1 texture is what the billboard test later reads back as
    /// width 1.
    /// </summary>
    static Sprite sprite(float pivot = 0, int size = 1) => Sprite.Create(new Texture2D(size, size), new Rect(0, 0, size, size), new Vector2(pivot, pivot), 1);
    /// <summary>
    /// Creates a D and sets one field, by default _visual, to value, or to a fresh sprite when
    /// value is null; so data&lt;Bomb&gt;() gives upgrade data with its own visual.
    /// </summary>
    static D data<D>(string field = "_visual", object value = null) where D : class, new() => set(new D(), field, value ?? sprite());
    /// <summary>Levels priced 5, 6, …</summary>
    static L[] levels<L>(params object[] data) where L : class, new() => data.Select((d, i) => set(new L(), "_data", d, "_price", i + 5)).ToArray();
    /// <summary>
    /// The title is always the asset type's name and the description always "about", which is why
    /// the panel and generic-model asserts expect those strings.
    /// </summary>
    static S upgradable<S>(object initial, Array levels) where S : ScriptableObject =>
      set(ScriptableObject.CreateInstance<S>(), "_title", typeof(S).Name, "_description", "about", "_initialValue", initial, "_levels", levels);
    /// <summary>
    /// Wraps a mining tool with an initial value and two levels priced 5 and 6 in the generic model
    /// the panel shows; the tool's saved level must already be in PlayerPrefs.
    /// </summary>
    static Model tool<S>() where S : UpgradableSO<MiningSpeedData, MiningSpeedDataWithPrice> => new Model(
      upgradable<S>(data<MiningSpeedData>(), levels<MiningSpeedDataWithPrice>(data<MiningSpeedData>(), data<MiningSpeedData>())).toGeneric((UpgradeDataWithVisual) null));

    [Fact] public void upgradePanelShowsLockedUnlockedAndMaxedTools() {
      Text name = add<Text>(), description = add<Text>(), number = add<Text>(), upgrade = add<Text>();
      var bar = add<Image>();
      var border = add<SuperOutline>();
      var panel = set(add<SelectedUpgradableBinding>(), "selectedItemName", name, "selectedItemDescription", description,
        "selectedItemLevelNumber", number, "selectedItemLevelText", add<Text>(), "upgradeText", upgrade, "selectedItemImage", add<Image>(),
        "selectedItemProgressionSlider", bar, "border", border, "selectedItemLevelProgress", new GameObject());
      // Of the three upgrade colours only the third has a blue part, so border.effectColor.b reads
      // 1 only for the colour the maxed shovel gets.
      var colors = set(ScriptableObject.CreateInstance<MinecraftColorsSO>(), "upgradeColors", new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) });
      // Saved levels: the pickaxe at 1 of its 2 levels (bar 0.5), the shovel at 2 of 2 (maxed, bar
      // 1).
      PlayerPrefs.SetInt("pickaxe-mining-speed", 1);
      PlayerPrefs.SetInt("shovel-mining-speed", 2);
      var selected = RxRef.a(tool<UpgradablePickaxe>());
      var tracker = new DisposableTracker();
      // Flattens everything the panel drives into one string, so each state is checked by a single
      // assert.
      string shown() => $"{name.text} {description.text}|{number.text} {number.gameObject.activeSelf} {upgrade.gameObject.activeSelf} {bar.transform.localScale.x} {border.effectColor.b}";
      try {
        // Until MiningTools.set holds the selected tool, the panel shows the lock message and
        // hides the level number and the upgrade text.
        new SelectedUpgradableBinding.Init(panel, selected, colors, tracker);
        Assert.Equal("UpgradablePickaxe Unlock this item by playing story mode.|02 False False 0.5 0", shown());
        // Adding the tools to the shared set updates the already bound panel without another Init.
        MiningTools.set.value = ImmutableHashSet.Create(Tool.Pickaxe, Tool.Shovel);
        Assert.Equal("UpgradablePickaxe about|02 True True 0.5 0", shown());
        // Changing the reactive selection rebinds the panel: a maxed tool reads "Max", fills the
        // bar and hides the upgrade text.
        selected.value = tool<UpgradableShovel>();
        Assert.Equal("UpgradableShovel about|Max True False 1 1", shown());
      } finally {
        tracker.Dispose();
        // The set is static, so it is emptied for later tests even when an assert fails.
        MiningTools.set.value = ImmutableHashSet<Tool>.Empty;
      }
    }

    [Fact] public void upgradeModelsFollowSavedLevelsAndWidenToGeneric() {
      PlayerPrefs.SetInt("water-bomb", 2);
      PlayerPrefs.SetInt("creature-spawner", 1);
      var creatures = new[] { add<Creature>(), add<Creature>(), add<Creature>() };
      var spawns = creatures.Select(c => data<CreatureSpawnerUpgradeData>("_creatureAddedToSpawnRoster", c)).ToArray();
      var water = upgradable<UpgradableWaterBomb>(data<Bomb>(), levels<ItemBombUpgradeDataWithPrice>(data<Bomb>(), data<Bomb>()));
      var models = new MinecraftUpgradeModels(water, upgradable<UpgradableLavaBomb>(data<Bomb>(), levels<ItemBombUpgradeDataWithPrice>(data<Bomb>())),
        upgradable<UpgradableSponge>(data<SpongeUpgradeData>(), levels<SpongeUpgradeDataWithPrice>()),
        upgradable<UpgradableCreatureSpawner>(spawns[0], levels<CreatureSpawnerUpgradeDataWithPrice>(spawns[1], spawns[2])));
      // creature-spawner is saved at level 1, so the roster holds the initial creature and the
      // first level's creature but not the second level's.
      Assert.Equal(creatures.Take(2), models.creatureSpawnRoster.value.a);
      var top = models.consumables.waterBomb.generic.currentLevel.value;
      var first = models.consumables.lavaBomb.safe.currentLevel.value;
      // The water bomb is saved at 2 of its 2 levels, so it has no next price. The lava bomb has
      // no saved key, so it sits at level 0 and its next price is its first level's, 5.
      Assert.Equal("2 None 0 Some(5)", $"{top.levelIndex} {top.nextLevelPrice} {first.levelIndex} {first.nextLevelPrice}");
      // The current level's data is the very object stored in the asset's second level.
      Assert.Same(water.levels[1].data, top.data);

      // Widening to the generic model keeps the description and preferences key, gives no mining
      // tool, and keeps each level's data and price in order.
      var wide = water.toGeneric((UpgradeDataWithVisual) null);
      Assert.Equal("about water-bomb None", $"{wide.description} {wide.preferencesKey} {wide.miningTool}");
      Assert.Equal(water.levels.Select(l => new LevelData<UpgradeDataWithVisual>(l.data, l.price)), wide.levels);
    }

    [Fact] public void promotionTexturesReachTheNativeAdsWhenThePlayScreenStarts() {
      // The object is inactive while the ad component is added and its fields set, so they are in
      // place when Unity wakes the component on activation; the no-fill mode is set only on
      // billboards.
      SpriteRenderer ad<A>(GreedyGameBillboard.NoFillMode mode = 0) where A : GreedyGameNativeAd {
        var renderer = add<SpriteRenderer>();
        renderer.sprite = sprite();
        renderer.gameObject.SetActive(false);
        if (set(renderer.gameObject.AddComponent<A>(), "spriteToReplace", renderer) is GreedyGameBillboard b) set(b, "noFillMode", mode);
        renderer.gameObject.SetActive(true);
        return renderer;
      }
      Texture2D board = new Texture2D(4, 4), coin = new Texture2D(2, 2);
      // The promotion names one country; initFor yields its textures only for that code and none
      // for another.
      var promotion = set(ScriptableObject.CreateInstance<Promotion>(), "_targetCountryCode", "LT", "billboardTextures", new[] { board }, "coinTextures", new[] { coin });
      var playScreen = add<PlayScreen>();
      try {
        Assert.True(promotion.initFor("US").isNone);
        var init = promotion.initFor("LT").get;
        // These lists are static and shared by every ad of that kind, hence the reset in finally.
        GreedyGameBillboard.textures = init.billboardTextures;
        GreedyGameCoin.textures = init.coinTextures;
        var billboard = ad<GreedyGameBillboard>();
        // The billboard exists before the play screen's init and the coin is made after it; both
        // end up showing the promotion's textures.
        playScreen.init();
        Assert.Same(board, billboard.sprite.texture);
        Assert.Same(coin, ad<GreedyGameCoin>().sprite.texture);
        // With no billboard textures the no-fill mode decides: DisableGameObject hides the object,
        // LeaveDefaultTexture keeps the 1×1 sprite texture.
        GreedyGameBillboard.textures = ImmutableList<Texture2D>.Empty;
        var hidden = ad<GreedyGameBillboard>(GreedyGameBillboard.NoFillMode.DisableGameObject);
        var kept = ad<GreedyGameBillboard>(GreedyGameBillboard.NoFillMode.LeaveDefaultTexture);
        Assert.Equal("False True 1", $"{hidden.gameObject.activeSelf} {kept.gameObject.activeSelf} {kept.sprite.texture.width}");
      } finally {
        GreedyGameBillboard.textures = GreedyGameCoin.textures = ImmutableList<Texture2D>.Empty;
        // Unity's Destroy takes effect only at the end of a frame, so one frame is run to remove
        // the play screen before the next test.
        UnityEngine.Object.Destroy(playScreen.gameObject);
        EngineHost.frame();
      }
    }

    [Fact] public void plainCallsAnimateColourFadeAndPickIcons() {
      var source = new Material(Shader.Find("s"));
      var renderers = new[] { add<MeshRenderer>(), add<MeshRenderer>() };
      // Two renderers share one source material while a third below gets a separate material, to
      // see how Animated groups renderers by material.
      foreach (var r in renderers) r.gameObject.AddComponent<Animated>().GetComponent<Renderer>().sharedMaterial = source;
      var other = add<MeshRenderer>();
      other.gameObject.AddComponent<Animated>().GetComponent<Renderer>().sharedMaterial = new Material(source);
      // After six frames the first two renderers share one new material with offset 0.5,0.5 and
      // scale 0.25, while the source itself keeps offset 0.
      for (var i = 0; i < 6; i++) EngineHost.frame();
      var copy = renderers[1].sharedMaterial;
      Assert.Equal("0.5 0.5 0.25 True 0", $"{copy.mainTextureOffset.x} {copy.mainTextureOffset.y} {copy.mainTextureScale.x} {copy == renderers[0].sharedMaterial} {source.mainTextureOffset.x}");
      // The renderer with its own material gets a separate animated copy, with the same offset.
      Assert.Equal("0.5 0.5 False", $"{other.sharedMaterial.mainTextureOffset.x} {other.sharedMaterial.mainTextureOffset.y} {other.sharedMaterial == copy}");

      var go = new GameObject();
      // Inactive while the WindySprite fields are set, so its mesh is built from these values when
      // the object is activated.
      go.SetActive(false);
      set(go.AddComponent<WindySprite>(), "sprite", sprite(.5f, 255), "type", WindySprite.Type.LINEAR, "shift", (byte) 7);
      go.SetActive(true);
      string colours(Mesh m) => string.Join("|", m.colors32.Select(c => $"{c.r} {c.g} {c.b}"));
      // For a LINEAR sprite the four vertex colours carry the corners as 0 or 255 in red and green
      // and the shift, 7, in blue; the renderer gets the Sprites/Windy shader.
      Assert.Equal("0 0 7|255 0 7|255 255 7|0 255 7", colours(go.GetComponent<MeshFilter>().sharedMesh));
      Assert.Equal("Sprites/Windy", go.GetComponent<MeshRenderer>().sharedMaterial.shader.name);
      Assert.StartsWith("0 0 3|180 0 3|", colours(WindySpriteHelper.getModifiedMesh(new Windy(sprite(0, 255), WindySprite.Type.CIRCULAR, 3), false)));

      set(add<DirectionPointerBinding>(), "pointerRenderers", new Renderer[] { renderers[0] }).setAlpha(.3f);
      // The two renderers shared one material above, yet only the listed renderer's alpha changes,
      // so setAlpha does not write through to that shared material.
      Assert.Equal("0.3 1", $"{renderers[0].sharedMaterial.color.a} {renderers[1].sharedMaterial.color.a}");

      var icons = ScriptableObject.CreateInstance<AchievementIcons>();
      icons.star = sprite();
      Assert.Same(icons.star, icons.iconByType(WorldBinding.AchievementType.STAR));
      // An achievement type with no icon throws instead of returning null.
      Assert.Throws<ArgumentOutOfRangeException>(() => icons.iconByType(WorldBinding.AchievementType.LEVEL_FINISHED));
    }

    [Fact] public void valueTypesAreEqualByValue() {
      // Equal values must compare and hash equal, and changing one part must break equality.
      void eq(object a, object same, object other) {
        Assert.Equal(a, same);
        Assert.Equal(a.GetHashCode(), same.GetHashCode());
        Assert.NotEqual(a, other);
      }
      LevelCompletedNormalData completed(int level, int stars) => new LevelCompletedNormalData(new LevelCompletedCommonData(new LevelId(level)), stars);
      eq(completed(2, 3), completed(2, 3), completed(2, 2));
      var levels = ImmutableList.Create(new LevelData<int>(1, 5));
      eq(levels[0], new LevelData<int>(1, 5), new LevelData<int>(1, 6));
      Upgradable<int, LevelData<int>> upgradable(Option<Tool> tool) => new Upgradable<int, LevelData<int>>("t", "d", "k", 0, levels, tool);
      // The optional mining tool takes part in equality: none differs from Some(Axe).
      eq(upgradable(F.none<Tool>()), upgradable(F.none<Tool>()), upgradable(Tool.Axe.some()));
      var texture = new Texture2D(1, 1);
      var trackers = new Url[0];
      Promotion.VideoData video(string url) => new Promotion.VideoData("a", new Url(url), trackers, trackers, texture);
      eq(video("u"), video("u"), video("v"));
      var prefabs = new[] { new UIClickForwarderPrefab(), new UIClickForwarderPrefab() };
      var car = add<CarBinding>();
      eq(new Promotion.PromoCarData(car, prefabs[0], prefabs[1]), new Promotion.PromoCarData(car, prefabs[0], prefabs[1]), new Promotion.PromoCarData(car, prefabs[1], prefabs[0]));
      var s = sprite();
      eq(new Windy(s, WindySprite.Type.LINEAR, 1), new Windy(s, WindySprite.Type.LINEAR, 1), new Windy(s, WindySprite.Type.LINEAR, 2));
    }

    [Fact] public void formattableStringFormatsWhenAskedAndRefreshReachesItsListeners() {
      // Reflection finds FormattableStringFactory in the game's own assembly; it is the factory C#
      // uses when an interpolated string is typed as FormattableString.
      var create = typeof(GameCoinsModel).Assembly.GetType("System.Runtime.CompilerServices.FormattableStringFactory").GetMethod("Create");
      var arguments = new object[] { 1.5, "a" };
      var formattable = (IFormattable) create.Invoke(null, new object[] { "{0}|{1}", arguments });
      // The change made after creation shows in the result, so the formattable holds the array
      // passed to Create and formats only when ToString runs, here with a comma as decimal
      // separator.
      arguments[1] = "b";
      Assert.Equal("1,5|b", formattable.ToString(null, new NumberFormatInfo { NumberDecimalSeparator = "," }));
      // A null format is rejected with ArgumentNullException, which reflection wraps in
      // TargetInvocationException.
      Assert.IsType<ArgumentNullException>(Assert.Throws<TargetInvocationException>(() => create.Invoke(null, new object[] { null, arguments })).InnerException);

      var rebuilt = false;
      AdvancedInspectorForceRefresh listener = rebuild => rebuilt = rebuild;
      // Refresh with no listeners must not throw; Refresh(true) then passes true to the listener
      // added after it.
      AdvancedInspectorAttribute.Refresh();
      AdvancedInspectorAttribute.OnForceRefresh += listener;
      AdvancedInspectorAttribute.Refresh(true);
      AdvancedInspectorAttribute.OnForceRefresh -= listener;
      Assert.True(rebuilt);
    }
  }
}
