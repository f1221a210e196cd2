/*
 * Builds menu screen components by filling their serialized fields with set, then drives them with
 * PlayerPrefs, reactive values, the store, ads and engine frames, and checks texts, activity flags
 * and scales. SceneTest supplies the name-value field setter and on, which turns several activity
 * checks into one comparable string such as "10110". Helpers build coin packs, worlds with saved
 * progress, level buttons, and internal screen elements looked up by type name.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection;
using Assets.Code;
using Assets.Code.Currency;
using Assets.Code.Init;
using Assets.Code.Models;
using Assets.Code.Screens;
using Assets.Code.Screens.Bindings;
using Assets.Code.Screens.enums;
using Assets.Code.Screens.ScreenElements;
using Assets.Code.Screens.Unlock;
using Assets.Code.UI;
using Assets.modules.legacy_block_bar;
using com.beltelor.LORVARELGame.AdNetworks;
using com.beltelor.LORVARELGame.Analytics;
using com.beltelor.LORVARELGame.FacebookCore;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELGame.Purchases.sweet_pricing;
using com.beltelor.LORVARELGame.sweet_pricing;
using com.beltelor.LORVARELGame.tlpiab;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Components.ui;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Tween.fun_tween;
using com.beltelor.LORVARELLib.unity_serialization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {
  /// <summary>Sets up scene objects as a scene loads them.</summary>
  public abstract class SceneTest : EngineTest {
    /// <summary>Sets serialized fields from name, value pairs.</summary>
    protected static A set<A>(A target, params object[] fields) where A : class {
      // Fields come in name, value pairs, so the array needs an even length; every name is cast to
      // string.
      for (var i = 0; i < fields.Length; i += 2) EngineHost.set(target, (string) fields[i], fields[i + 1]);
      return target;
    }

    /// <summary>
    /// Each flag becomes a digit, e.g. on(true, false, true) is "101".
    /// </summary>
    protected static string on(params bool[] flags) => string.Concat(flags.Select(f => f ? 1 : 0));
  }

  public class MenuScreensTest : SceneTest {
    /// <summary>
    /// A pack priced only for GooglePlay; e.g. pack(499, 500, 50) shows "500 4.99" with "Free 50".
    /// </summary>
    static VirtualCurrencyIAP pack(int cents, int amount, int extra) => new VirtualCurrencyIAP("coins",
      ImmutableDictionary.Create<StoreKind, IAP.Product>().Add(StoreKind.GooglePlay, new IAP.Product(default(StoreAndSPSkus), new Price(cents))),
      F.none<SweetPricingGroup>(), amount, extra);

    /// <summary>
    /// A store that has already resolved, using a new GooglePlay one when none is given.
    /// </summary>
    static Future<ITLPSupportedIAB> iab(StandInStore store = null) => Future<ITLPSupportedIAB>.successful(store ?? new StandInStore(new IAP.Store(StoreKind.GooglePlay)));

    [Fact] public void coinViewsCountUpShowTheBoxAndFloatCoins() {
      PlayerPrefs.SetInt("coins", 100);
      var coins = new GameCoinsModel();
      var counter = add<Text>();
      new GameCoinsView.Init(set(add<GameCoinsView>(), "gameCoinImage", add<Image>(), "currencyText", counter, "buyCoins", add<UIClickForwarder>(), "plusIcon", new GameObject()),
        coins.coins, RxVal.cached(true), null);
      Assert.Equal("100", counter.text);
      coins.savedCoins = 200;
      EngineHost.run(1);
      // One second into counting up from 100 to 200, the text is part way.
      Assert.InRange(int.Parse(counter.text), 140, 160);
      EngineHost.run(1.1f);
      Assert.Equal("200", counter.text);

      DOTweenAnimation gray = add<DOTweenAnimation>(), shine = add<DOTweenAnimation>();
      GameObject color = new GameObject(), free = new GameObject();
      var box = set(add<BuyBoxButton>(), "grayBoxRotateAnimation", gray, "enabledBoxAnimations", new[] { shine }, "glitter", add<ParticleSystem>(),
        "colorBox", color, "grayBox", new GameObject(), "freeText", free.AddComponent<Text>());
      RxRef<int> boxCoins = new RxRef<int>(100), freeBoxes = new RxRef<int>(0);
      var button = new BuyBoxButton.Init(box, boxCoins, 100, freeBoxes);
      // Flags in order: box active, gray animation, shine animation, color box, free text.
      string look() => on(box.gameObject.activeSelf, gray.isPlaying, shine.isPlaying, color.activeSelf, free.activeSelf);
      Assert.Equal("00000", look());
      button.isActive.value = true;
      // With 100 box coins the gray box rotates.
      Assert.Equal("11000", look());
      boxCoins.value = 101;
      // At 101 the shine and the color box show instead.
      Assert.Equal("10110", look());
      boxCoins.value = 0;
      freeBoxes.value = 1;
      // With no coins, one free box still gives the color box, plus the free text.
      Assert.Equal("10111", look());

      var label = add<CoinCollectedAnimation>();
      var text = set(label, "_text", label.gameObject.AddComponent<Text>()).GetComponent<Text>();
      label.showAnimation(new Vector3(1, 2, 0), 5, 1).build().managed().play();
      string shown() => $"{text.text} {label.transform.position.y:0.##} {text.color.a:0.##}";
      // Starts at y 2, fully opaque, showing "+5".
      Assert.Equal("+5 2 1", shown());
      EngineHost.run(1.1f);
      // After the animation the label has risen 7 units and faded out.
      Assert.Equal("+5 9 0", shown());
    }

    class Screen : DefaultScreen {
      public Screen() : base(ScreensEnum.BuyCoins, null) {}
      /// <summary>
      /// Null, so this screen has no scene object.
      /// </summary>
      public override GameObject gameObject => null;
    }

    static BuyCoinsButton packButton() {
      var b = add<BuyCoinsButton>();
      return set(b, "_button", b.gameObject.AddComponent<UIClickForwarder>(), "_amount", add<Text>(), "_price", add<Text>(), "_additionalCoinsForFree", add<Text>());
    }

    [Fact] public void buyCoinsDialogSellsPacksAndPaysForWatchedAds() {
      var buttons = new[] { packButton(), packButton() };
      var ad = add<CoinsForRewardedAdButtonBinding>();
      set(ad, "_clickForwarded", ad.gameObject.AddComponent<UIClickForwarder>(), "_coinsRewardOnEnabled", add<Text>(), "_coinsRewardOnDisabled", add<Text>(),
        "_buttonToggle", set(add<ToggleBinding>(), "enabledLook", new GameObject[0], "disabledLook", new GameObject[0]));
      var noAds = new GameObject().transform;
      var backing = set(add<BuyCoinsDialogBinding>(), "_buyCoinsButtons", buttons.ToList(), "closeButtonOpt", new UnityOptionUIClickForwarder(),
        "coinsForRewardedAdButton", ad, "noAdsInfo", noAds, "_elementsToAppearEase", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
      var store = new StandInStore(new IAP.Store(StoreKind.GooglePlay));
      var ads = new RewardedAds();
      var coins = new GameCoinsModel();
      // Two packs; a bought pack adds its amount plus its extra, and a rewarded ad pays 25.
      var dialog = new BuyCoinsDialogBinding.Init(backing, new Screen(), iab(store), ImmutableList.Create(pack(199, 100, 0), pack(499, 500, 50)),
        new PurchasesInitPartFKRs(iab(store), () => F.none<SweetPricingInitialized>()).coinButtonPressed,
        iap => coins.savedCoins += iap.amount + iap.extraAmount, RxVal.cached(false), ads, coins, 25);
      string shown() => string.Join("|", buttons.Select(b => $"{b.amount.text} {b.price.text} {b.additionalCoinsForFree.gameObject.activeSelf} {b.additionalCoinsForFree.text}"));
      Assert.Equal("100 1.99 False |500 4.99 True Free 50", shown());
      EngineHost.frame();
      // The prices gain their currency text after one frame.
      Assert.Equal("100 1.99 EUR False |500 4.99 EUR True Free 50", shown());
      EngineHost.click(buttons[1].gameObject);
      store.payNextPurchase();
      EngineHost.click(buttons[1].gameObject);
      // The first click is not paid; the paid one adds 500 + 50.
      Assert.Equal(550, coins.savedCoins);

      ads.load();
      EngineHost.click(ad.gameObject);
      ads.finish(false);
      ads.load();
      EngineHost.click(ad.gameObject);
      // An ad finished without reward pays nothing.
      Assert.Equal(550, coins.savedCoins);
      ads.finish(true);
      // The reward is also saved to the "coins" preference.
      Assert.Equal("575 575", $"{coins.savedCoins} {PlayerPrefs.GetInt("coins")}");

      var elements = new[] { buttons[0].transform, buttons[1].transform, ad.transform, noAds };
      string scales() => string.Join(" ", elements.Select(t => t.localScale.x.ToString("0.##")));
      Time.timeScale = 0;
      // With timeScale 0 the appear animation still advances, so it runs on unscaled time.
      dialog.playDialogAppearAnimation();
      EngineHost.frame(.15f);
      // The elements grow one after another: with a linear curve, the first is at .75 while the
      // third has not started.
      Assert.Equal("0.75 0.25 0 0", scales());
      EngineHost.frame(.35f);
      Assert.Equal("1 1 1 1", scales());
    }

    /// <summary>A world with its saved progress: levels completed and each level's stars.</summary>
    static WorldModel world(int levels, int completed, params int[] stars) {
      // Completed count and per-level stars go to PlayerPrefs under the world's keys before the
      // model reads them.
      var b = set(ScriptableObject.CreateInstance<WorldBinding>(), "_numberOfLevels", levels);
      PlayerPrefs.SetInt(WorldModel.levelsCompletedKey(b), completed);
      for (var i = 0; i < stars.Length; i++) PlayerPrefs.SetInt(WorldModel.starsKey(b, new LevelId(i)), stars[i]);
      return new WorldModel(b, iab());
    }

    static A child<A>(Component parent) where A : Component {
      var a = add<A>();
      // false keeps the local transform rather than the world position.
      a.transform.SetParent(parent.transform, false);
      return a;
    }

    static LevelButton levelButton() {
      var b = add<LevelButton>();
      return set(b, "lockedLook", child<Image>(b).gameObject, "label", child<Text>(b));
    }

    static List<LevelId> clicks(LevelSelectPanelBase panel) {
      var list = new List<LevelId>();
      panel.levelButtonClick.subscribe(NoOpDisposableTracker.instance, list.Add);
      return list;
    }

    /// <summary>
    /// Made with a RectTransform so the cast holds.
    /// </summary>
    static RectTransform rect() => (RectTransform) new GameObject("", typeof(RectTransform)).transform;

    [Fact] public void levelGridPagesTwelveLevelsAPage() {
      var panel = add<LevelSelectPanelGrid>();
      GameObject prev = new GameObject(), next = new GameObject();
      var pagination = set(add<BlockBar>(), "blockTemplate", add<Image>());
      var carousel = add<Carousel>();
      set(panel, "grid", child<Image>(panel).gameObject, "button", levelButton(), "prevPage", prev, "nextPage", next, "pagination", pagination, "carousel", carousel);
      panel.init(world(30, 3));
      var pages = panel.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(p => p.GetComponentsInChildren<LevelButton>()).ToArray();
      // 30 levels split into pages of 12, 12 and 6.
      Assert.Equal(new[] { 12, 12, 6 }, pages.Select(p => p.Length));
      var clicked = clicks(panel);
      EngineHost.click(pages[1][1].gameObject);
      // Level ids start at 0, so the second button of page 1 is level 13.
      Assert.Equal(new[] { new LevelId(13) }, clicked);

      // The third pagination dot selects page index 2; prev and next step by one.
      EngineHost.click(pagination.GetComponentsInChildren<Image>()[2].gameObject);
      Assert.Equal(2, carousel.page.value);
      EngineHost.click(prev);
      Assert.Equal(1, carousel.page.value);
      EngineHost.click(next);
      Assert.Equal(2, carousel.page.value);
    }

    [Fact] public void levelMapMarksTheNextLevel() {
      var map = add<LevelSelectPanelMap>();
      var positions = Enumerable.Range(0, 4).Select(_ => rect()).ToList();
      var marker = new GameObject().transform;
      set(map, "buttonPrefab", levelButton(), "buttonPositions", positions, "hideLockedLevels", true,
        "lastUnlockedLevelMarker", set(new UnityOptionTransform(), "_isSome", true, "_value", marker));
      map.init(world(4, 2));
      var buttons = positions.Select(p => p.GetComponentInChildren<LevelButton>(true)).ToArray();
      // With 2 levels completed, levels 0–2 are shown and the locked level 3 is hidden.
      Assert.Equal("1110", on(buttons.Select(b => b.gameObject.activeSelf).ToArray()));
      // The marker moves under the first uncompleted level's button.
      Assert.Same(buttons[2].transform, marker.parent);
      var clicked = clicks(map);
      EngineHost.click(buttons[1].gameObject);
      Assert.Equal(new[] { new LevelId(1) }, clicked);
    }

    /// <summary>An internal screen element, which the start finds by its interface.</summary>
    static Component element(string type, params object[] fields) =>
      set(new GameObject().AddComponent(typeof(WorldModel).Assembly.GetType("Assets.Code.Screens.ScreenElements." + type)), fields);

    [Fact] public void totalStarsAndFogFollowTheWorld() {
      var w = world(6, 3, 3, 0, 2);
      var stars = add<Text>();
      ((IWorldBoundedScreenElement) element("WorldTotalStars", "text", stars)).init(w);
      var content = rect();
      var fog = element("AdvancedMapFog", "scrollContent", content);
      // The block data type is a non-public nested type, so it is built by reflection.
      var blockType = fog.GetType().GetNestedType("FogBlockData", BindingFlags.NonPublic);
      var blocks = Array.CreateInstance(blockType, 2);
      var gos = new[] { new GameObject(), new GameObject() };
      // Block 0 covers levels 0–2 with width 1; block 1 covers levels 3–5 with width 2.
      for (var i = 0; i < 2; i++) blocks.SetValue(set(Activator.CreateInstance(blockType), "go", gos[i], "minLevel", i * 3, "maxLevel", i * 3 + 2, "scrollWidth", i + 1), i);
      ((IWorldBoundedScreenElement) set(fog, "blockDatas", blocks)).init(w);
      // Total stars 3 + 0 + 2 = 5. With 3 levels completed, block 0 is hidden and block 1 shown,
      // and the content takes block 1's width of 2.
      Assert.Equal("5 01 2", $"{stars.text} {on(gos[0].activeSelf, gos[1].activeSelf)} {content.sizeDelta.x}");
    }

    [Fact] public void fuelViewsFollowTheRefills() {
      var now = new DateTime(2020, 1, 1);
      PlayerPrefs.SetInt("advanced-fuel", 1);
      PlayerPrefs.SetString("advanced-fuel-refilled-at", now.AddMinutes(-4).Ticks.ToString());
      // Up to 3 fuel, refilling one every 10 minutes, with the clock read from now.
      var model = new AdvancedGameModel(3, TimeSpan.FromMinutes(10), () => now);
      var bar = set(add<BlockBar>(), "blockTemplate", add<Image>());
      var refill = new GameObject();
      set(add<WorldFuel>(), "bar", bar, "refillButton", refill).initAdvanced(model);
      var text = add<Text>();
      ((IAdvancedScreenElement) element("RefillTimer", "prefix", "in ", "timer", text)).initAdvanced(model);
      string shown() => $"{on(bar.GetComponentsInChildren<Image>().Select(i => i.color == Color.white).ToArray())} {refill.activeSelf} {text.text}";
      EngineHost.run(1.01f);
      // One of three filled; the last refill was 4 minutes ago, so 6:00 remains.
      Assert.Equal("100 True in 6:00", shown());
      now = now.AddMinutes(30);
      EngineHost.run(1);
      // 34 minutes gives more than the 2 missing refills, so fuel is full, and the refill button
      // and timer text clear.
      Assert.Equal("111 False ", shown());
    }

    [Fact] public void unlockScreenShowsStorePriceAndAdButton() {
      UIClickForwarder buyOne = add<UIClickForwarder>(), watch = add<UIClickForwarder>();
      var price = add<Text>();
      var screen = set(add<WorldUnlockScreen>(), "_buyOneItem", buyOne, "_buyAllContent", add<UIClickForwarder>(), "oneItemPrice", price,
        "allContentPrice", add<Text>(), "_watchAd", watch);
      var ads = new RewardedAds();
      var w = world(3, 0);
      w.binding.iap = F.some<IAP>(pack(499, 0, 0));
      var init = new WorldUnlockScreen.Init(screen, ads, new LORVARELAnalytics(F.none<FacebokAnalytics>()), RxVal.cached(w));
      string shown() => $"{on(buyOne.gameObject.activeSelf, watch.gameObject.activeSelf)} {price.text}";
      init.onEnter();
      // On entry nothing shows until the store and ads are ready.
      Assert.Equal("00 ", shown());
      EngineHost.frame();
      ads.load();
      Assert.Equal("11 4.99 EUR", shown());
      EngineHost.click(watch.gameObject);
      // Clicking watch hides the ad button.
      Assert.Equal("10 4.99 EUR", shown());
    }
  }
}
