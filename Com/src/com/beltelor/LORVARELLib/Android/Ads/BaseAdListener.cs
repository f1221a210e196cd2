using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Android.Ads {
  /// <summary>A Java listener interface implemented in C#; Java calls the subclass's methods by name.</summary>
  public class BaseAdListener : AndroidJavaProxy {
    protected BaseAdListener(AndroidJavaClass javaInterface) : base(javaInterface) {}

    /// <summary>
    /// Reads the callback when the call comes, so handlers added later are seen, and calls it if
    /// there is one, on whatever thread Java called from.
    /// </summary>
    protected void invoke<A>(Fn<Act<A>> getCallback, A arg) => getCallback()?.Invoke(arg);
  }
}
