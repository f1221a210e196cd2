// Stand-in for Unity's UI package: components hold what would be drawn; EngineHost.click/press play the event system.
namespace UnityEngine.EventSystems {
  /// <summary>Base of UI components; subclasses override its messages.</summary>
  public abstract class UIBehaviour : MonoBehaviour {
    protected virtual void Awake() {}
    protected virtual void OnEnable() {}
    protected virtual void Start() {}
    protected virtual void OnDisable() {}
    protected virtual void OnDestroy() {}
    protected virtual void OnRectTransformDimensionsChange() {}
  }

  public interface IEventSystemHandler {}
  public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
  public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
  public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

  /// <summary>The pointer event given to handlers; it carries nothing here.</summary>
  public class PointerEventData {}
}

namespace UnityEngine.UI {
  public abstract class Graphic : EventSystems.UIBehaviour {
    public virtual Color color { get; set; } = Color.white;
  }

  public class Text : Graphic {
    public virtual string text { get; set; } = "";
  }

  public class Image : Graphic {
    float fill = 1;
    public Sprite sprite { get; set; }
    /// <summary>Clamped to 0..1.</summary>
    public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    public bool preserveAspect { get; set; }
  }
}
