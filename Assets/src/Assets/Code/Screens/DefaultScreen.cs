using Assets.Code.Screens.enums;
using Assets.modules.screen_controller;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code.Screens {
  /// <summary>The view half of a screen: the prefab the screen's controller drives.</summary>
  public abstract class ScreenBehaviour : MonoBehaviour {}

  /// <summary>The controller half of a screen: entering shows its object, disabling hides it.</summary>
  public abstract class DefaultScreen : IScreen<ScreensEnum> {
    public ScreensEnum screenType { get; }
    public string nameSuffix { get; }

    protected DefaultScreen(ScreensEnum screenType, string nameSuffix) {
      this.screenType = screenType;
      this.nameSuffix = nameSuffix;
    }

    public string baseScreenName => screenType.ToString();
    public abstract GameObject gameObject { get; }
    public virtual void onEnter() => gameObject.SetActive(true);
    public virtual void disable() => gameObject.SetActive(false);
  }

  /// <summary>A screen that sells the whole game with one button.</summary>
  public interface IHasBuyWholeGameButton {
    com.beltelor.LORVARELLib.Components.UIClickForwarder buyAllContent { get; }
    bool buyAllContentActive { get; set; }
    bool buyAllContentHasPrice { get; }
  }

  /// <summary>A screen that shows the coin counter while coinsViewEnabled holds.</summary>
  public interface IScreenWithCoinsView {
    IRxVal<bool> coinsViewEnabled { get; }
  }
}
