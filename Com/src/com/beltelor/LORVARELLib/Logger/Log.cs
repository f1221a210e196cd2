/*
 * Writes leveled, scoped log lines to the console. The static level is shared by every Log, so
 * changing it affects all loggers at once. verbose and debug write only when the level is at or
 * below theirs, while error writes regardless.
 */
using System;

namespace com.beltelor.LORVARELLib.Logger {
  public interface ILog {
    bool isVerbose();
    bool isDebug();
    void verbose(string msg);
    void debug(string msg);
    void error(string msg);
    void error(string msg, UnityEngine.Object context);
    void error(Exception e);
    /// <summary>A logger whose messages carry the scope after this one's.</summary>
    ILog withScope(string scope);
  }

  /// <summary>Writes to the console; the shared level decides which messages are written.</summary>
  public class Log : ILog {
    public enum Level : byte { VERBOSE, DEBUG, INFO, WARN, ERROR }

    public static Level level = Level.INFO;
    public static readonly ILog d = new Log("");

    readonly string scope;
    Log(string scope) { this.scope = scope; }

    public bool isVerbose() => level <= Level.VERBOSE;
    public bool isDebug() => level <= Level.DEBUG;
    public void verbose(string msg) { if (isVerbose()) write("VERBOSE", msg); }
    public void debug(string msg) { if (isDebug()) write("DEBUG", msg); }
    public void error(string msg) => write("ERROR", msg);
    public void error(string msg, UnityEngine.Object context) => write("ERROR", $"{msg} (context: {context})");
    public void error(Exception e) => write("ERROR", e.ToString());
    /// <summary>
    /// Scopes join with no separator: "Net" followed by "Http" gives the prefix NetHttp.
    /// </summary>
    public ILog withScope(string scope) => new Log(this.scope + scope);

    void write(string levelName, string msg) => Console.WriteLine($"[{levelName}] {scope}{msg}");
  }
}
