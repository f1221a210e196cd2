/*
 * Wraps a path string so that paths get their own type; outside code builds one through a.
 */
namespace com.beltelor.LORVARELLib.Filesystem {
  /// <summary>A file system path.</summary>
  public struct PathStr {
    public readonly string path;
    PathStr(string path) { this.path = path; }
    public static PathStr a(string path) => new PathStr(path);
    public override string ToString() => path;
  }
}
