using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELGame.tlpiab;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using LORVAREL_iap_validator.tlpiab;
using UnityEngine;

namespace Assets.Code.Models {
  /// <summary>One world's progress, read from the saved game, and its store state if it is sold.</summary>
  public class WorldModel {
    public readonly WorldBinding binding;
    readonly Future<ITLPSupportedIAB> iabF;
    public readonly IRxVal<int> levelsCompleted, totalStars;

    public WorldModel(WorldBinding binding, Future<ITLPSupportedIAB> iabF) {
      this.binding = binding;
      this.iabF = iabF;
      levelsCompleted = RxVal.cached(PlayerPrefs.GetInt(levelsCompletedKey(binding), 0));
      totalStars = RxVal.cached(iterateLevels().Sum(level => PlayerPrefs.GetInt(starsKey(binding, level), 0)));
    }

    public static string levelsCompletedKey(WorldBinding binding) => $"{binding.name}-levels-completed";
    public static string starsKey(WorldBinding binding, LevelId level) => $"{binding.name}-level-{level.index}-stars";

    public IEnumerable<LevelId> iterateLevels() => Enumerable.Range(0, binding.numberOfLevels).Select(i => new LevelId(i));

    /// <summary>None while the world is free or the store is not ready.</summary>
    public Option<IAPState> purchaseInfoOpt =>
      binding.iap.flatMap(iap => iabF.value.map(iab => iab.getState(iap)));
  }
}
