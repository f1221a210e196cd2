/*
 * Checks the game's analytics and pricing layers against a journal of Java calls kept by
 * AndroidJava, with EngineHost driving frames, pauses and resumes. Helpers print each journaled
 * call as text, including the objects passed to it and the calls made on them, so a test can
 * compare exact call strings. One test loads the framework's assembly a second time to see the
 * wrapper chosen on a fresh start; the others use the wrapper already in this process. Pricing
 * tests build the Android agent, take the fetch listener from the journal and call it back from
 * other threads to check what completes when, what is logged and which purchases are tracked.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Loader;
using System.Threading;
using com.beltelor.LORVARELGame.Analytics;
using com.beltelor.LORVARELGame.FacebookCore;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELGame.Purchases.sweet_pricing;
using com.beltelor.LORVARELGame.sweet_pricing;
using com.beltelor.LORVARELGame.sweet_pricing.Android;
using com.beltelor.LORVARELGame.sweet_pricing.bindings.com.beltelor.sweet_pricing;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using UnityEngine;
using Xunit;

namespace Tests {
  public class FrameworkTest : EngineTest {
    /// <summary>
    /// Static calls to this Java class are what activations counts.
    /// </summary>
    const string logger = "com.facebook.appevents.AppEventsLogger";

    /// <summary>
    /// What activateApp gives on the wrapper that a fresh start picks: the framework's assembly loaded once more, so its
    /// static choice is made again, now (the engine stand-in stays shared).
    /// </summary>
    static string activateOnFreshStart(bool editor) {
      // Must be set before the load below, since the reloaded assembly makes its choice as soon as
      // its statics are first touched.
      Application.isEditor = editor;
      // A fresh, collectible load context reads the same file again, so its statics start over;
      // dependencies it cannot find itself fall back to the default context, which keeps the
      // engine types shared.
      var framework = new AssemblyLoadContext(null, true).LoadFromAssemblyPath(typeof(FacebookCoreWrapper).Assembly.Location);
      // Reflection is used because types from the second load are distinct from the compiled-in
      // ones, so a cast to IFacebookCoreWrapper would fail.
      var wrapper = framework.GetType(typeof(FacebookCoreWrapper).FullName).GetField("instance").GetValue(null);
      // Returns the option's text, "None" or "Some(...)", for the test to compare.
      return wrapper.GetType().GetInterface(nameof(IFacebookCoreWrapper)).GetMethod("activateApp").Invoke(wrapper, null).ToString();
    }

    /// <summary>The wrapper of this process: a device's, as the engine starts each test outside the editor.</summary>
    static IFacebookCoreWrapper device => FacebookCoreWrapper.instance;

    static int activations() => AndroidJava.journal.Count(c => c.isStatic && c.className == logger && c.method == "activateApp");

    /// <summary>A Java call as text, objects shown with their construction and the calls made on them.</summary>
    static string call(AndroidJava.Call c) => $"{c.method}({args(c)})";
    static string args(AndroidJava.Call c) => string.Join(", ", c.args.Select(show));
    /// <summary>
    /// An object prints as its class followed by its construction arguments and each call made on
    /// it, in journal order, e.g. "android.os.Bundle().putString(s, x)".
    /// </summary>
    static string show(object a) => a is AndroidJavaObject o
      ? o.className + string.Concat(AndroidJava.journal.Where(c => c.target == o).Select(c => c.method == "<init>" ? $"({args(c)})" : "." + call(c)))
      : Convert.ToString(a, CultureInfo.InvariantCulture);
    internal static string[] calls(string method) => AndroidJava.journal.Where(c => c.method == method).Select(call).ToArray();

    /// <summary>
    /// The previous writer is restored even if a throws, so a failing test does not leave the
    /// console captured.
    /// </summary>
    static string console(Action a) {
      var was = Console.Out;
      var w = new StringWriter();
      Console.SetOut(w);
      try { a(); } finally { Console.SetOut(was); }
      return w.ToString();
    }

    /// <summary>
    /// Setting the platform to Android is what makes create return the Android agent instead of the
    /// no-op one.
    /// </summary>
    static ISweetPricing androidPricing() {
      Application.platform = RuntimePlatform.Android;
      return SweetPricing.create(Log.d, new AppKey("key"), new Dictionary<string, string> {{"t", "v"}});
    }

    [Fact] public void wrapperIsNoOpInEditorAndRealOnDevice() {
      // The editor load gets no analytics and makes no Java call; the device load activates
      // exactly once.
      Assert.Equal("None", activateOnFreshStart(editor: true));
      Assert.Equal(0, activations());
      Assert.Equal("Some(com.beltelor.LORVARELGame.FacebookCore.FacebookAnalyticsImpl)", activateOnFreshStart(editor: false));
      Assert.Equal(1, activations());
    }

    [Fact] public void deviceReportsActivationOnceAndOnEachResumeNotOnPause() {
      var fb = device;
      // Activations of earlier tests stay subscribed (never disposed, as the code says): count their resumes first.
      _ = ASync.host;
      // A resume first, to count how many earlier subscriptions answer it.
      EngineHost.applicationPause(false);
      var earlier = activations();
      // Clearing the journal makes the counts below start at zero.
      AndroidJava.clear();
      fb.activateApp();
      Assert.Equal(1, activations());
      EngineHost.applicationPause(true);
      Assert.Equal(1, activations());
      EngineHost.applicationPause(false);
      // This wrapper's activation and its resume make 2; each earlier subscription adds one more
      // for the same resume.
      Assert.Equal(2 + earlier, activations());
    }

    [Fact] public void eventsReachTheLoggerWithTheirBundle() {
      var fb = device.activateApp().get;
      var ps = ImmutableArray.Create(
        FacebookEventParameter.a("s", "x"), FacebookEventParameter.a("i", 5),
        FacebookEventParameter.a("d", 1.5), FacebookEventParameter.a("b", false)
      );
      var none = F.none<ImmutableArray<FacebookEventParameter>>();
      fb.logEvent("plain", F.none<double>(), none);
      fb.logEvent("valued", F.some(2.5), none);
      fb.logEvent("params", F.none<double>(), F.some(ps));
      fb.logEvent("both", F.some(2.5), F.some(ps));
      // Booleans are sent as ints, false as 0, and the bundle keeps the order the parameters were
      // given in.
      const string bundle = "android.os.Bundle().putString(s, x).putInt(i, 5).putDouble(d, 1.5).putInt(b, 0)";
      Assert.Equal(new[] {
        "logEvent(plain)", "logEvent(valued, 2.5)", $"logEvent(params, {bundle})", $"logEvent(both, 2.5, {bundle})"
      }, calls("logEvent"));
    }

    [Fact] public void purchaseReachesTheLoggerAndItsFailureIsLoggedNotThrown() {
      // logPurchase throws while any other call on the logger returns a new logger object;
      // Currency is answered with an object built from its arguments.
      AndroidJava.answer(logger, (m, a) => m == "logPurchase" ? throw new Exception("logger down") : new AndroidJavaObject(logger));
      AndroidJava.answer("java.util.Currency", (m, a) => new AndroidJavaObject("java.util.Currency", a));
      var fb = device.activateApp().get;
      var output = console(() => fb.logPurchase(1.99, "EUR", ImmutableArray.Create(FacebookEventParameter.a("b", true))));
      Assert.Equal(
        new[] {"logPurchase(java.math.BigDecimal(1.99), java.util.Currency(EUR), android.os.Bundle().putInt(b, 1))"},
        calls("logPurchase")
      );
      // The exception appears as an [ERROR] line on the console, while calls still shows the
      // attempted logPurchase.
      Assert.Contains("[ERROR] System.Exception: logger down", output);
    }

    [Fact] public void analyticsReportsAnEventWithItsParametersToFacebook() {
      new LORVARELAnalytics(device.activateApp())
        .report(new AE_LORVARELAds_IncentivizedButtonRender(true, "shop"));
      Assert.Equal(
        new[] {"logEvent(lorvarel_ads_incentivized_button_render, android.os.Bundle().putInt(has_incentivized, 1).putString(screen, shop))"},
        calls("logEvent")
      );
    }

    [Fact] public void onlyAndroidGetsTheAndroidAgentWithKeyAndTraits() {
      // Off Android the no-op agent is returned, and it makes no Java call at all.
      Assert.IsType<SweetPricingNoOp>(SweetPricing.create(Log.d, new AppKey("key"), new Dictionary<string, string>()));
      Assert.Empty(AndroidJava.journal);
      Assert.IsType<AndroidSweetPricing>(androidPricing());
      // Only the end of init's arguments is compared: the key, then the traits object with each
      // trait put in.
      Assert.EndsWith(", key, com.sweetpricing.dynamicpricing.Traits().put(t, v))", calls("init").Single());
    }

    /// <summary>
    /// The listener is the second argument of the single fetch call; it throws when fetch was not
    /// called exactly once.
    /// </summary>
    internal static UnityBridge.Listener fetchListener() => (UnityBridge.Listener)AndroidJava.journal.Single(c => c.method == "fetch").args[1];

    static PricePoint point(string sku, int cents) => new PricePoint(new SPSku(sku), new Price(cents));
    static IAP iap(int storeCents, SweetPricingGroup group) => new IAP("iap" + storeCents, ImmutableDictionary<StoreKind, IAP.Product>.Empty.Add(
      StoreKind.GooglePlay, new IAP.Product(new StoreAndSPSkus(F.none<SPSku>(), "store" + storeCents), new Price(storeCents))
    ), F.opt(group));

    [Fact] public void fetchedVariantCompletesOnTheMainThreadAndPricesTheIaps() {
      // The variant picks "b" for product 1 and answers its fallback for any other.
      AndroidJava.answer("com.sweetpricing.dynamicpricing.Variant", (m, a) => (int)a[0] == 1 ? "b" : a[1]);
      var fetched = androidPricing().fetch(new StoreId(7));
      var listener = fetchListener();
      // The frame records the test thread as the main thread, so a completion coming from another
      // thread is queued instead of run at once.
      _ = ASync.host;
      EngineHost.frame();
      Thread completedOn = null;
      fetched.onComplete(_ => completedOn = Thread.CurrentThread);
      // onSuccess is called from another thread, as Java would call it.
      var java = new Thread(() => listener.Invoke("onSuccess", new object[] {new AndroidJavaObject("com.sweetpricing.dynamicpricing.Variant")}));
      java.Start();
      java.Join();
      // The result is still pending, because the success was only queued for the next frame.
      Assert.True(fetched.value.isNone);
      // That frame runs the queue, completing the fetch on the test thread.
      EngineHost.frame();
      Assert.Same(Thread.CurrentThread, completedOn);

      var priced = new SweetPricingGroup(new ProductId(1), new[] {point("a", 99), point("b", 199)}, new SPSku("a"));
      var unpicked = new SweetPricingGroup(new ProductId(2), new[] {point("c", 299)}, new SPSku("c"));
      // Product 1's variant picks b at 199; product 2's fallback c keeps the store's 499; the item
      // without a group is dropped, and the repeated 99 item yields one entry.
      var properties = new[] {iap(99, priced), iap(499, unpicked), iap(5, null), iap(99, priced)}
        .toSweetPricingProperties(new IAP.Store(StoreKind.GooglePlay), fetched.value.get);
      Assert.Equal(new[] {new Properties(point("b", 199), "EUR"), new Properties(point("c", 499), "EUR")}, properties);
    }

    [Fact] public void fetchErrorsLeaveTheVariantPendingAndNoInternetIsNotLogged() {
      var fetched = androidPricing().fetch(new StoreId(7));
      var listener = fetchListener();
      var output = console(() => {
        // Timeout and unknown-host errors are not logged; only the last error produces the single
        // [ERROR] line.
        listener.Invoke("onError", new object[] {"java.net.SocketTimeoutException: slow"});
        listener.Invoke("onError", new object[] {"java.net.UnknownHostException: offline"});
        listener.Invoke("onError", new object[] {"java.lang.IllegalStateException: bad key"});
      });
      Assert.Equal("[ERROR] Error while fetching sweetpricing StoreId(7), java.lang.IllegalStateException: bad key", output.Trim());
      // None of the errors completes the fetch.
      Assert.True(fetched.value.isNone);
    }

    [Fact] public void purchaseIsTrackedOnlyWithBothPricingAndSku() {
      var pricing = F.some(new SweetPricingInitialized(androidPricing(), null, new Properties[0]));
      // A missing SKU or missing pricing tracks nothing; only the call with both reaches the
      // agent.
      pricing.trackPurchase(F.none<SPSku>(), "none", "none");
      F.none<SweetPricingInitialized>().trackPurchase(F.some(new SPSku("b")), "none", "none");
      pricing.trackPurchase(F.some(new SPSku("b")), "data", "signature");
      Assert.Equal(new[] {"trackPurchase(b, data, signature)"}, calls("trackPurchase"));
    }
  }
}
