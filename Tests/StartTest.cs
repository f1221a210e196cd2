using System.Linq;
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
    static GameInit started() {
      var start = scene();
      EngineHost.run(1);
      return start;
    }

    [Fact] public void menuShowsTheSavedGameAndSellsCoins() {
      var start = started();
      Assert.Equal("120", text("Amount"));
      Assert.Equal(26, Object.FindObjectsOfType<LevelButton>().Count(b => child(b, "Lock").activeSelf));
      Assert.Equal("6", text("StarsText"));
      Assert.Equal("2.99 EUR", text("oneItemPrice"));
      Assert.Equal("Water bomb", text("selectedItemName"));

      EngineHost.click(find("Plus"));
      EngineHost.frame();
      var packs = find("BuyCoins").GetComponentsInChildren<BuyCoinsButton>();
      Assert.Equal(new[] {"0.99 EUR", "4.99 EUR"}, packs.Select(p => p.price.text));
      EngineHost.click(child(packs[1], "Buy"));
      Assert.Equal(120, start.coins.savedCoins);
      start.store.payNextPurchase();
      EngineHost.click(child(packs[1], "Buy"));
      Assert.Equal(3620, PlayerPrefs.GetInt("coins"));
    }

    [Fact] public void levelButtonStartsTheLevelWithItsPartUpgradesAndCar() {
      started();
      EngineHost.click(Object.FindObjectsOfType<LevelButton>()[0].gameObject);
      EngineHost.frame();
      Assert.Contains(find("Tree").GetComponent<SpriteRenderer>().sprite.name, new[] {"pine", "oak"});
      Assert.Equal("sponsor-billboard", find("Billboard").GetComponent<SpriteRenderer>().sprite.texture.name);

      BlockGridManager.instance.place(find("WaterBombBlock").GetComponent<Block>(), new Vector3(5, 5, 0));
      EngineHost.frame();
      Assert.Equal(4, Object.FindObjectsOfType<LiquidBlock>().Count(b => b.name.EndsWith("(Clone)")));

      EngineHost.press(Object.FindObjectsOfType<TankPlayUIModule>()[0].fireButton.gameObject, true);
      EngineHost.run(2.5f);
      Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Shell(Clone)"));
      Assert.Equal(1, Object.FindObjectsOfType<BaseCar>()[0].levelNumber.number);
    }
  }
}
