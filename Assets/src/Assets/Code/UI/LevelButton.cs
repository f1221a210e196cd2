using Assets.Code.Models;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.UI {
  /// <summary>One level's button on a level select panel.</summary>
  public abstract class LevelButtonBase : MonoBehaviour {
    [SerializeField] protected Text label;

    public LevelId levelId { get; private set; }
    public IObservable<Unit> click => gameObject.uiClick();
    /// <summary>Where the label sits among its siblings, so markers can be drawn under it.</summary>
    public int getLabelSiblingIndex => label.transform.GetSiblingIndex();

    public virtual void setWorld(WorldModel world, LevelId level) => levelId = level;
  }

  /// <summary>Shows the level's number, and its locked look until the levels before it are completed.</summary>
  public class LevelButton : LevelButtonBase {
    [SerializeField] GameObject lockedLook;

    public override void setWorld(WorldModel world, LevelId level) {
      base.setWorld(world, level);
      label.text = new LevelNumber(level).number.ToString();
      lockedLook.SetActive(level.index > world.levelsCompleted.value);
    }
  }

  /// <summary>The sponsor's logo shown during a promotion.</summary>
  public class LogoUIBinding : MonoBehaviour {}
}
