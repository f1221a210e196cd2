namespace Assets.modules.screen_controller {
  /// <summary>A screen the screen controller shows, named for analytics.</summary>
  public interface IScreen<out TScreen> {
    TScreen screenType { get; }
    string baseScreenName { get; }
    /// <summary>Tells apart screens of one type; null for none.</summary>
    string nameSuffix { get; }
  }

  public static class IScreenExts {
    /// <summary>The base name, followed by the suffix when there is one.</summary>
    public static string analyticsScreenName<A>(this IScreen<A> screen) =>
      screen.nameSuffix == null ? screen.baseScreenName : $"{screen.baseScreenName}-{screen.nameSuffix}";
  }
}
