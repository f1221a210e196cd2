namespace com.beltelor.LORVARELLib {
  /// <summary>Runtime assertions of the library; the game only names the type.</summary>
  public static class Assert {}

  public static class Utils {
    /// <summary>Developer shortcuts (fake rewarded ads and the like); off unless a build turns them on.</summary>
    public static class TestingShortcuts {
      public static bool enabled;
    }
  }
}

// Namespaces the game imports without using anything from them; another assembly sees a namespace
// only through a type in it.
namespace com.beltelor.LORVARELLib.Attributes { static class Placeholder {} }
namespace com.beltelor.LORVARELLib.Components.ripoffs.draggable { static class Placeholder {} }
