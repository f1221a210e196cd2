using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code.Screens.PlayUI {
  /// <summary>
  /// The play UI of a car: its UI actions are active unless a weapon or a boost turns the movement
  /// controls off; the modules it builds live as long as it does.
  /// </summary>
  public abstract class StandardPlayUIBase : MonoBehaviour {
    public class StandardPlayUIBaseParameters {
      public readonly BaseCar car;
      public readonly Option<Driving.CarSprites> carSprites;
      public readonly Camera mainCamera;

      public StandardPlayUIBaseParameters(BaseCar car, Option<Driving.CarSprites> carSprites, Camera mainCamera) {
        this.car = car;
        this.carSprites = carSprites;
        this.mainCamera = mainCamera;
      }
    }

    protected readonly RxRef<bool> actionsActive = new RxRef<bool>(true);
    protected readonly DisposableTracker dt = new DisposableTracker();

    protected void enableMovementControls(bool enable) => actionsActive.value = enable;

    public abstract void init(StandardPlayUIBaseParameters parameters);

    void OnDestroy() => dt.Dispose();
  }
}
