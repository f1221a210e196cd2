namespace com.beltelor.LORVARELLib.unity_setting_handles {
  /// <summary>The project's tags.</summary>
  public static class Tags {
    public const string Targetable = "Targetable";
  }

  /// <summary>The project's physics layers.</summary>
  public enum Layers {
    Body = 8
  }
}
