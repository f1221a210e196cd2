/*
 * Describes an upgrade track: a starting value plus an ordered list of levels, each pairing data
 * with a price, keyed by a preferences string and optionally tied to a mining tool. Upgradable is
 * the immutable implementation, with value equality over every field. Its static companion
 * converts any track to one typed over a common data base type D. LevelData is the
 * Unity-serializable level entry that the per-feature ...WithPrice classes derive from.
 */
using System.Linq;
using static Code.Blocks.MiningTools;
using com.beltelor.LORVARELLib.Collection;
using com.beltelor.LORVARELLib.Functional;
using JetBrains.Annotations;
using UnityEngine;

using System.Collections.Immutable;
using System;
using com.beltelor.LORVARELLib.Extensions;

public interface IUpgradable<Data, DataWithPrice> : IUpgradable where DataWithPrice : LevelData<Data> {
  string title { get; }
  string description { get; }
  string preferencesKey { get; }

  Data initialValue { get; }
  ImmutableList<DataWithPrice> levels { get; }

  /** In case upgrade is a mining tool **/
  Option<MiningTool> miningTool { get; }
}

/// <summary>
/// Equality and hashing both cover all six properties, so two instances match only when every one
/// of them does.
/// </summary>
public class Upgradable<Data, DataWithPrice> : IUpgradable<Data, DataWithPrice>, IEquatable<Upgradable<Data, DataWithPrice>>
  where DataWithPrice : LevelData<Data> {

  public string title { get; }
  public string description { get; }
  public string preferencesKey { get; }
  public Data initialValue { get; }
  public ImmutableList<DataWithPrice> levels { get; }
  public Option<MiningTool> miningTool { get; }

  public Upgradable(
    string title, string description, string preferencesKey, Data initialValue, ImmutableList<DataWithPrice> levels, Option<MiningTool> miningTool) {
    this.title = title;
    this.description = description;
    this.preferencesKey = preferencesKey;
    this.initialValue = initialValue;
    this.levels = levels;
    this.miningTool = miningTool;
  }

  public override string ToString() {
    return $"Upgradable(title: {title}, description: {description}, preferencesKey: {preferencesKey}, initialValue: {initialValue}, levels: {levels}, miningTool: {miningTool})";
  }

  public override int GetHashCode() {
    unchecked {
      // Each step multiplies the running value by 397 and XORs in the next field's hash, so field
      // order matters; null fields add 0, and unchecked lets the product wrap on overflow.
      int hashCode = 0;
      hashCode = (hashCode * 397) ^ (title != null ? title.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ (description != null ? description.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ (preferencesKey != null ? preferencesKey.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ (initialValue != null ? initialValue.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ (levels != null ? levels.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ miningTool.GetHashCode();
      return hashCode;
    }
  }

  public bool Equals(Upgradable<Data, DataWithPrice> other) {
    // levels is compared with ImmutableList's own Equals, which compares references, so separately
    // built lists with the same entries do not match.
    return string.Equals(title, other.title) && string.Equals(description, other.description) && string.Equals(preferencesKey, other.preferencesKey) && initialValue.Equals(other.initialValue) && levels.Equals(other.levels) && miningTool.Equals(other.miningTool);
  }

  public override bool Equals(object obj) {
    if (obj == null) return false;
    if (ReferenceEquals(this, obj)) return true;
    return obj is Upgradable<Data, DataWithPrice> && Equals((Upgradable<Data, DataWithPrice>) obj);
  }

  public static bool operator ==(Upgradable<Data, DataWithPrice> left, Upgradable<Data, DataWithPrice> right) {
    return object.Equals(left, right);
  }

  public static bool operator !=(Upgradable<Data, DataWithPrice> left, Upgradable<Data, DataWithPrice> right) {
    return !object.Equals(left, right);
  }
}

public static class Upgradable {
  /// <summary>
  /// exampleForTypeInference is never read; it only lets the compiler infer D. initialValue upcasts
  /// because Data derives from D. Each level is rebuilt as a plain LevelData&lt;D&gt; with the same
  /// data and price, so the result no longer carries the DataWithPrice subclass.
  /// </summary>
  public static IUpgradable<D, LevelData<D>> toGeneric<Data, DataWithPrice, D>
    (this IUpgradable<Data, DataWithPrice> upg, D exampleForTypeInference)
    where Data : D
    where DataWithPrice : LevelData<Data>
  {
    return new Upgradable<D, LevelData<D>>(
      upg.title, upg.description, upg.preferencesKey, upg.initialValue, 
      upg.levels.Select(ld => new LevelData<D>(ld.data, ld.price)).ToImmutableList(),
      upg.miningTool
    );
  }
}

[Serializable]
public class LevelData<Data> : IEquatable<LevelData<Data>> {
  [SerializeField] Data _data;
  [SerializeField] int _price;

  /// <summary>
  /// Lets the parameterless ...WithPrice subclasses be constructed, with their fields then filled
  /// by Unity serialization.
  /// </summary>
  protected LevelData() {}

  public LevelData(Data _data, int _price) {
    this._data = _data;
    this._price = _price;
  }

  public override string ToString() {
    return $"LevelData(_data: {_data}, _price: {_price})";
  }

  /// <summary>
  /// Uses the same 397 multiply-and-XOR scheme as Upgradable, over data then price; with null data
  /// and a price of 100 the result is 0 then 100.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      int hashCode = 0;
      hashCode = (hashCode * 397) ^ (_data != null ? _data.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ _price;
      return hashCode;
    }
  }

  public bool Equals(LevelData<Data> other) {
    return _data.Equals(other._data) && _price == other._price;
  }

  public override bool Equals(object obj) {
    if (obj == null) return false;
    if (ReferenceEquals(this, obj)) return true;
    return obj is LevelData<Data> && Equals((LevelData<Data>) obj);
  }

  public static bool operator ==(LevelData<Data> left, LevelData<Data> right) {
    return object.Equals(left, right);
  }

  public static bool operator !=(LevelData<Data> left, LevelData<Data> right) {
    return !object.Equals(left, right);
  }

  public Data data { get => _data; }
  public int price { get => _price; }
}
