// Stand-in for Unity's bridge to Android's Java side: no Java here, so every construction and call goes to
// AndroidJava.journal, and a test or host may answer a Java class's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine {
  /// <summary>The record of Java calls, and the handlers that answer them per Java class.</summary>
  public static class AndroidJava {
    public sealed class Call {
      public string className, method;
      public object[] args;
      /// <summary>The receiving object (the AndroidJavaClass for static calls).</summary>
      public AndroidJavaObject target;
      public bool isStatic;
    }

    public static readonly List<Call> journal = new List<Call>();
    static readonly Dictionary<string, Func<string, object[], object>> answers = new Dictionary<string, Func<string, object[], object>>();

    /// <summary>Answers that Java class's static and instance calls: handler(method, args) returns or throws.</summary>
    public static void answer(string className, Func<string, object[], object> handler) => answers[className] = handler;

    /// <summary>Empties the journal (handlers stay).</summary>
    public static void clear() => journal.Clear();

    internal static void reset() { journal.Clear(); answers.Clear(); }

    internal static void record(AndroidJavaObject target, bool isStatic, string method, object[] args) =>
      journal.Add(new Call { className = target.className, method = method, args = args ?? new object[0], target = target, isStatic = isStatic });

    /// <summary>Records the call; the class's handler answers, else a new Java object or default(T).</summary>
    internal static T call<T>(AndroidJavaObject target, bool isStatic, string method, object[] args) {
      record(target, isStatic, method, args);
      if (!answers.TryGetValue(target.className, out var handler))
        return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject($"{target.className}.{method}()", false) : default(T);
      var v = handler(method, journal.Last().args);
      return v == null ? default(T) : v is T t ? t : (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
    }
  }

  /// <summary>A Java object; calls are recorded and answered by AndroidJava.</summary>
  public class AndroidJavaObject : IDisposable {
    public readonly string className;
    internal AndroidJavaObject(string className, bool unrecorded) { this.className = className; }
    public AndroidJavaObject(string className, params object[] args) : this(className, true) => AndroidJava.record(this, false, "<init>", args);
    public void Call(string methodName, params object[] args) => AndroidJava.call<object>(this, false, methodName, args);
    public ReturnType Call<ReturnType>(string methodName, params object[] args) => AndroidJava.call<ReturnType>(this, false, methodName, args);
    public void CallStatic(string methodName, params object[] args) => AndroidJava.call<object>(this, true, methodName, args);
    public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => AndroidJava.call<ReturnType>(this, true, methodName, args);
    /// <summary>Recorded and answered as a call with no arguments.</summary>
    public FieldType GetStatic<FieldType>(string fieldName) => AndroidJava.call<FieldType>(this, true, fieldName, new object[0]);
    public void Dispose() {}
  }

  /// <summary>A Java class, for static calls.</summary>
  public class AndroidJavaClass : AndroidJavaObject {
    public AndroidJavaClass(string className) : base(className, false) {}
  }

  /// <summary>A C# object implementing a Java interface; Java calls reach its methods by name.</summary>
  public class AndroidJavaProxy {
    public readonly AndroidJavaClass javaInterface;
    public AndroidJavaProxy(string javaInterface) : this(new AndroidJavaClass(javaInterface)) {}
    public AndroidJavaProxy(AndroidJavaClass javaInterface) { this.javaInterface = javaInterface; }

    /// <summary>Calls this proxy's method of that name and arity, as Java would.</summary>
    public virtual object Invoke(string methodName, object[] args) {
      args = args ?? new object[0];
      var m = Object.method(GetType(), methodName, args.Length);
      if (m == null) throw new Exception($"No such proxy method: {GetType()}.{methodName}");
      return Object.invoke(m, this, args);
    }
  }
}
