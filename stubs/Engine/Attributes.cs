// Stand-in for Unity's script attributes and Assertions: markers ([SerializeField] and [RequireComponent] are obeyed).
using System;

namespace UnityEngine {
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class SerializeField : Attribute {}

  public sealed class HideInInspector : Attribute {}

  [AttributeUsage(AttributeTargets.Field)]
  public sealed class RangeAttribute : Attribute {
    public readonly float min, max;
    public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class CreateAssetMenuAttribute : Attribute {
    public string menuName { get; set; }
    public string fileName { get; set; }
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class RequireComponent : Attribute {
    public Type m_Type0;
    public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
  }
}

namespace UnityEngine.Serialization {
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
  public class FormerlySerializedAsAttribute : Attribute {
    public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
    public string oldName { get; }
  }
}

namespace UnityEngine.Assertions {
  /// <summary>Only its name is used (an alias in the game).</summary>
  public static class Assert {}
}
