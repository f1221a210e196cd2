/*
 * Sends analytics events and purchases to the Android app events logger, using one binding built
 * per instance from the application context. logEvent turns the optional parameters into a Bundle
 * and calls one of four logger overloads, chosen by which of the sum value and the bundle are
 * present. logPurchase always builds a bundle and logs any exception the binding hands back.
 */
using System.Collections.Immutable;
using com.beltelor.LORVARELLib.Android.Bindings.android.os;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using UnityEngine;

namespace com.beltelor.LORVARELGame.FacebookCore {
  class FacebookAnalyticsImpl : FacebookCore.FacebokAnalytics {
    readonly AppEventsLoggerBinding logger =
      new AppEventsLoggerBinding(LORVARELLib.Android.AndroidActivity.appContext);
    
    public void logEvent(
      string eventName, Option<double> valueToSum,
      Option<ImmutableArray<FacebookEventParameter>> parameters
    ) {
      // Mapping keeps None as None, so no Bundle is created when there are no parameters.
      var bundle = parameters.map(toBundle);
      // Four cases: sum and bundle, sum only, bundle only, or just the event name.
      if (valueToSum.isSome) {
        if (bundle.isSome) logger.logEvent(eventName, valueToSum.__unsafeGetValue, bundle.__unsafeGetValue);
        else logger.logEvent(eventName, valueToSum.__unsafeGetValue);
      }
      else {
        if (bundle.isSome) logger.logEvent(eventName, bundle.__unsafeGetValue);
        else logger.logEvent(eventName);
      }
    }

    public void logPurchase(
      double purchaseAmount, string currency, ImmutableArray<FacebookEventParameter> parameters
    ) {
      // The binding reports failure as a returned exception rather than throwing, so it is logged
      // here and the call returns normally.
      if (logger.logPurchase(purchaseAmount, currency, toBundle(parameters)).exceptionOut(out var e))
        Log.d.error(e);
    }

    /// <summary>
    /// Each parameter is written under its name with the put that matches its value type; booleans
    /// are stored as ints, e.g. ("tutorial", true) becomes putInt("tutorial", 1).
    /// </summary>
    static Bundle toBundle(ImmutableArray<FacebookEventParameter> parameters) {
      var bundle = new Bundle();
      foreach (var param in parameters)
        param.value.voidFold(
          s => bundle.putString(param.name, s),
          i => bundle.putInt(param.name, i),
          d => bundle.putDouble(param.name, d),
          b => bundle.putInt(param.name, b ? 1 : 0)
        );
      return bundle;
    }
  }
}
