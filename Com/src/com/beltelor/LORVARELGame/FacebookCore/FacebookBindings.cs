/*
 * Reaches the Facebook Android SDK through Unity's Java bridge. AppEventsLoggerBinding calls the
 * Java AppEventsLogger's methods by name, and FacebookSdkBinding sets SDK-wide flags. Bundle
 * carries event parameters to Java. The two interfaces expose activation and event logging without
 * any Java types.
 */
using System.Collections.Immutable;
using com.beltelor.LORVARELLib.Android;
using com.beltelor.LORVARELLib.Android.Bindings;
using com.beltelor.LORVARELLib.Android.Bindings.android.app;
using com.beltelor.LORVARELLib.Android.Bindings.android.content;
using com.beltelor.LORVARELLib.Android.Bindings.android.os;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;
using Application = com.beltelor.LORVARELLib.Android.Bindings.android.app.Application;

namespace com.beltelor.LORVARELGame.FacebookCore {
  /// <summary>Facebook app events: custom events and purchases.</summary>
  public interface FacebokAnalytics {
    /// <summary>
    /// The optional value and parameters line up with the four logEvent overloads of
    /// AppEventsLoggerBinding.
    /// </summary>
    void logEvent(
      string eventName, Option<double> valueToSum, Option<ImmutableArray<FacebookEventParameter>> parameters
    );
    void logPurchase(double purchaseAmount, string currency, ImmutableArray<FacebookEventParameter> parameters);
  }

  public interface IFacebookCoreWrapper {
    /// <summary>Reports the app as active; gives the analytics to report to, where there are any.</summary>
    Option<FacebokAnalytics> activateApp();
    void setIsDebugEnabled(bool enabled);
    void setLimitEventAndDataUsage(bool limitEventUsage);
  }

  /// <summary>com.facebook.appevents.AppEventsLogger</summary>
  public class AppEventsLoggerBinding : Binding {
    static readonly AndroidJavaClass klass = new AndroidJavaClass("com.facebook.appevents.AppEventsLogger");

    /// <summary>
    /// Java's static newLogger factory builds the logger for the given context.
    /// </summary>
    public AppEventsLoggerBinding(Context context) : base(klass.csjo("newLogger", context.java)) {}

    /// <summary>
    /// This is static and takes the Application, not a logger instance.
    /// </summary>
    public static void activateApp(Application application) => klass.CallStatic("activateApp", application.java);

    public void logEvent(string eventName) => java.Call("logEvent", eventName);
    public void logEvent(string eventName, double valueToSum) => java.Call("logEvent", eventName, valueToSum);
    public void logEvent(string eventName, Bundle parameters) => java.Call("logEvent", eventName, parameters.java);
    public void logEvent(string eventName, double valueToSum, Bundle parameters) =>
      java.Call("logEvent", eventName, valueToSum, parameters.java);

    /// <summary>A failure of the Java logger comes back in the result, not thrown.</summary>
    public Try<Unit> logPurchase(double purchaseAmount, string currency, Bundle parameters) => Try<Unit>.of(() => {
      // Java's logPurchase takes a BigDecimal and a java.util.Currency, so the amount and the
      // currency code are converted first. For an unknown code, Currency.getInstance throws, and
      // Try turns that into a failed result.
      java.Call(
        "logPurchase", new AndroidJavaObject("java.math.BigDecimal", purchaseAmount),
        new AndroidJavaClass("java.util.Currency").csjo("getInstance", currency), parameters.java
      );
      // Unit is the success value, since the Java call returns nothing used here.
      return F.unit;
    });
  }

  /// <summary>com.facebook.FacebookSdk</summary>
  public static class FacebookSdkBinding {
    static readonly AndroidJavaClass klass = new AndroidJavaClass("com.facebook.FacebookSdk");

    public static void setIsDebugEnabled(bool enabled) => klass.CallStatic("setIsDebugEnabled", enabled);
    /// <summary>
    /// The Java call needs a context as well as the flag.
    /// </summary>
    public static void setLimitEventAndDataUsage(Context context, bool limitEventUsage) =>
      klass.CallStatic("setLimitEventAndDataUsage", context.java, limitEventUsage);
  }
}
