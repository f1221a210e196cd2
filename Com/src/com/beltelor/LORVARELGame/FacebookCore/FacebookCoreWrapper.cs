/*
 * Chooses a Facebook SDK wrapper for the running platform and defines the typed event parameter
 * passed to the analytics logger. In the editor the static instance is a no-op that yields no
 * analytics object. Elsewhere the Android implementation activates app event logging and returns a
 * FacebookAnalyticsImpl. FacebookEventParameter pairs a name with one of four value kinds and
 * compares by both.
 */
using System;
using com.beltelor.LORVARELLib.Android;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using JetBrains.Annotations;
using UnityEngine;

namespace com.beltelor.LORVARELGame.FacebookCore {
  
  public static class FacebookCoreWrapper {
    
    /// <summary>
    /// Chosen once when the class is first used; the upcast gives both branches of the conditional
    /// the interface type.
    /// </summary>
    public static IFacebookCoreWrapper instance = 
      Application.isEditor
        ? new FacebookCoreWrapperNoOp().upcast<FacebookCoreWrapperNoOp, IFacebookCoreWrapper>()
        : new FacebookCoreWrapperImpl();
  }

  class FacebookCoreWrapperImpl : IFacebookCoreWrapper {
    Option<FacebokAnalytics> IFacebookCoreWrapper.activateApp() {
      // Activation runs now and again on every resume, when the pause flag is false; the
      // subscription is registered with NeverDisposeDisposableTracker.instance and is not removed
      // anywhere here.
      AppEventsLoggerBinding.activateApp(AndroidActivity.current.application);
      ASync.onAppPause.subscribe(NeverDisposeDisposableTracker.instance, paused => {
        if (!paused) AppEventsLoggerBinding.activateApp(AndroidActivity.current.application);
      });
      // Each activation creates a new analytics object, and with it a new logger binding.
      return new FacebookAnalyticsImpl().some<FacebokAnalytics>();
    }

    public void setIsDebugEnabled(bool enabled) => 
      FacebookSdkBinding.setIsDebugEnabled(enabled);
    public void setLimitEventAndDataUsage(bool limitEventUsage) => 
      FacebookSdkBinding.setLimitEventAndDataUsage(AndroidActivity.appContext, limitEventUsage);
  }

  class FacebookCoreWrapperNoOp : IFacebookCoreWrapper {
    /// <summary>
    /// Yields None, so in the editor there is no analytics object to log to.
    /// </summary>
    public Option<FacebokAnalytics> activateApp() => Option<FacebokAnalytics>.None;
    public void setIsDebugEnabled(bool enabled) {}
    public void setLimitEventAndDataUsage(bool limitEventUsage) {}
  }
  
  /**
   * OneOf values can be used instead of overloading. Supported types are:
   * string, double, int, bool
   * See full list of supported constants in: http://developers.facebook.com/docs/android/javadoc/com/facebook/AppEventsConstants/
   */
  public struct FacebookEventParameter : IEquatable<FacebookEventParameter> {
    [PublicAPI] public readonly string name;
    [PublicAPI] public readonly OneOf<string, int, double, bool> value;

    /// <summary>
    /// The a overloads pick the OneOf case from the argument's static type, e.g. a("level", 3)
    /// stores an int and a("level", 3.0) a double.
    /// </summary>
    public static FacebookEventParameter a(string name, string v) => 
      new FacebookEventParameter(name, v);
    
    public static FacebookEventParameter a(string name, int v) => 
      new FacebookEventParameter(name, v);
    
    public static FacebookEventParameter a(string name, double v) => 
      new FacebookEventParameter(name, v);
    
    public static FacebookEventParameter a(string name, bool v) => 
      new FacebookEventParameter(name, v);

    public FacebookEventParameter(
      string name, OneOf<string, int, double, bool> value
    ) {
      this.name = name;
      this.value = value;
    }

    public override string ToString() => $"{nameof(FacebookEventParameter)}" +
                                         $"(name: {name}, value: {value})";

    /// <summary>
    /// Combines name (0 when null) and value with the 397 multiply-xor pattern, so equal parameters
    /// hash equally; unchecked lets the multiply wrap instead of throwing.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        var hashCode = 0;
        hashCode = (hashCode * 397) ^ (name != null ? name.GetHashCode() : 0);
        hashCode = (hashCode * 397) ^ value.GetHashCode();
        return hashCode;
      }
    }

    public bool Equals(FacebookEventParameter other) => 
      string.Equals(name, other.name) && value.Equals(other.value);

    public override bool Equals(object obj) {
      // Null or any other type is unequal; a boxed parameter is unboxed and compared by name and
      // value.
      if (ReferenceEquals(null, obj)) return false;
      return obj is FacebookEventParameter && Equals((FacebookEventParameter) obj);
    }

    public static bool operator ==(FacebookEventParameter left, FacebookEventParameter right) => 
      left.Equals(right);

    public static bool operator !=(FacebookEventParameter left, FacebookEventParameter right) => 
      !left.Equals(right);
  }
}
