/*
 * Builds the game's models and services when the scene starts and wires them to the menu screens.
 * Start makes the coin and upgrade models, turns serialized coin packs and sold worlds into store
 * products, starts Sweet Pricing, then hooks up the coin dialog, box button, level buttons, fuel
 * model and world unlock screen. Each world's unlock is a PlayerPrefs key, which locked combines
 * with the sale list. hideUnpromoted runs after Start and after each startLevel.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using Assets.Code.Ads.GreedyGame;
using Assets.Code.Blocks;
using Assets.Code.Currency;
using Assets.Code.Models;
using Assets.Code.Screens;
using Assets.Code.Screens.enums;
using Assets.Code.Screens.ScreenElements;
using Assets.Code.Screens.Unlock;
using Code.Blocks.MinecraftUpgradables;
using com.beltelor.LORVARELGame.AdNetworks;
using com.beltelor.LORVARELGame.Analytics;
using com.beltelor.LORVARELGame.FacebookCore;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELGame.Purchases.sweet_pricing;
using com.beltelor.LORVARELGame.sweet_pricing;
using com.beltelor.LORVARELGame.tlpiab;
using com.beltelor.LORVARELLib.Components.dispose;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code.Init {
  /// <summary>
  /// The start of the game, run when its scene loads: creates the models and services and hands them
  /// to the screens; a level button starts that level once it and its world are unlocked.
  /// </summary>
  public class GameInit : MonoBehaviour {
    [Serializable]
    public struct CoinPack {
      public string sku;
      public int priceCents, amount, extraAmount;
      /// <summary>Sweet Pricing's product id and price points, the first being the default SKU; none for a fixed price.</summary>
      public int sweetPricingProductId;
      public SweetPricePoint[] sweetPricePoints;

      /// <summary>
      /// With at least one price point the group holds all of them and uses the first one's SKU as
      /// default; a null or empty array gives none, so the pack keeps its fixed price.
      /// </summary>
      public Option<SweetPricingGroup> sweetPricing => sweetPricePoints?.Length > 0
        ? F.some(new SweetPricingGroup(
          new ProductId(sweetPricingProductId),
          sweetPricePoints.Select(p => new PricePoint(new SPSku(p.sku), new Price(p.priceCents))).ToArray(),
          new SPSku(sweetPricePoints[0].sku)
        ))
        : F.none<SweetPricingGroup>();
    }

    [Serializable]
    public struct SweetPricePoint {
      public string sku;
      public int priceCents;
    }

    /// <summary>A sold world: locked until bought in the store, with coinPrice coins, or for a watched ad.</summary>
    [Serializable]
    public struct WorldOnSale {
      public WorldBinding world;
      public string sku;
      public int priceCents, coinPrice;
    }

    [SerializeField] WorldBinding[] worlds;
    [SerializeField] WorldOnSale[] worldsOnSale;
    [SerializeField] CoinPack[] coinPacks;
    [SerializeField] int coinsForRewardedAd = 50, lotteryBoxPrice = 500, maxFuel = 5, fuelRefillMinutes = 10;
    [SerializeField] string allContentSku;
    [SerializeField] int allContentPriceCents;
    [SerializeField] string sweetPricingAppKey;
    [SerializeField] int sweetPricingStoreId;

    [SerializeField] GameObject worldScreen;
    [SerializeField] GameCoinsView coinsView;
    [SerializeField] Sprite gameCoinSprite;
    [SerializeField] BuyCoinsDialogBinding buyCoinsDialog;
    [SerializeField] BuyBoxButton buyBoxButton;
    [SerializeField] WorldUnlockScreen worldUnlockScreen;
    [SerializeField] SelectedUpgradableBinding selectedUpgradable;
    [SerializeField] MinecraftColorsSO minecraftColors;
    [SerializeField] UpgradableWaterBomb waterBomb;
    [SerializeField] UpgradableLavaBomb lavaBomb;
    [SerializeField] UpgradableSponge sponge;
    [SerializeField] UpgradableCreatureSpawner creatureSpawner;
    [SerializeField] UnityOptionGGPromotion promotion;
    [SerializeField] Level levelPrefab;

    public readonly RewardedAds ads = new RewardedAds();
    public readonly StandInStore store = new StandInStore(new IAP.Store(StoreKind.GooglePlay));
    public GameCoinsModel coins { get; private set; }
    public MinecraftUpgradeModels upgrades { get; private set; }
    Option<SweetPricingInitialized> sweetPricing;
    bool promoted;

    /// <summary>
    /// Each product is registered for Google Play only, with the Sweet Pricing SKU beside the store
    /// SKU when one is given.
    /// </summary>
    static ImmutableDictionary<StoreKind, IAP.Product> products(string sku, int priceCents, Option<SPSku> spSku = default(Option<SPSku>)) =>
      ImmutableDictionary<StoreKind, IAP.Product>.Empty.Add(
        StoreKind.GooglePlay, new IAP.Product(new StoreAndSPSkus(spSku, sku), new Price(priceCents))
      );

    static string unlockedKey(WorldBinding world) => $"{world.name}-unlocked";
    /// <summary>
    /// A world missing from worldsOnSale is never locked; a sold world stays locked until its key
    /// holds a non-zero value, which unlocked sets to 1.
    /// </summary>
    bool locked(WorldBinding world) => worldsOnSale.Any(s => s.world == world) && PlayerPrefs.GetInt(unlockedKey(world), 0) == 0;

    /// <summary>Buys the IAP through the store; only a paid answer runs onPaid.</summary>
    void purchase(IAP iap, Action onPaid) => store.purchase(iap).onComplete(receipt => { if (receipt.isSome) onPaid(); });

    void Start() {
      // Wraps the store in an already successful future for the parts that take the store as a
      // future.
      var iabF = Future<ITLPSupportedIAB>.successful(store);
      var analytics = new LORVARELAnalytics(FacebookCoreWrapper.instance.activateApp());
      coins = new GameCoinsModel();
      upgrades = new MinecraftUpgradeModels(waterBomb, lavaBomb, sponge, creatureSpawner);

      // A pack with price points registers its Sweet Pricing default SKU with its store product.
      var packs = coinPacks.Select(p => new VirtualCurrencyIAP(
        p.sku, products(p.sku, p.priceCents, p.sweetPricing.map(g => g.spDefaultSku)), p.sweetPricing, p.amount, p.extraAmount
      )).ToImmutableList();
      // Sold worlds get a fixed-price IAP with no Sweet Pricing group; WorldModel and the unlock
      // buttons read it through world.iap.
      foreach (var sale in worldsOnSale) sale.world.iap = F.some(new IAP(sale.sku, products(sale.sku, sale.priceCents), F.none<SweetPricingGroup>()));
      // The sweetPricing field stays none until the fetch completes, so purchases read it through
      // a lambda and the store view reads it at click time, each seeing the value current then.
      startSweetPricing(packs);

      var purchases = new PurchasesInitPartFKRs(iabF, () => sweetPricing);
      var coinsViewInit = new GameCoinsView.Init(coinsView, coins.coins, RxVal.cached(true), gameCoinSprite);
      // On a paid coin pack its amount plus extra is added and saved: a pack of 100 with 20 extra
      // adds 120.
      var dialog = new BuyCoinsDialogBinding.Init(
        buyCoinsDialog, new BuyCoinsScreen(buyCoinsDialog.gameObject), iabF, packs, purchases.coinButtonPressed,
        iap => { coins.savedCoins += iap.amount + iap.extraAmount; coins.saveOnDisk(); },
        RxVal.cached(false), ads, coins, coinsForRewardedAd
      );
      coinsViewInit.onBuyCoinsClicked.subscribe(gameObject, _ => {
        buyCoinsDialog.gameObject.SetActive(true);
        dialog.playDialogAppearAnimation();
        sweetPricing.trackStoreView();
      });
      // The close button is optional; with none the dialog gets no close handler here.
      foreach (var close in dialog.closeButtonClick) close.subscribe(gameObject, _ => buyCoinsDialog.gameObject.SetActive(false));
      new BuyBoxButton.Init(buyBoxButton, coins.coins, lotteryBoxPrice, RxVal.cached(0)).isActive.value = true;

      var worldModels = worlds.Select(w => new WorldModel(w, iabF)).ToArray();
      // The first serialized world starts selected, so worlds needs at least one entry.
      var selectedWorld = RxRef.a(worldModels[0]);
      // The true argument includes inactive children, so hidden elements are set up too; they get
      // the world selected now, not later changes.
      foreach (var element in worldScreen.GetComponentsInChildren<IWorldBoundedScreenElement>(true)) element.init(selectedWorld.value);
      foreach (var panel in worldScreen.GetComponentsInChildren<LevelSelectPanelBase>(true))
        panel.levelButtonClick.subscribe(gameObject, level => {
          var world = selectedWorld.value;
          // A level starts only if its world is open and its index is at most the count of
          // completed levels: with 3 completed, indexes 0 to 3 can start, so the next unplayed
          // level is open.
          if (!locked(world.binding) && level.index <= world.levelsCompleted.value) startLevel(world.binding, level);
        });
      // One fuel unit comes back every fuelRefillMinutes up to maxFuel, timed by the local clock.
      var fuel = new AdvancedGameModel(maxFuel, TimeSpan.FromMinutes(fuelRefillMinutes), () => DateTime.Now);
      foreach (var element in worldScreen.GetComponentsInChildren<IAdvancedScreenElement>(true)) element.initAdvanced(fuel);

      var unlock = new WorldUnlockScreen.Init(worldUnlockScreen, ads, analytics, selectedWorld);
      // Saves every given world as unlocked, then hides the unlock screen only if the selected
      // world is now open.
      void unlocked(IEnumerable<WorldOnSale> sales) {
        foreach (var sale in sales) PlayerPrefs.SetInt(unlockedKey(sale.world), 1);
        PlayerPrefs.Save();
        if (!locked(selectedWorld.value.binding)) unlock.disable();
      }
      // Runs for each sale entry of the selected world while it is locked, wiring the paid, coin,
      // ad and all-content unlocks and then showing the screen.
      foreach (var sale in worldsOnSale.Where(s => s.world == selectedWorld.value.binding && locked(s.world))) {
        unlock.coinPrice.text = sale.coinPrice.ToString();
        unlock.buyOneItem.onClick.subscribe(gameObject, _ => purchase(sale.world.iap.get, () => unlocked(new[] { sale })));
        unlock.buyWithCoins.onClick.subscribe(gameObject, _ => {
          // Too few coins changes nothing; otherwise the price is taken and saved before the world
          // unlocks.
          if (coins.savedCoins < sale.coinPrice) return;
          coins.savedCoins -= sale.coinPrice;
          coins.saveOnDisk();
          unlocked(new[] { sale });
        });
        unlock.watchedIncentivized.subscribe(gameObject, _ => unlocked(new[] { sale }));
        var allContent = new IAP(allContentSku, products(allContentSku, allContentPriceCents), F.none<SweetPricingGroup>());
        unlock.setAllContentPrice(store.getState(allContent));
        unlock.buyAllContent.onClick.subscribe(gameObject, _ => purchase(allContent, () => unlocked(worldsOnSale)));
        unlock.onEnter();
      }
      // A free or already unlocked world hides the unlock screen.
      if (!locked(selectedWorld.value.binding)) unlock.disable();

      new SelectedUpgradableBinding.Init(
        selectedUpgradable, RxVal.cached(upgrades.consumables.waterBomb.generic), minecraftColors, gameObject.asDisposableTracker()
      );

      // A promotion applies only when one is set and its init yields one for the device's
      // two-letter region; its textures then feed the billboard and coin types.
      foreach (var promo in promotion.value.flatMap(p => p.initFor(RegionInfo.CurrentRegion.TwoLetterISORegionName))) {
        GreedyGameBillboard.textures = promo.billboardTextures;
        GreedyGameCoin.textures = promo.coinTextures;
        promoted = true;
      }
      hideUnpromoted();
    }

    /// <summary>With no promotion for this device's country, turns off every enabled object meant for one.</summary>
    void hideUnpromoted() {
      if (!promoted) foreach (var o in GreedyGameEnableGameObjectOnActivePromotion.instances.active.ToArray()) o.setActive(false);
    }

    /// <summary>The real agent on a device; in the editor, the one the editor creator may put in its place.</summary>
    void startSweetPricing(ImmutableList<VirtualCurrencyIAP> packs) {
      var agent = SweetPricing.create(Log.d, new AppKey(sweetPricingAppKey), new Dictionary<string, string>());
      // In the editor the creator may return a replacement agent; none keeps the real one.
      if (Application.isEditor) agent = EditorSweetPricingCreator.a(agent, packs.ToImmutableArray<IAP>()).getOrElse(agent);
      // Sets the field only on completion, pairing the agent with the fetched variant and the
      // packs' properties for that variant.
      agent.fetch(new StoreId(sweetPricingStoreId)).onComplete(variant => sweetPricing = F.some(
        new SweetPricingInitialized(agent, variant, packs.toSweetPricingProperties(store.store, variant))
      ));
    }

    /// <summary>
    /// After the new level is created, activated and started, hideUnpromoted runs again so
    /// promotion objects active by then are turned off when no promotion applies.
    /// </summary>
    void startLevel(WorldBinding world, LevelId level) {
      worldScreen.SetActive(false);
      var instance = Instantiate(levelPrefab);
      instance.gameObject.SetActive(true);
      instance.init(upgrades, world, level);
      hideUnpromoted();
    }

    class BuyCoinsScreen : DefaultScreen {
      public override GameObject gameObject { get; }
      /// <summary>
      /// Passes a null name suffix; the screen only shows and hides the given dialog object.
      /// </summary>
      public BuyCoinsScreen(GameObject gameObject) : base(ScreensEnum.BuyCoins, null) { this.gameObject = gameObject; }
    }
  }
}
