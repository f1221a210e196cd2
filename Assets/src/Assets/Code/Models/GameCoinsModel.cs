using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code.Models {
  /// <summary>The player's coins, saved under one key; the coin views follow coins.</summary>
  public class GameCoinsModel {
    const string key = "coins";
    readonly RxRef<int> _coins = new RxRef<int>(PlayerPrefs.GetInt(key, 0));

    public IRxVal<int> coins => _coins;
    public int savedCoins { get => _coins.value; set => _coins.value = value; }

    public void saveOnDisk() {
      PlayerPrefs.SetInt(key, savedCoins);
      PlayerPrefs.Save();
    }
  }
}
