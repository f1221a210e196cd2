/*
 * Once a second while enabled, shows the time until the next fuel refill as the prefix followed by
 * minutes:seconds, using the model supplied by initAdvanced. The text is blank when fuel is full,
 * and ticks change nothing until a model arrives.
 */
using Assets.Code.Models;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Concurrent;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Screens.ScreenElements {
  class RefillTimer : MonoBehaviour, IAdvancedScreenElement, IMB_Start, IMB_OnEnable {
    public string prefix;
    public Text timer;

    private AdvancedGameModel model;

    public void Start() {
      timer.text = "";
    }

    public void OnEnable() {
      ASync.EveryXSeconds(1, this, () => {
                                     tick();
                                     return true;
                                   });
    }

    public void initAdvanced(AdvancedGameModel model) {
      this.model = model;
    }

    void tick() {
      if (model == null) {
        return;
      }

      if (model.currentFuel.value < model.maxFuel) {
        timer.gameObject.SetActive(true);
        var time = model.timeTillRefill();
        // Seconds are padded to two digits and minutes are not. A prefix of "Next " with 4 minutes
        // 5 seconds gives "Next 4:05". TimeSpan.Minutes drops whole hours.
        timer.text = string.Format("{0}{1}:{2:D2}", prefix, time.Minutes, time.Seconds);
      }
      else {
        // Only clears the text; the timer object stays active.
        timer.text = "";
      }
    }
  }
}
