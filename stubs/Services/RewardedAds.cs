// Stand-in for the rewarded-video ad networks: no ad is ever shown. The host loads an ad and
// finishes showing it, watched or skipped.
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public class RewardedAds {
    public class ShowResult {
      /// <summary>true when the video was watched to the end, false when it was skipped.</summary>
      public readonly Future<bool> videoWatched;
      public ShowResult(Future<bool> videoWatched) { this.videoWatched = videoWatched; }
    }

    readonly RxRef<bool> _rewardedAdAvailable = new RxRef<bool>(false);
    Option<Promise<bool>> showing;

    /// <summary>true while an ad is loaded.</summary>
    public IRxVal<bool> rewardedAdAvailable => _rewardedAdAvailable;

    /// <summary>None with no ad loaded; else shows the loaded ad.</summary>
    public Option<ShowResult> showRewarded(string screenName) {
      if (!_rewardedAdAvailable.value) return F.none<ShowResult>();
      _rewardedAdAvailable.value = false;
      return F.some(new ShowResult(Future<bool>.async(p => showing = F.some(p))));
    }

    /// <summary>Host: an ad network has loaded an ad.</summary>
    public void load() => _rewardedAdAvailable.value = true;

    /// <summary>Host: the ad being shown ends, watched to the end or skipped.</summary>
    public void finish(bool watched) {
      foreach (var p in showing) p.complete(watched);
      showing = F.none<Promise<bool>>();
    }
  }
}
