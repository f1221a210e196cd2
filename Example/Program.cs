/*
 * Drives the game end to end: scene() assembles the objects the game's start reads, filling their
 * private fields by name through set, and levelPrefab() builds the inactive level that later
 * appears as Level(Clone). Objects that need wiring are created inactive and switched on only
 * after their fields are filled, so no component wakes up with empty references. play() then
 * advances time with EngineHost.run and frame, clicks or holds UI objects found by name, and
 * prints the texts, counts and flags a player would see. The names given here double as lookup
 * keys for find, child and text, so renaming an object breaks every read that uses it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Code;
using Assets.Code.Ads.GreedyGame;
using Assets.Code.Blocks;
using Assets.Code.Cars.components;
using Assets.Code.Cars.Projectiles;
using Assets.Code.Currency;
using Assets.Code.Init;
using Assets.Code.Screens;
using Assets.Code.Screens.Bindings;
using Assets.Code.Screens.PlayUI;
using Assets.Code.Screens.PlayUI.Modules;
using Assets.Code.Screens.ScreenElements;
using Assets.Code.Screens.Unlock;
using Assets.Code.UI;
using Assets.modules.legacy_block_bar;
using Code.AssetSwappers;
using Code.Blocks;
using Code.Blocks.ConsumableItems;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Components.ui;
using com.beltelor.LORVARELLib.Utilities;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example {
  /// <summary>
  /// The host: plays the engine's part. It builds the scene objects the game's start expects (blank
  /// placeholders for art), sets their data as the scene and assets would, runs frames, clicks and
  /// presses a few UI objects, and prints what a player would see.
  /// </summary>
  public static class Program {
    /// <summary>
    /// Parents with worldPositionStays false, so the child keeps its local values instead of being
    /// adjusted to keep a world pose; active false lets fields be set before any component on it
    /// runs.
    /// </summary>
    static GameObject obj(string name, Transform parent = null, bool active = true) {
      var go = new GameObject(name);
      if (parent) go.transform.SetParent(parent, false);
      go.SetActive(active);
      return go;
    }

    static A add<A>(string name, Transform parent = null) where A : Component => obj(name, parent).AddComponent<A>();
    /// <summary>
    /// Returns the target, which is what allows the nested set(set(set(x, ...), ...), ...) chains
    /// below to fill several fields of one object in a single expression.
    /// </summary>
    static A set<A>(A target, string field, object value) where A : class => EngineHost.set(target, field, value);
    /// <summary>
    /// Builds a plain data object and fills its named fields in the given order; a tuple with a
    /// misspelled field name fails inside EngineHost.set, not here.
    /// </summary>
    static A data<A>(params (string field, object value)[] fields) where A : class, new() {
      var a = new A();
      foreach (var f in fields) set(a, f.field, f.value);
      return a;
    }
    /// <summary>
    /// A price level: the upgrade's data in _data and its coin price in _price, e.g.
    /// level(bomb("Water bomb II", 4, 2), 300).
    /// </summary>
    static A level<A, D>(D d, int price) where A : LevelData<D>, new() => data<A>(("_data", d), ("_price", price));
    static A so<A>(string name) where A : ScriptableObject { var a = ScriptableObject.CreateInstance<A>(); a.name = name; return a; }
    /// <summary>
    /// A blank 64x64 texture with its pivot at the centre; only the name matters, since play prints
    /// sprite and texture names to show which asset a swap picked.
    /// </summary>
    static Sprite sprite(string name) {
      var s = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(.5f, .5f));
      s.name = name;
      return s;
    }
    static Texture2D texture(string name) => new Texture2D(64, 64) { name = name };
    /// <summary>
    /// First throws when no object has exactly that name, so every lookup in play depends on the
    /// names used in scene and levelPrefab.
    /// </summary>
    public static GameObject find(string name) => Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject;
    /// <summary>A script the game keeps internal, which only scenes add.</summary>
    static Component script(string type, string name, Transform parent) =>
      obj(name, parent).AddComponent(typeof(WorldFuel).Assembly.GetType("Assets.Code.Screens.ScreenElements." + type));
    /// <summary>
    /// Searches direct children only, not deeper descendants; it throws when none has that name.
    /// </summary>
    public static GameObject child(Component c, string name) => c.transform.Cast<Transform>().First(t => t.name == name).gameObject;
    static UIClickForwarder button(string name, Transform parent) => add<UIClickForwarder>(name, parent);
    /// <summary>
    /// Sets both fields that UnityOption reads, turning it into a filled option that holds value.
    /// </summary>
    static A option<A>(A option, object value) where A : class => set(set(option, "_isSome", true), "_value", value);

    static void Main() {
      // Saved values go into a folder under the system temp directory; scene writes every key it
      // relies on before the game starts.
      PlayerPrefs.folder = Path.Combine(Path.GetTempPath(), "game-example");
      play(scene());
    }

    /// <summary>The game's scene with a saved game, as loading it would leave it: the start runs on the first frame.</summary>
    public static GameInit scene() {
      // The root stays inactive until the end of scene, so GameInit and every child wired below
      // wake only once all their fields are set.
      var game = obj("Game", null, false);
      var start = game.AddComponent<GameInit>();
      var ui = game.transform;

      // One world of 30 levels with 3 player hit points; its asset name "Forest" is the same
      // prefix as the saved-game keys written further down.
      var world = set(set(so<WorldBinding>("Forest"), "_numberOfLevels", 30), "_playerHp", new WorldBinding.PlayerHp(3));
      set(start, "worlds", new[] { world });
      set(start, "worldsOnSale", new[] { new GameInit.WorldOnSale { world = world, sku = "world.forest", priceCents = 299, coinPrice = 150 } });
      set(set(start, "allContentSku", "all.content"), "allContentPriceCents", 999);
      set(start, "coinPacks", new[] {
        new GameInit.CoinPack { sku = "coins.small", priceCents = 99, amount = 500, sweetPricingProductId = 1, sweetPricePoints = new[] {
          new GameInit.SweetPricePoint { sku = "coins.small.a", priceCents = 99 }, new GameInit.SweetPricePoint { sku = "coins.small.b", priceCents = 199 } } },
        new GameInit.CoinPack { sku = "coins.big", priceCents = 499, amount = 3000, extraAmount = 500 }
      });

      // The world screen: a level grid with pagination, total stars, fuel.
      var worlds = obj("Worlds", ui);
      set(start, "worldScreen", worlds);
      // Inactive until the panel, button template, pagination and carousel are set; it is switched
      // on below, once all of these are in place.
      var grid = obj("LevelGrid", worlds.transform, false);
      var panel = grid.AddComponent<LevelSelectPanelGrid>();
      var page = obj("Page", grid.transform);
      // A single button used as a template; play later counts the LevelButton objects in the scene
      // to learn how many the panel made.
      var levelButton = add<LevelButton>("LevelButton", grid.transform);
      set(levelButton, "label", add<Text>("Label", levelButton.transform));
      set(levelButton, "lockedLook", obj("Lock", levelButton.transform));
      // The Dot image is the template the bar copies for each page dot.
      var pagination = add<BlockBar>("Pagination", grid.transform);
      set(pagination, "blockTemplate", add<Image>("Dot", pagination.transform));
      set(set(set(set(panel, "grid", page), "button", levelButton), "pagination", pagination), "carousel", add<Carousel>("Carousel", grid.transform));
      set(script("WorldTotalStars", "Stars", worlds.transform), "text", add<Text>("StarsText", worlds.transform));
      // The fuel bar copies the Drop image once per unit of fuel; play counts the copies named
      // "Drop(Clone)" and treats white ones as full.
      var fuel = add<WorldFuel>("Fuel", worlds.transform);
      var fuelBar = add<BlockBar>("FuelBar", fuel.transform);
      set(fuelBar, "blockTemplate", add<Image>("Drop", fuelBar.transform));
      set(set(fuel, "bar", fuelBar), "refillButton", obj("Refill", fuel.transform));
      // RefillText ends up showing the "Refill in " prefix followed by the timer text, which play
      // prints next to the fuel count.
      var refill = script("RefillTimer", "RefillTimer", worlds.transform);
      set(set(refill, "prefix", "Refill in "), "timer", add<Text>("RefillText", refill.transform));
      grid.SetActive(true);

      // The coin counter and the buy-coins dialog.
      var coins = add<GameCoinsView>("Coins", ui);
      set(set(set(set(coins, "gameCoinImage", add<Image>("Coin", coins.transform)), "currencyText", add<Text>("Amount", coins.transform)),
        "buyCoins", button("Plus", coins.transform)), "plusIcon", obj("PlusIcon", coins.transform));
      // Range(0, 2) makes one button per entry of coinPacks: Pack0 for coins.small, Pack1 for
      // coins.big with its 500 extra coins.
      var dialog = add<BuyCoinsDialogBinding>("BuyCoins", ui);
      set(dialog, "_buyCoinsButtons", Enumerable.Range(0, 2).Select(i => {
        var b = add<BuyCoinsButton>("Pack" + i, dialog.transform);
        return set(set(set(set(b, "_button", button("Buy", b.transform)), "_amount", add<Text>("Amount", b.transform)),
          "_price", add<Text>("Price", b.transform)), "_additionalCoinsForFree", add<Text>("Free", b.transform));
      }).ToList());
      set(dialog, "closeButtonOpt", option(new com.beltelor.LORVARELLib.unity_serialization.UnityOptionUIClickForwarder(), button("Close", dialog.transform)));
      // The toggle shows On or Off depending on whether a rewarded ad is available, and the two
      // reward texts match those two looks.
      var adButton = add<CoinsForRewardedAdButtonBinding>("WatchAd", dialog.transform);
      var toggle = set(set(add<ToggleBinding>("Toggle", adButton.transform), "enabledLook", new[] { obj("On", adButton.transform) }), "disabledLook", new[] { obj("Off", adButton.transform) });
      set(set(set(set(adButton, "_clickForwarded", button("Click", adButton.transform)), "_buttonToggle", toggle),
        "_coinsRewardOnEnabled", add<Text>("RewardOn", adButton.transform)), "_coinsRewardOnDisabled", add<Text>("RewardOff", adButton.transform));
      set(set(set(dialog, "coinsForRewardedAdButton", adButton), "noAdsInfo", obj("NoAds", dialog.transform).transform),
        "_elementsToAppearEase", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
      // Hidden until play clicks Plus on the coin counter.
      dialog.gameObject.SetActive(false);
      set(set(start, "coinsView", coins), "buyCoinsDialog", dialog);
      set(start, "gameCoinSprite", sprite("coin"));

      // The surprise box, the world unlock screen, the selected upgrade.
      var box = add<BuyBoxButton>("Box", ui);
      set(set(set(box, "grayBoxRotateAnimation", add<DOTweenAnimation>("Spin", box.transform)), "enabledBoxAnimations", new DOTweenAnimation[0]), "glitter", add<ParticleSystem>("Glitter", box.transform));
      set(set(set(box, "colorBox", obj("ColorBox", box.transform)), "grayBox", obj("GrayBox", box.transform)), "freeText", add<Text>("Free", box.transform));
      set(start, "buyBoxButton", box);
      var unlock = add<WorldUnlockScreen>("Unlock", ui);
      // Each button's object name is its field name, so play can reach the unlock screen's coin
      // button as find("_buyWithCoins").
      foreach (var f in new[] { "_buyOneItem", "_buyAllContent", "_watchAd", "_buyWithCoins" }) set(unlock, f, button(f, unlock.transform));
      // The same naming lets play read the one-world, all-worlds and coin prices through text(f).
      foreach (var f in new[] { "oneItemPrice", "allContentPrice", "_coinPrice" }) set(unlock, f, add<Text>(f, unlock.transform));
      set(start, "worldUnlockScreen", unlock);
      // Each text object is named after its field too; play prints selectedItemName,
      // selectedItemLevelNumber and selectedItemDescription.
      var upgrade = add<SelectedUpgradableBinding>("Upgrade", ui);
      foreach (var f in new[] { "selectedItemName", "selectedItemDescription", "selectedItemLevelNumber", "selectedItemLevelText", "upgradeText" })
        set(upgrade, f, add<Text>(f, upgrade.transform));
      set(set(set(set(upgrade, "selectedItemImage", add<Image>("Icon", upgrade.transform)), "selectedItemProgressionSlider", add<Image>("Bar", upgrade.transform)),
        "border", add<SuperOutline>("Border", upgrade.transform)), "selectedItemLevelProgress", obj("Progress", upgrade.transform));
      set(start, "selectedUpgradable", upgrade);
      set(start, "minecraftColors", set(so<MinecraftColorsSO>("Colors"), "upgradeColors", new[] { new Color(.5f, .5f, .5f), new Color(0, 1, 0), new Color(1, .8f, 0) }));

      // The saved game: coins, three levels played, fuel spent four minutes ago, the water bomb bought up to level 1.
      PlayerPrefs.SetInt("coins", 120);
      // The keys use the world's name: three levels completed, and levels 0, 1 and 2 get 1, 2 and
      // 3 stars, six in all.
      PlayerPrefs.SetInt("Forest-levels-completed", 3);
      for (var i = 0; i < 3; i++) PlayerPrefs.SetInt($"Forest-level-{i}-stars", i + 1);
      // Three units of fuel, last refilled four minutes before now, stored as local-time ticks, so
      // the refill timer starts part way through.
      PlayerPrefs.SetInt("advanced-fuel", 3);
      PlayerPrefs.SetString("advanced-fuel-refilled-at", DateTime.Now.AddMinutes(-4).Ticks.ToString());
      // Level 1 is the single entry in _levels, so the water bomb starts fully upgraded.
      PlayerPrefs.SetInt("water-bomb", 1);
      // A bomb level: its sprite, how many liquid blocks an explosion spawns, and the radius; the
      // base level is 2 blocks within radius 1.
      ItemBombUpgradeData bomb(string name, uint amount, uint radius) =>
        data<ItemBombUpgradeData>(("_visual", sprite(name)), ("_amountSpawnedFromExplosion", amount), ("_explosionRadius", radius));
      // Both bomb kinds share one shape: a base level and one paid level of 4 blocks within radius
      // 2 for 300 coins.
      UpgradableSO<ItemBombUpgradeData, ItemBombUpgradeDataWithPrice> bombs(UpgradableSO<ItemBombUpgradeData, ItemBombUpgradeDataWithPrice> u, string title) =>
        set(set(set(set(u, "_title", title), "_description", "Fills the free cells around it."),
          "_initialValue", bomb(title, 2, 1)), "_levels", new[] { level<ItemBombUpgradeDataWithPrice, ItemBombUpgradeData>(bomb(title + " II", 4, 2), 300) });
      set(start, "waterBomb", bombs(so<UpgradableWaterBomb>("WaterBomb"), "Water bomb"));
      set(start, "lavaBomb", bombs(so<UpgradableLavaBomb>("LavaBomb"), "Lava bomb"));
      set(start, "sponge", set(set(so<UpgradableSponge>("Sponge"), "_initialValue", data<SpongeUpgradeData>(("_blockSuctionRadius", 2u))), "_levels", new SpongeUpgradeDataWithPrice[0]));
      // The creature object sits at the scene root and is referenced by the spawner's base level.
      var creature = add<Creature>("Creeper");
      set(start, "creatureSpawner", set(set(so<UpgradableCreatureSpawner>("Spawner"), "_initialValue", data<CreatureSpawnerUpgradeData>(("_creatureAddedToSpawnRoster", creature))), "_levels", new CreatureSpawnerUpgradeDataWithPrice[0]));

      // A promotion for this device's country.
      var promotion = set(set(set(so<GreedyGamePromotion>("Promotion"), "_targetCountryCode", RegionInfo.CurrentRegion.TwoLetterISORegionName),
        "billboardTextures", new[] { texture("sponsor-billboard") }), "coinTextures", new[] { texture("sponsor-coin") });
      set(start, "promotion", option(new UnityOptionGGPromotion(), promotion));

      set(start, "levelPrefab", levelPrefab());

      // Activation comes after every field is filled; the start itself runs on the first frame,
      // inside play.
      game.SetActive(true);
      return start;
    }

    static void play(GameInit start) {
      // Runs three seconds of frames, enough for the start to build the world screen before
      // anything is read.
      EngineHost.run(3);
      Console.WriteLine($"Coins: {text("Amount")}");
      var buttons = Object.FindObjectsOfType<LevelButton>();
      // Page count comes from the carousel; a level counts as locked when its Lock child is
      // active.
      Console.WriteLine($"World: Forest, {buttons.Length} level buttons on {find("Carousel").GetComponent<Carousel>().elementsCount} pages, " +
        $"levels locked after the first: {buttons.Count(b => child(b, "Lock").activeSelf)}, stars: {text("StarsText")}");
      var drops = Object.FindObjectsOfType<Image>().Where(i => i.name == "Drop(Clone)").ToArray();
      Console.WriteLine($"Fuel: {drops.Count(d => d.color.Equals(Color.white))} of {drops.Length}, refill button shown: {child(find("Fuel").transform, "Refill").activeSelf}, {text("RefillText")}");
      Console.WriteLine($"Unlock Forest: {text("oneItemPrice")} or {text("_coinPrice")} coins; every world: {text("allContentPrice")}");
      Console.WriteLine($"Selected upgrade: {text("selectedItemName")} level {text("selectedItemLevelNumber")}, {text("selectedItemDescription")}");

      // Plus opens the buy-coins dialog; the second of frames lets it appear before its packs are
      // read.
      EngineHost.click(find("Plus"));
      EngineHost.run(1);
      // Free text is printed only for packs whose extra-coins label is active.
      foreach (var pack in find("BuyCoins").GetComponentsInChildren<BuyCoinsButton>())
        Console.WriteLine($"Pack: {pack.amount.text} coins {(pack.additionalCoinsForFree.gameObject.activeSelf ? pack.additionalCoinsForFree.text + " " : "")}for {pack.price.text}");
      // Pack1 is coins.big; the frame after the click lets the store's answer arrive before the
      // coin count is read.
      EngineHost.click(child(find("Pack1").transform, "Buy"));
      EngineHost.frame();
      Console.WriteLine($"Bought the big pack: the store answered unpaid, coins: {text("Amount")}");
      // The ad is loaded before the button is clicked and finished as watched after it; the three
      // seconds of frames let the reward reach the counter.
      start.ads.load();
      EngineHost.click(find("Click"));
      start.ads.finish(true);
      EngineHost.run(3);
      Console.WriteLine($"Watched an ad: coins: {text("Amount")}");
      // Closes the dialog before the level screens are used.
      EngineHost.click(find("Close"));

      // A level counts as started when the Worlds screen has been hidden by the click.
      void clickLevel(int number) {
        EngineHost.click(buttons[number - 1].gameObject);
        EngineHost.frame();
        Console.WriteLine($"Level {number} clicked; started: {!child(start, "Worlds").activeSelf}");
      }
      clickLevel(1);
      // Level 1 was clicked while the world was still locked; the coin button then pays the 150
      // coins that worldsOnSale sets for Forest.
      EngineHost.click(find("_buyWithCoins"));
      EngineHost.run(3);
      Console.WriteLine($"Unlocked Forest with coins: coins: {text("Amount")}, unlock screen shown: {child(start, "Unlock").activeSelf}");
      // Level 20 lies past the three completed levels, level 1 does not, so the two clicks show
      // the level grid's locked and open cases.
      clickLevel(20);
      clickLevel(1);
      // The tree gets one of the pine or oak sprites mapped to "tree", and the rock gets a copy of
      // the Boulder prefab as its first child.
      Console.WriteLine($"Tree sprite: {find("Tree").GetComponent<SpriteRenderer>().sprite.name}, rock: {find("Rock").transform.GetChild(0).name}");
      // With a promotion for this country, the billboard shows the sponsor-billboard texture and
      // the promotion sign in the level copy is active.
      Console.WriteLine($"Billboard shows: {find("Billboard").GetComponent<SpriteRenderer>().sprite.texture.name}, promotion sign shown: {child(find("Level(Clone)").transform, "PromoSign").activeSelf}");
      // (5, 5) lies inside the 20 by 10 play zone; the placed block is the WaterBombBlock object
      // made in levelPrefab.
      BlockGridManager.instance.place(find("WaterBombBlock").GetComponent<Block>(), new Vector3(5, 5, 0));
      EngineHost.run(1);
      // Only copies count, so the WaterBlock template itself is left out of the water block count.
      Console.WriteLine($"Placed a water bomb: {Object.FindObjectsOfType<LiquidBlock>().Count(b => b.name.EndsWith("(Clone)"))} water blocks around it");
      var fire = Object.FindObjectsOfType<TankPlayUIModule>()[0].fireButton.gameObject;
      // The fire button is held for 2.5 seconds of frames, then released; each shell is a copy of
      // the Shell template.
      EngineHost.press(fire, true);
      EngineHost.run(2.5f);
      EngineHost.press(fire, false);
      Console.WriteLine($"Fire held for 2.5 s: {Object.FindObjectsOfType<Transform>().Count(t => t.name == "Shell(Clone)")} shells");
      var carX = find("Car").transform.position.x;
      // The car's x is taken before the boost, so the printed distance covers the two seconds
      // after the click; the charge is the fill of the RocketCharge image.
      EngineHost.click(find("RocketZone"));
      EngineHost.run(2);
      Console.WriteLine($"Rocket boost: the car moved {find("Car").transform.position.x - carX:0.#} units, recharged {find("RocketCharge").GetComponent<Image>().fillAmount:P0}");
    }

    public static string text(string name) => find(name).GetComponent<Text>().text;

    /// <summary>The level scene: its world part, block grid, car and play screen, kept inactive as a prefab.</summary>
    static Level levelPrefab() {
      // Maps "tree" to two sprites and "rock" to one prefab, for the SpriteSwap and PrefabSwap
      // below whose _type uses the same keys.
      var part = so<WorldBindingLevelPart>("ForestPart");
      // Inactive so the template never shows in the scene; the swap places copies of it.
      var rock = obj("Boulder", null, false);
      set(part, "sprites", new[] { new WorldBindingLevelPart.Entry<WorldBindingLevelPart.SpriteArray> {
        type = "tree", value = new WorldBindingLevelPart.SpriteArray { array = new[] { sprite("pine"), sprite("oak") } } } });
      set(part, "prefabsWithScale", new[] { new WorldBindingLevelPart.Entry<WorldBindingLevelPart.PrefabAndScaleArray> {
        type = "rock", value = new WorldBindingLevelPart.PrefabAndScaleArray { array = new[] { new WorldBindingLevelPart.PrefabAndScale { prefab = rock, scale = Vector3.one } } } } });
      // Template for the blocks a water bomb spawns; WaterBombBlock explodes into copies of it.
      var water = add<LiquidBlock>("WaterBlock");
      set(set(add<LiquidBlockExplode>("WaterBombBlock"), "_type", LiquidBlockExplode.ExplosionType.Water), "liquidBlock", water);

      // The whole level stays inactive as a prefab, so none of its components run until it is
      // copied as Level(Clone).
      var root = obj("Level", null, false);
      var level = set(root.AddComponent<Level>(), "_worldBindingLp", part);
      // The grid covers cells from (0, 0) to (20, 10).
      var blocks = add<BlockGridManager>("Grid", root.transform);
      set(blocks, "_minecraftPlayZone", new PlayZone { min = new Point2D(0, 0), max = new Point2D(20, 10) });
      set(obj("Tree", root.transform).AddComponent<SpriteSwap>(), "_type", "tree");
      set(add<PrefabSwap>("Rock", root.transform), "_type", "rock");
      // The SpriteRenderer sits on the billboard's own object, which is where play reads the shown
      // texture.
      var billboard = add<GreedyGameBillboard>("Billboard", root.transform);
      set(billboard, "spriteToReplace", billboard.gameObject.AddComponent<SpriteRenderer>());
      add<GreedyGameEnableGameObjectOnActivePromotion>("PromoSign", root.transform);

      // The car's Rigidbody2D is what the rocket boost and the game move.
      var car = add<BaseCar>("Car", root.transform);
      set(car, "_body", car.gameObject.AddComponent<Rigidbody2D>());
      set(add<CarProjectileBinding>("Cannon", car.transform), "projectile", obj("Shell"));
      set(add<RocketBoostComponent>("Rocket", car.transform), "car", car);

      var playUI = add<TankPlayUI>("PlayUI", root.transform);
      var tank = add<TankPlayUIModule>("Tank", playUI.transform);
      set(set(tank, "_fireButton", button("Fire", tank.transform)), "fireImage", add<Image>("Gauge", tank.transform));
      var seeking = add<SeekingProjectileUIModule>("Seeking", playUI.transform);
      var rocket = add<RocketBoostModule>("RocketBoost", playUI.transform);
      set(set(set(rocket, "_clickZone", button("RocketZone", rocket.transform)), "_buttonGameObject", obj("RocketButton", rocket.transform)),
        "_progressIndicator", add<Image>("RocketCharge", rocket.transform));
      set(rocket, "_editorShortcut", new com.beltelor.LORVARELLib.unity_serialization.UnityOptionKeyCode());
      set(set(set(playUI, "tankModule", tank), "seekingModule", seeking), "rocketBoost", option(new RocketBoostModuleOption(), rocket));
      set(set(set(set(level, "grid", blocks), "car", car), "playScreen", add<PlayScreen>("PlayScreen", root.transform)), "playUI", playUI);
      set(level, "mainCamera", add<Camera>("Camera", root.transform));
      return level;
    }
  }
}
