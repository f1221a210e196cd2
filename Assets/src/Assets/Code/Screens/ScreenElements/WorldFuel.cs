/*
 * Shows the model's fuel in a block bar holding up to maxFuel blocks, and shows the refill button
 * only while fuel is below the maximum.
 */
using Assets.Code.Models;
using Assets.modules.legacy_block_bar;
using com.beltelor.LORVARELLib.Reactive;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Code.Screens.ScreenElements {
  public class WorldFuel : MonoBehaviour, IAdvancedScreenElement {
    [SerializeField, NotNull] private BlockBar bar;
    [SerializeField, NotNull] private GameObject refillButton;

    public void initAdvanced(AdvancedGameModel model) {
      // Read once at init, so later changes to maxFuel do not resize the bar.
      bar.maxActions = (uint) model.maxFuel;
      model.currentFuel.subscribe(gameObject, f => {
        bar.activeActions = f;
        refillButton.SetActive(f < model.maxFuel);
      });
    }
  }
}
