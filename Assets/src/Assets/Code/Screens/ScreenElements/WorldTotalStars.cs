/*
 * Shows the world's total star count as text, updated on every change of the reactive value.
 */
using com.beltelor.LORVARELLib.Reactive;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Screens.ScreenElements {
  class WorldTotalStars : MonoBehaviour, IWorldBoundedScreenElement {
    [SerializeField, NotNull] private Text text;

    public void init(Models.WorldModel world) {
      world.totalStars.subscribe(gameObject, num => text.text = num.ToString());
    }
  }
}
