/*
 * Typed views of Android's Activity and Application, both extending Context. An Activity's
 * application is fetched from Java again on each read.
 */
using com.beltelor.LORVARELLib.Android.Bindings.android.content;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Android.Bindings.android.app {
  /// <summary>android.app.Application</summary>
  public class Application : Context {
    public Application(AndroidJavaObject java) : base(java) {}
  }

  /// <summary>android.app.Activity</summary>
  public class Activity : Context {
    public Activity(AndroidJavaObject java) : base(java) {}
    public Application application => new Application(java.cjo("getApplication"));
  }
}
