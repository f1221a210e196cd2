using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code.Transformers {
  /// <summary>Something the car's weapons can aim at.</summary>
  public class Target : MonoBehaviour {}

  /// <summary>Forwards the trigger messages of its object.</summary>
  public class Trigger2DEvents : MonoBehaviour {
    public readonly Subject<Collider2D> entered = new Subject<Collider2D>(), exited = new Subject<Collider2D>();
    void OnTriggerEnter2D(Collider2D other) => entered.push(other);
    void OnTriggerExit2D(Collider2D other) => exited.push(other);
  }

  /// <summary>Keeps the targets with the given tag that are inside the area's trigger, until the tracker is disposed.</summary>
  public class TargetAreaCollider<A> where A : Target {
    readonly HashSet<A> inside = new HashSet<A>();

    public TargetAreaCollider(IDisposableTracker tracker, Rigidbody2D area, string tag) {
      var events = area.gameObject.EnsureComponent<Trigger2DEvents>();
      events.entered.subscribe(tracker, other => {
        var target = other.GetComponent<A>();
        if (target && other.gameObject.tag == tag) inside.Add(target);
      });
      events.exited.subscribe(tracker, other => inside.Remove(other.GetComponent<A>()));
    }

    /// <summary>The live target nearest to the given point.</summary>
    public Option<A> closestTarget(Vector3 from) {
      inside.RemoveWhere(t => !t);
      return F.opt(inside.OrderBy(t => (t.transform.position - from).magnitude).FirstOrDefault());
    }
  }
}
