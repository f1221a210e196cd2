using System.Collections.Generic;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Components.ui {
  public class CarouselGameObject {
    public readonly GameObject gameObject;
    public CarouselGameObject(GameObject gameObject) { this.gameObject = gameObject; }
  }

  /// <summary>
  /// Pages laid out side by side around the selected one, which sits at the carousel's origin; a
  /// page change slides every page toward its new place.
  /// </summary>
  public class Carousel : MonoBehaviour {
    public float SpaceBetweenSelectedAndAdjacentPages = 600, SpaceBetweenOtherPages = 600;
    [SerializeField] float moveSpeed = 10;

    readonly List<CarouselGameObject> elements = new List<CarouselGameObject>();
    readonly RxRef<int> _page = new RxRef<int>(0);
    public IRxVal<int> page => _page;
    public int elementsCount => elements.Count;

    /// <summary>Lets the caller change the pages, then places them at once.</summary>
    public void editElements(Act<List<CarouselGameObject>> edit) {
      edit(elements);
      setPageAnimated(_page.value);
      place(1);
    }

    public void nextPage() => setPageAnimated(_page.value + 1);
    public void prevPage() => setPageAnimated(_page.value - 1);
    /// <summary>Zero-based; clamped to the pages there are.</summary>
    public void setPageAnimated(int index) => _page.value = Mathf.Clamp(index, 0, Mathf.Max(0, elements.Count - 1));

    void Update() => place(Mathf.Clamp01(Time.deltaTime * moveSpeed));

    void place(float progress) {
      for (var i = 0; i < elements.Count; i++) {
        var t = elements[i].gameObject.transform;
        var distance = i - _page.value;
        var x = distance == 0 ? 0 : Mathf.Sign(distance) * (
          SpaceBetweenSelectedAndAdjacentPages + (Mathf.Abs(distance) - 1) * SpaceBetweenOtherPages
        );
        var p = t.localPosition;
        t.localPosition = new Vector3(Mathf.Lerp(p.x, x, progress), p.y, p.z);
      }
    }
  }
}
