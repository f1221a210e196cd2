using System;

namespace com.beltelor.LORVARELLib.validations {
  /// <summary>Marks a serialized collection that must not be empty.</summary>
  [AttributeUsage(AttributeTargets.Field)]
  public class NonEmptyAttribute : Attribute {}
}
