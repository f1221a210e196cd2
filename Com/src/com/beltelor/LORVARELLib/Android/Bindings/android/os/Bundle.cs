/*
 * Creates a new Java Bundle and fills it key by key. Each put stores the value under the key and
 * replaces any earlier value.
 */
using UnityEngine;

namespace com.beltelor.LORVARELLib.Android.Bindings.android.os {
  /// <summary>android.os.Bundle</summary>
  public class Bundle : Binding {
    public Bundle() : base(new AndroidJavaObject("android.os.Bundle")) {}
    public void putString(string key, string value) => java.Call("putString", key, value);
    public void putInt(string key, int value) => java.Call("putInt", key, value);
    public void putDouble(string key, double value) => java.Call("putDouble", key, value);
  }
}
