using System;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.beltelor.LORVARELLib.Components {
  /// <summary>
  /// Forwards pointer clicks on its UI object to onClick and keeps whether the pointer is held down;
  /// like every event handler, it hears nothing while disabled.
  /// </summary>
  public class UIClickForwarder : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {
    readonly Subject<Unit> _onClick = new Subject<Unit>();
    public Reactive.IObservable<Unit> onClick => _onClick;
    public bool isPressed { get; private set; }

    public void OnPointerClick(PointerEventData eventData) => _onClick.push(F.unit);
    public void OnPointerDown(PointerEventData eventData) => isPressed = true;
    public void OnPointerUp(PointerEventData eventData) => isPressed = false;
    void OnDisable() => isPressed = false;
  }

  [Serializable]
  public class UIClickForwarderPrefab : TagPrefab<UIClickForwarder> {}
}
