using Assets.Code.Models;

namespace Assets.Code.Screens.ScreenElements {
  /// <summary>A screen element that shows one world.</summary>
  public interface IWorldBoundedScreenElement {
    void init(WorldModel world);
  }

  /// <summary>A screen element of the advanced (fuel) mode.</summary>
  public interface IAdvancedScreenElement {
    void initAdvanced(AdvancedGameModel model);
  }
}
