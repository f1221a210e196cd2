/*
 * Starts the whole game in the scene Example.Program.scene builds and checks it through found
 * objects, their text and saved PlayerPrefs. It covers menu values, the coin packs, the world
 * unlock screen with its four payment paths, promotion-only objects and starting a level. A
 * purchase here succeeds only after store.payNextPurchase, and the rewarded ad unlocks only after
 * ads.load and then ads.finish(true). Tests that start more than once call EngineHost.reset first.
 */
using System.Globalization;
using System.Linq;
using Assets.Code.Ads.GreedyGame;
using Assets.Code;
using Assets.Code.Currency;
using Assets.Code.Init;
using Assets.Code.Screens.PlayUI.Modules;
using Assets.Code.UI;
using Code.Blocks;
using UnityEngine;
using Xunit;
using static Example.Program;
using Object = UnityEngine.Object;

namespace Tests {
  /// <summary>The game's start, in the scene the example host builds: what it hands to each part.</summary>
  public class StartTest : EngineTest {
    /// <summary>
    /// Builds the scene, optionally marks the Forest world unlocked, then runs one second of game
    /// time.
    /// </summary>
    static GameInit started(bool forestUnlocked = false) {
      var start = scene();
      if (forestUnlocked) PlayerPrefs.SetInt("Forest-unlocked", 1);
      EngineHost.run(1);
      return start;
    }

    [Fact] public void menuShowsTheSavedGameAndSellsCoins() {
      var start = started();
      Assert.Equal("120", text("Amount"));
      // On the saved game 26 level buttons show their lock.
      Assert.Equal(26, Object.FindObjectsOfType<LevelButton>().Count(b => child(b, "Lock").activeSelf));
      Assert.Equal("6", text("StarsText"));
      Assert.Equal("2.99 EUR", text("oneItemPrice"));
      Assert.Equal("Water bomb", text("selectedItemName"));

      EngineHost.click(find("Plus"));
      EngineHost.frame();
      var packs = find("BuyCoins").GetComponentsInChildren<BuyCoinsButton>();
      Assert.Equal(new[] {"0.99 EUR", "4.99 EUR"}, packs.Select(p => p.price.text));
      // An unpaid purchase leaves the coins at 120; once the store pays, the same button raises
      // the saved coins to 3620.
      EngineHost.click(child(packs[1], "Buy"));
      Assert.Equal(120, start.coins.savedCoins);
      start.store.payNextPurchase();
      EngineHost.click(child(packs[1], "Buy"));
      Assert.Equal(3620, PlayerPrefs.GetInt("coins"));
    }

    [Fact] public void sweetPricingGetsThePricedPacksWhenTheShopOpensAndOneIsBought() {
      // Android is set so the dynamic-pricing path runs; the Java Variant class answers every call
      // with coins.small.b.
      Application.platform = RuntimePlatform.Android;
      AndroidJava.answer("com.sweetpricing.dynamicpricing.Variant", (m, a) => "coins.small.b");
      var start = started();
      // Calls the pricing fetch listener's onSuccess by hand, as Java would after a fetch.
      FrameworkTest.fetchListener().Invoke("onSuccess", new object[] {new AndroidJavaObject("com.sweetpricing.dynamicpricing.Variant")});
      EngineHost.frame();
      EngineHost.click(find("Plus"));
      // Opening the shop is tracked once and creates one EUR property for coins.small.b at 1.99;
      // buying the first pack tracks the id coins.small.a.
      Assert.Single(FrameworkTest.calls("trackViewStore"));
      Assert.Equal(new[] {"createProperty(EUR, coins.small.b, 1.99)"}, FrameworkTest.calls("createProperty"));
      start.store.payNextPurchase();
      EngineHost.click(child(find("BuyCoins").GetComponentsInChildren<BuyCoinsButton>()[0], "Buy"));
      Assert.Equal(new[] {"trackPurchase(coins.small.a, order-1, stand-in)"}, FrameworkTest.calls("trackPurchase"));
    }

    [Fact] public void unlockScreenUnlocksTheWorldOnlyWhenPaidInTheStoreWithCoinsOrAnAd() {
      GameInit start = null;
      // Each payment path begins from a reset engine and a freshly started game.
      void restart() { EngineHost.reset(); start = started(); }
      void click(string name) { EngineHost.click(find(name)); EngineHost.frame(); }

      restart();
      Assert.Equal("150", text("_coinPrice"));
      Assert.Equal("9.99 EUR", text("allContentPrice"));
      // None of these unlock: the store is unpaid, 120 coins do not cover the price of 150, and
      // the ad ends unfinished; opening a level still shows the unlock screen.
      click("_buyOneItem");
      click("_buyWithCoins");
      start.ads.load();
      click("_watchAd");
      start.ads.finish(false);
      click("LevelButton(Clone)");
      Assert.True(child(start, "Unlock").activeSelf);
      Assert.True(child(start, "Worlds").activeSelf);
      Assert.Equal(120, PlayerPrefs.GetInt("coins"));
      start.store.payNextPurchase();
      click("_buyOneItem");
      Assert.False(child(start, "Unlock").activeSelf);
      Assert.Equal(1, PlayerPrefs.GetInt("Forest-unlocked"));

      restart();
      // With 200 coins the price of 150 is paid, 50 remain and the world unlocks.
      start.coins.savedCoins = 200;
      click("_buyWithCoins");
      Assert.Equal((50, 1), (PlayerPrefs.GetInt("coins"), PlayerPrefs.GetInt("Forest-unlocked")));

      restart();
      start.ads.load();
      click("_watchAd");
      start.ads.finish(true);
      Assert.Equal(1, PlayerPrefs.GetInt("Forest-unlocked"));

      restart();
      start.store.payNextPurchase();
      click("_buyAllContent");
      Assert.Equal(1, PlayerPrefs.GetInt("Forest-unlocked"));
    }

    [Fact] public void objectsMeantForAPromotionStayOnOnlyWhileOneRunsForThisCountry() {
      // The promotion targets the machine's own region in the first pass and an unknown code in
      // the second; only the first keeps the sign and the level's PromoSign on.
      foreach (var country in new[] { RegionInfo.CurrentRegion.TwoLetterISORegionName, "??" }) {
        EngineHost.reset();
        var start = scene();
        EngineHost.set(Object.FindObjectsOfType<GreedyGamePromotion>()[0], "_targetCountryCode", country);
        var sign = new GameObject("Sign").AddComponent<GreedyGameEnableGameObjectOnActivePromotion>();
        sign.transform.SetParent(child(start, "Worlds").transform, false);
        // Forest is unlocked so the first level button opens a level at once.
        PlayerPrefs.SetInt("Forest-unlocked", 1);
        EngineHost.run(1);
        EngineHost.click(Object.FindObjectsOfType<LevelButton>()[0].gameObject);
        EngineHost.frame();
        var shown = country != "??";
        Assert.Equal(shown, sign.gameObject.activeSelf);
        Assert.Equal(shown, child(find("Level(Clone)").transform, "PromoSign").activeSelf);
      }
    }

    [Fact] public void levelButtonStartsAnUnlockedLevelWithItsPartUpgradesAndCar() {
      var start = started(forestUnlocked: true);
      Assert.False(child(start, "Unlock").activeSelf);
      var buttons = Object.FindObjectsOfType<LevelButton>();
      // The fifth button leaves the world list showing; the fourth starts the level that later
      // reports number 4.
      EngineHost.click(buttons[4].gameObject);
      EngineHost.frame();
      Assert.True(child(start, "Worlds").activeSelf);
      EngineHost.click(buttons[3].gameObject);
      EngineHost.frame();
      Assert.Contains(find("Tree").GetComponent<SpriteRenderer>().sprite.name, new[] {"pine", "oak"});
      Assert.Equal("sponsor-billboard", find("Billboard").GetComponent<SpriteRenderer>().sprite.texture.name);

      // Placing a water bomb block yields four liquid blocks.
      BlockGridManager.instance.place(find("WaterBombBlock").GetComponent<Block>(), new Vector3(5, 5, 0));
      EngineHost.frame();
      Assert.Equal(4, Object.FindObjectsOfType<LiquidBlock>().Count(b => b.name.EndsWith("(Clone)")));

      // Holding fire for 2.5 s in the started level leaves two shells.
      EngineHost.press(Object.FindObjectsOfType<TankPlayUIModule>()[0].fireButton.gameObject, true);
      EngineHost.run(2.5f);
      Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Shell(Clone)"));
      Assert.Equal(4, Object.FindObjectsOfType<BaseCar>()[0].levelNumber.number);
    }
  }
}
