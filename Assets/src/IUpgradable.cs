/*
 * Gives the text, preference key and optional mining tool of an item that can be upgraded.
 */
using System.Collections.Immutable;
using Code.Blocks;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

public interface IUpgradable {
  string title { get; }
  string description { get; }
  string preferencesKey { get; }
  Option<MiningTools.MiningTool> miningTool { get; }
}
