using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Code.Blocks {
  /// <summary>
  /// An upgrade track at the level saved under its preferences key: index 0 is the initial value,
  /// index i the i-th purchasable level.
  /// </summary>
  public class UpgradeModel<Data, DataWithPrice> where DataWithPrice : LevelData<Data> {
    public class Level {
      public readonly Data data;
      public readonly int levelIndex;
      /// <summary>The price of the next level; None at the top.</summary>
      public readonly Option<int> nextLevelPrice;

      public Level(Data data, int levelIndex, Option<int> nextLevelPrice) {
        this.data = data;
        this.levelIndex = levelIndex;
        this.nextLevelPrice = nextLevelPrice;
      }
    }

    public readonly IUpgradable<Data, DataWithPrice> upgradable;
    public readonly IRxVal<Level> currentLevel;

    public UpgradeModel(IUpgradable<Data, DataWithPrice> upgradable) {
      this.upgradable = upgradable;
      var levels = upgradable.levels;
      var index = Mathf.Clamp(PlayerPrefs.GetInt(upgradable.preferencesKey, 0), 0, levels.Count);
      currentLevel = RxVal.cached(new Level(
        index == 0 ? upgradable.initialValue : levels[index - 1].data, index,
        (index < levels.Count).opt(() => levels[index].price)
      ));
    }
  }
}
