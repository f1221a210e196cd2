/*
 * Marks a Java object as an Android Context, so calls can require one.
 */
using UnityEngine;

namespace com.beltelor.LORVARELLib.Android.Bindings.android.content {
  /// <summary>android.content.Context</summary>
  public class Context : Binding {
    public Context(AndroidJavaObject java) : base(java) {}
  }
}
