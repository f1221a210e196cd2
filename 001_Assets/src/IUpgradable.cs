using System.Collections.Immutable;
using Code.Blocks;
using com.beltelor.TLPLib.Functional;
using com.beltelor.TLPLib.Reactive;

/// <summary>
/// A mining tool of none means the item never needs unlocking.
/// </summary>
public interface IUpgradable {
  string title { get; }
  string description { get; }
  string preferencesKey { get; }
  Option<MiningTools.MiningTool> miningTool { get; }
}

/// <summary>
/// levels holds each level's data with its price; initialValue is kept apart from it.
/// </summary>
public interface IUpgradable<Data, DataWithPrice> : IUpgradable where DataWithPrice : LevelData<Data> {
  Data initialValue { get; }
  ImmutableList<DataWithPrice> levels { get; }
}
