/*
 * Keeps a refilling fuel count in PlayerPrefs. The count and the last refill time load at
 * construction, and each read of the fuel or the time till refill first credits every whole
 * interval that has passed.
 */
using System;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code.Models {
  /// <summary>The fuel of the advanced mode: one unit comes back every refill interval, up to the maximum.</summary>
  public class AdvancedGameModel {
    const string fuelKey = "advanced-fuel", refilledAtKey = "advanced-fuel-refilled-at";

    public readonly int maxFuel;
    readonly TimeSpan refillInterval;
    readonly Fn<DateTime> now;
    readonly RxRef<int> _currentFuel;
    DateTime refilledAt;

    public AdvancedGameModel(int maxFuel, TimeSpan refillInterval, Fn<DateTime> now) {
      this.maxFuel = maxFuel;
      this.refillInterval = refillInterval;
      this.now = now;
      _currentFuel = new RxRef<int>(PlayerPrefs.GetInt(fuelKey, maxFuel));
      refilledAt = new DateTime(long.Parse(PlayerPrefs.GetString(refilledAtKey, now().Ticks.ToString())));
      refill();
    }

    public IRxVal<int> currentFuel { get { refill(); return _currentFuel; } }

    public TimeSpan timeTillRefill() {
      refill();
      return refilledAt + refillInterval - now();
    }

    /// <summary>Adds the units whole intervals have brought since the last refill, and saves.</summary>
    void refill() {
      // At full fuel the clock moves to now, so after fuel is spent the first interval counts from
      // the last read.
      if (_currentFuel.value >= maxFuel) { refilledAt = now(); return; }
      var units = (int) ((now() - refilledAt).Ticks / refillInterval.Ticks);
      if (units <= 0) return;
      _currentFuel.value = Math.Min(maxFuel, _currentFuel.value + units);
      // Only whole intervals move the clock and the remainder is kept: 25 minutes at a 10-minute
      // interval adds 2 units and moves the clock 20 minutes, leaving 5 toward the next.
      refilledAt += TimeSpan.FromTicks(refillInterval.Ticks * units);
      PlayerPrefs.SetInt(fuelKey, _currentFuel.value);
      PlayerPrefs.SetString(refilledAtKey, refilledAt.Ticks.ToString());
    }
  }
}
