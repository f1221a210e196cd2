/*
 * Holds one promotion aimed at one country as a Unity asset: a logo, billboard and coin textures,
 * an optional video offer and an optional promo car. initFor yields an Init only for an exact
 * country-code match. VideoData and PromoCarData are serializable value types with hand-written
 * equality and hashing, held through UnityOption wrappers so each can be absent.
 */
using System;
using System.Collections.Immutable;
using AdvancedInspector;
using Assets.Code.Cars;
using Assets.Code.UI;
using JetBrains.Annotations;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Filesystem;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.ResourceReference;
using com.beltelor.LORVARELLib.unity_serialization;
using com.beltelor.LORVARELLib.validations;
using UnityEngine;

namespace Assets.Code.Ads.GreedyGame {
  /// <summary>
  /// assetName doubles as the default file name for assets created from this menu entry.
  /// </summary>
  [CreateAssetMenu(fileName = assetName, menuName = "Greedy Game/Promotion")]
  public class GreedyGamePromotion : ScriptableObject {
    [HideInInspector]
    public static readonly Duration PROMO_SCREEN_TIMEOUT = 5.seconds();

    public const string assetName = "GreedyGamePromotion";

    /// <summary>
    /// Per-use view of a promotion. The texture arrays are copied into immutable lists when the
    /// Init is built, while the logo, video and car data are read through the asset on each access.
    /// Later edits to the asset therefore reach those properties but not the texture lists.
    /// </summary>
    public class Init {
      readonly GreedyGamePromotion binding;
      public LogoUIBinding logo => binding.logo;
      public readonly ImmutableList<Texture2D> billboardTextures;
      public readonly ImmutableList<Texture2D> coinTextures;
      public Option<VideoData> videoDataOpt => binding.videoDataOpt;
      public Option<PromoCarData> promoCarDataOpt => binding.promoCarDataOpt;

      public Init(GreedyGamePromotion binding) {
        this.binding = binding;
        billboardTextures = binding.billboardTextures.ToImmutableList();
        coinTextures = binding.coinTextures.ToImmutableList();
      }
    }

    /// <summary>
    /// Compared with == in initFor, so a country code must match exactly, letter case included.
    /// </summary>
    [SerializeField, NotNull] string _targetCountryCode;
    [SerializeField, NotNull] UnityOptionVideoData _videoData;
    [SerializeField, NotNull] UnityOptionPromoCarData _promoCarData;
    public Option<VideoData> videoDataOpt => _videoData.value;
    public Option<PromoCarData> promoCarDataOpt => _promoCarData.value;

    [SerializeField, NotNull] LogoUIBinding logo;
    [SerializeField, NotNull, NonEmpty] Texture2D[] billboardTextures;
    [SerializeField, NotNull, NonEmpty] Texture2D[] coinTextures;

    /// <summary>
    /// A concrete non-generic subclass, so that Unity's serializer can store the optional video
    /// field.
    /// </summary>
    [Serializable]
    class UnityOptionVideoData : UnityOption<VideoData> {}

    [Serializable, PublicAPI]
    public struct VideoData : IEquatable<VideoData> {
      [SerializeField, Help(HelpType.Info, "Path to video file which will be baked into build.")]
      string _filePath;
      public PathStr filePath => PathStr.a(_filePath);

      [SerializeField]
      Url _onClickUrl;
      [SerializeField]
      Url[] _trackersBeforeWatch, _trackersOnWatched;
      [SerializeField, NotNull]
      Texture2D _offerwallButtonTexture;

      public Url onClickUrl => _onClickUrl;
      public Url[] trackersBeforeWatch => _trackersBeforeWatch;
      public Url[] trackersOnWatched => _trackersOnWatched;
      public Texture2D offerwallButtonTexture => _offerwallButtonTexture;

      /// <summary>
      /// Lets code build a VideoData without the inspector. The arguments, arrays included, are
      /// stored as given, with no checks.
      /// </summary>
      public VideoData(string _filePath, Url _onClickUrl, Url[] _trackersBeforeWatch, Url[] _trackersOnWatched, Texture2D _offerwallButtonTexture) {
        this._filePath = _filePath;
        this._onClickUrl = _onClickUrl;
        this._trackersBeforeWatch = _trackersBeforeWatch;
        this._trackersOnWatched = _trackersOnWatched;
        this._offerwallButtonTexture = _offerwallButtonTexture;
      }

      /// <summary>
      /// The click URL is printed through its explicit string conversion.
      /// </summary>
      public override string ToString() =>
        "VideoData(" +
        $"_filePath: {_filePath}, _onClickUrl: {(string) _onClickUrl}, " +
        $"_trackersBeforeWatch: {_trackersBeforeWatch}, _trackersOnWatched: {_trackersOnWatched}, " +
        $"_offerwallButtonTexture: {_offerwallButtonTexture}" +
        ")";

      /// <summary>
      /// Combines the field hashes by multiplying the running value by 397 and XOR-ing in the next
      /// hash. This runs inside unchecked, so overflow wraps instead of throwing, and a null field
      /// adds 0. For example, with a file path hash of 5 and a URL hash of 2, the second step gives
      /// 5*397 ^ 2 = 1985 ^ 2 = 1987.
      /// </summary>
      public override int GetHashCode() {
        unchecked {
          int hashCode = 0;
          hashCode = (hashCode * 397) ^ (_filePath == null ? 0 : _filePath.GetHashCode());
          hashCode = (hashCode * 397) ^ _onClickUrl.GetHashCode();
          hashCode = (hashCode * 397) ^ (_trackersBeforeWatch == null ? 0 : _trackersBeforeWatch.GetHashCode());
          hashCode = (hashCode * 397) ^ (_trackersOnWatched == null ? 0 : _trackersOnWatched.GetHashCode());
          hashCode = (hashCode * 397) ^ (_offerwallButtonTexture == null ? 0 : _offerwallButtonTexture.GetHashCode());
          return hashCode;
        }
      }

      #region Equality
      /// <summary>
      /// Compares the fields one by one in declaration order, and &amp;&amp; stops at the first
      /// mismatch. The file paths use the static string.Equals, which also counts two nulls as
      /// equal.
      /// </summary>
      public bool Equals(VideoData other) {
        return string.Equals(_filePath, other._filePath) && _onClickUrl.Equals(other._onClickUrl) &&
               _trackersBeforeWatch.Equals(other._trackersBeforeWatch) && _trackersOnWatched.Equals(other._trackersOnWatched) &&
               _offerwallButtonTexture.Equals(other._offerwallButtonTexture);
      }

      /// <summary>
      /// Null, or any object that is not a VideoData, gives false. A boxed VideoData is unboxed and
      /// compared with the typed Equals.
      /// </summary>
      public override bool Equals(object obj) {
        if (ReferenceEquals(null, obj)) return false;
        return obj is VideoData && Equals((VideoData) obj);
      }

      /// <summary>
      /// Both operators delegate to Equals, so == and != always agree with it.
      /// </summary>
      public static bool operator ==(VideoData left, VideoData right) => left.Equals(right);

      public static bool operator !=(VideoData left, VideoData right) => !left.Equals(right);
      #endregion
    }

    /// <summary>
    /// Follows the same non-generic wrapper pattern as UnityOptionVideoData, here for the optional
    /// promo car.
    /// </summary>
    [Serializable]
    class UnityOptionPromoCarData : UnityOption<PromoCarData> { }

    [Serializable, PublicAPI]
    public struct PromoCarData : IEquatable<PromoCarData> {
      [SerializeField] [NotNull] CarBinding _carBinding;
      [SerializeField] [NotNull] UIClickForwarderPrefab _carUnlockPromoScreen, _carUnlockButton;
      public PromoCarData(CarBinding _carBinding, UIClickForwarderPrefab _carUnlockPromoScreen, UIClickForwarderPrefab _carUnlockButton) {
        this._carBinding = _carBinding;
        this._carUnlockPromoScreen = _carUnlockPromoScreen;
        this._carUnlockButton = _carUnlockButton;
      }

      public CarBinding carBinding => _carBinding;
      public UIClickForwarderPrefab carUnlockPromoScreen => _carUnlockPromoScreen;
      public UIClickForwarderPrefab carUnlockButton => _carUnlockButton;

      public override string ToString() => $"PromoCarData(" +
        $"_carBinding: {_carBinding}, _carUnlockPromoScreen: {_carUnlockPromoScreen}, _carUnlockButton: {_carUnlockButton}" +
        $")";

      /// <summary>
      /// Uses the same 397 multiply-and-XOR scheme as VideoData, over the car binding and the two
      /// prefabs; a null field adds 0.
      /// </summary>
      public override int GetHashCode() {
        unchecked {
          int hashCode = 0;
          hashCode = (hashCode * 397) ^ (_carBinding == null ? 0 : _carBinding.GetHashCode());
          hashCode = (hashCode * 397) ^ (_carUnlockPromoScreen == null ? 0 : _carUnlockPromoScreen.GetHashCode());
          hashCode = (hashCode * 397) ^ (_carUnlockButton == null ? 0 : _carUnlockButton.GetHashCode());
          return hashCode;
        }
      }

      #region Equality

      public bool Equals(PromoCarData other) {
        return _carBinding.Equals(other._carBinding) && _carUnlockPromoScreen.Equals(other._carUnlockPromoScreen) && _carUnlockButton.Equals(other._carUnlockButton);
      }

      public override bool Equals(object obj) {
        if (ReferenceEquals(null, obj)) return false;
        return obj is PromoCarData && Equals((PromoCarData) obj);
      }

      public static bool operator ==(PromoCarData left, PromoCarData right) => left.Equals(right);

      public static bool operator !=(PromoCarData left, PromoCarData right) => !left.Equals(right);

      #endregion
    }

    /// <summary>
    /// Builds a new Init on each matching call, so every caller gets its own texture snapshots. Any
    /// other code gives none.
    /// </summary>
    public Option<Init> initFor(string countryCode) =>
      countryCode == _targetCountryCode ? new Init(this).some() : F.none<Init>();

    public string targetCountryCode => _targetCountryCode;
  }

  /// <summary>
  /// A non-generic wrapper, so that a serialized field can hold an optional promotion asset.
  /// </summary>
  [Serializable]
  public class UnityOptionGGPromotion : UnityOption<GreedyGamePromotion> {}

  /// <summary>
  /// A non-generic subclass that fixes ResourceReference's type argument to GreedyGamePromotion.
  /// </summary>
  public class GreedyGamePromotionReference : ResourceReference<GreedyGamePromotion> { }
}
