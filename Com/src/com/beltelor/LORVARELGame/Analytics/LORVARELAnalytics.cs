using System.Collections.Immutable;
using com.beltelor.LORVARELGame.FacebookCore;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELGame.Analytics {
  /// <summary>An analytics event: its name and parameters.</summary>
  public interface IAnalyticsEvent {
    string name { get; }
    ImmutableArray<FacebookEventParameter> parameters { get; }
  }

  /// <summary>Reports each event to the Facebook analytics that activation handed out, if there is one.</summary>
  public class LORVARELAnalytics {
    readonly Option<FacebokAnalytics> facebook;
    public LORVARELAnalytics(Option<FacebokAnalytics> facebook) { this.facebook = facebook; }

    public void report(IAnalyticsEvent e) {
      foreach (var fb in facebook) fb.logEvent(e.name, F.none<double>(), F.some(e.parameters));
    }
  }

  /// <summary>The watch-ad button was shown, with or without an ad to watch.</summary>
  public class AE_LORVARELAds_IncentivizedButtonRender : IAnalyticsEvent {
    public string name => "lorvarel_ads_incentivized_button_render";
    public ImmutableArray<FacebookEventParameter> parameters { get; }

    public AE_LORVARELAds_IncentivizedButtonRender(bool hasIncentivized, string screenName) {
      parameters = ImmutableArray.Create(
        FacebookEventParameter.a("has_incentivized", hasIncentivized),
        FacebookEventParameter.a("screen", screenName)
      );
    }
  }
}
