/*
 * Registers each instance with the static instances tracker in OnEnable and unregisters it in
 * OnDisable, so code using the tracker can call setActive to switch that instance's whole
 * GameObject on or off.
 */
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Data;
using UnityEngine;

namespace Assets.Code.Ads.GreedyGame {
  public class GreedyGameEnableGameObjectOnActivePromotion : MonoBehaviour, IMB_OnEnable, IMB_OnDisable {
    public static readonly ActiveInstanceTracker<GreedyGameEnableGameObjectOnActivePromotion>
      instances = new ActiveInstanceTracker<GreedyGameEnableGameObjectOnActivePromotion>();

    public void setActive(bool active) => gameObject.SetActive(active);

    public void OnEnable() => instances.onEnable(this);

    public void OnDisable() => instances.onDisable(this);
  }
}
