using Assets.Code.Driving;
using Assets.Code.Models;
using Assets.Code.Screens;
using Assets.Code.Screens.PlayUI;
using Code.Blocks;
using Code.Blocks.MinecraftUpgradables;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace Assets.Code {
  /// <summary>
  /// The level being played, with the world part its objects take their looks from; starting it
  /// hands the upgrades to its block grid and the car to its play screen.
  /// </summary>
  public class Level : MonoBehaviour {
    public static Level instance;

    [SerializeField] WorldBindingLevelPart _worldBindingLp;
    [SerializeField] BlockGridManager grid;
    [SerializeField] BaseCar car;
    [SerializeField] CarSprites carSprites;
    [SerializeField] PlayScreen playScreen;
    [SerializeField] StandardPlayUIBase playUI;
    [SerializeField] Camera mainCamera;
    public WorldBindingLevelPart worldBindingLp => _worldBindingLp;

    void Awake() => instance = this;

    public void init(MinecraftUpgradeModels upgrades, WorldBinding world, LevelId level) {
      grid.init(upgrades);
      car.init(true, F.some(world.playerHp), F.none<BaseCar.CarInitData>(), new LevelNumber(level));
      playScreen.init();
      playUI.init(new StandardPlayUIBase.StandardPlayUIBaseParameters(car, F.opt(carSprites), mainCamera));
    }
  }
}
