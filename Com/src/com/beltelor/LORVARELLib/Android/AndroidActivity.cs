using com.beltelor.LORVARELLib.Android.Bindings.android.app;
using com.beltelor.LORVARELLib.Android.Bindings.android.content;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Android {
  /// <summary>The game's Android activity and its application context, read from the Unity player.</summary>
  public static class AndroidActivity {
    public static Activity current => new Activity(
      new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")
    );

    public static Context appContext => new Context(current.java.cjo("getApplicationContext"));
  }

  public static class AndroidJavaExts {
    /// <summary>Calls a Java method that returns an object; a Java null comes back as null.</summary>
    public static AndroidJavaObject cjo(this AndroidJavaObject o, string method, params object[] args) =>
      o.Call<AndroidJavaObject>(method, args);

    /// <summary>Calls a static Java method that returns an object; a Java null comes back as null.</summary>
    public static AndroidJavaObject csjo(this AndroidJavaClass c, string method, params object[] args) =>
      c.CallStatic<AndroidJavaObject>(method, args);
  }
}
