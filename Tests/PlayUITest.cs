/*
 * Drives a tank's play UI in the engine host. Each test builds a car and wires the cannon, seeking
 * and rocket boost modules to hand-made UI objects through set. It then presses, clicks, moves
 * targets and runs simulated time to check shots, the target marker, gauges and car movement. The
 * fire input action and Landing.at are static, so the constructor resets both; xUnit makes a new
 * instance per test. playUI must run before a test reads the module, area, image or boost fields
 * it fills.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Code;
using Assets.Code.Cars.components;
using Assets.Code.Cars.Projectiles;
using Assets.Code.Driving;
using Assets.Code.Models;
using Assets.Code.Screens.PlayUI;
using Assets.Code.Screens.PlayUI.Modules;
using Assets.Code.Transformers;
using com.beltelor.LORVARELGame.Components.Controller;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.unity_serialization;
using com.beltelor.LORVARELLib.unity_setting_handles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;

namespace Tests {
  public class PlayUITest : EngineTest {
    /// <summary>Where each projectile ends its flight.</summary>
    class Landing : MonoBehaviour {
      public static readonly List<Vector3> at = new List<Vector3>();
      void OnDestroy() => at.Add(transform.position);
    }

    /// <summary>
    /// The shared input action the seeker fires on; tests set IsPressed directly.
    /// </summary>
    readonly InControl.PlayerAction fireAction = InputController.playerActions.x;
    TankPlayUIModule tank;
    RocketBoostModule boost;
    Rigidbody2D area;
    Image gauge, marker, boostFill;
    GameObject boostZone, boostButton;

    public PlayUITest() { fireAction.IsPressed = false; Landing.at.Clear(); }

    static BaseCar newCar() {
      var car = add<BaseCar>("car");
      // Gives the car a Rigidbody2D as its _body.
      return set(car, "_body", car.gameObject.AddComponent<Rigidbody2D>());
    }

    /// <summary>
    /// Adds A on a new object parented under parent, so lookups that search a holder's children
    /// find it.
    /// </summary>
    static A part<A>(Component parent) where A : Component {
      var a = add<A>();
      a.transform.SetParent(parent.transform);
      return a;
    }

    /// <summary>A tank's play UI as the play screen holds it (cannon, seeker and boost modules), started with the car.</summary>
    void playUI(BaseCar car) {
      tank = add<TankPlayUIModule>();
      set(tank, "_fireButton", add<UIClickForwarder>("fire"));
      set(tank, "fireImage", gauge = add<Image>("gauge"));
      var canvas = new GameObject("canvas", typeof(RectTransform));
      ((RectTransform) canvas.transform).sizeDelta = new Vector2(200, 100);
      marker = part<Image>(canvas.transform);
      var seeker = add<SeekingProjectileUIModule>();
      set(seeker, "fireButtonClickForwarder", add<UIClickForwarder>("seek"));
      set(seeker, "fireButtonVisuals", new GameObject("seek visuals"));
      set(seeker, "targetImage", marker);
      boost = add<RocketBoostModule>();
      set(boost, "_clickZone", (boostZone = new GameObject("boost zone")).AddComponent<UIClickForwarder>());
      set(boost, "_buttonGameObject", boostButton = new GameObject("boost button"));
      set(boost, "_progressIndicator", boostFill = add<Image>("boost fill"));
      set(boost, "_editorShortcut", new UnityOptionKeyCode());
      var ui = add<TankPlayUI>();
      set(ui, "tankModule", tank);
      set(ui, "seekingModule", seeker);
      // The boost module goes into a serialized option marked present, so TankPlayUI sees a boost
      // module.
      var option = set(set(new RocketBoostModuleOption(), "_isSome", true), "_value", boost);
      set(ui, "rocketBoost", option);
      set(ui, "nonSeekingDirection", at("ahead", 10, 2));
      set(ui, "targetArea", area = add<Rigidbody2D>("area"));
      ui.init(new StandardPlayUIBase.StandardPlayUIBaseParameters(car, F.none<CarSprites>(), add<Camera>()));
    }

    static Transform at(string name, float x, float y) {
      var t = new GameObject(name).transform;
      t.position = new Vector3(x, y, 0);
      return t;
    }

    /// <summary>A target with the tag, entering the seeker's target area.</summary>
    Collider2D target(float x, string tag) {
      var target = at("target", x, 0).gameObject.AddComponent<Target>();
      target.tag = tag;
      var collider = target.gameObject.AddComponent<Collider2D>();
      // Enters the collider into the area's trigger, as physics would on overlap.
      triggerEnter(area.gameObject, collider);
      return collider;
    }

    /// <summary>
    /// Unity names instantiated copies with "(Clone)", so this counts live shells made from the
    /// "shell" prefab.
    /// </summary>
    static int shells() => Object.FindObjectsOfType<Transform>().Count(t => t.name == "shell(Clone)");

    [Fact] public void projectileBindingIsSoughtOnWeaponSpotsThenTheBodyThenTheCar() {
      var module = add<TankPlayUIModule>();
      var car = newCar();
      var sprites = add<CarSprites>();
      var body = new GameObject("body").transform;
      set(sprites, "body", body.gameObject);
      var gunSpot = new GameObject("gun spot").transform;
      var gun = new CarSprites.AccessoryType {isWeapon = true};
      sprites.accessoryPlacementsGroups.Add(new CarSprites.AccessoryPlacementGroup {
        placements = new[] {new CarSprites.AccessoryPlacement {type = gun, placementSpots = new[] {gunSpot}}}
      });
      Option<CarProjectileBinding> find() => module.findCarProjectileBinding(car, F.some(sprites)).rightValue;
      // Bindings sit under the car, the body and the gun spot; they are found gun spot first, and
      // each is destroyed at once so the next lookup sees the next holder.
      foreach (var holder in new Component[] {car, body, gunSpot}) part<CarProjectileBinding>(holder);
      foreach (var holder in new[] {gunSpot, body, car.transform}) {
        Assert.Equal(holder, find().get.transform.parent);
        Object.DestroyImmediate(find().get);
      }
      Assert.True(module.validateCar(car, F.some(sprites)).isNone, "a weapon placement is enough");
      // Once the placement is no longer a weapon its spot is skipped, and validateCar reports a
      // problem because no binding is found.
      gun.isWeapon = false;
      part<CarProjectileBinding>(gunSpot);
      Assert.True(find().isNone, "only weapon placements are searched");
      Assert.True(module.validateCar(car, F.some(sprites)).isSome);
      part<CarProjectileBinding>(car);
      // A binding on the car validates even without sprites.
      Assert.True(module.validateCar(car, F.none<CarSprites>()).isNone, "a binding is enough");
    }

    [Fact] public void tankFiresWhileHeldNoFasterThanItsCooldownAndFillsTheGauge() {
      var car = newCar();
      set(part<CarProjectileBinding>(car), "projectile", new GameObject("shell"));
      playUI(car);
      // Held fire shoots on the first frame; after 0.5 s the gauge is about half full, and by 2.1
      // s there are three shells.
      press(tank.fireButton.gameObject, true);
      frame();
      Assert.Equal(1, shells());
      run(.5f);
      Assert.InRange(gauge.fillAmount, .45f, .55f);
      run(1.6f);
      Assert.Equal(3, shells());
      // Releasing stops fire, and the gauge then fills to 1.
      press(tank.fireButton.gameObject, false);
      run(2);
      Assert.Equal(3, shells());
      Assert.Equal(1, gauge.fillAmount);
    }

    [Fact] public void seekerFiresAtTheClosestTargetableTargetElseAheadNoFasterThanItsCooldown() {
      var car = newCar();
      set(part<CarSeekingProjectileBinding>(car), "projectile", add<Landing>("rocket").gameObject);
      playUI(car);
      // The untagged target is never chosen; the closest Targetable one, at x=3, is.
      target(1, "Untagged");
      var near = target(3, Tags.Targetable);
      var far = target(6, Tags.Targetable);
      run(1.1f);
      Assert.True(marker.gameObject.activeSelf);
      Assert.Equal(133.75f, ((RectTransform) marker.transform).anchoredPosition.x, 3);
      // Holding fire 1.5 s launches two rockets, both landing on the near target, so the seeker
      // waits out a cooldown between them.
      fireAction.IsPressed = true;
      run(1.5f);
      fireAction.IsPressed = false;
      run(1);
      Assert.Equal(new[] {new Vector3(3, 0, 0), new Vector3(3, 0, 0)}, Landing.at);
      // Once the near target leaves the area and the far one is destroyed the marker hides, and a
      // single frame of pressing fires toward nonSeekingDirection.
      triggerExit(area.gameObject, near);
      Object.Destroy(far.gameObject);
      run(.1f);
      Assert.False(marker.gameObject.activeSelf);
      fireAction.IsPressed = true;
      frame();
      fireAction.IsPressed = false;
      run(1);
      Assert.Equal(new Vector3(10, 2, 0), Landing.at.Last());
    }

    [Fact] public void boostRunsOncePerCooldownWithControlsOffAndFillsItsIndicator() {
      var car = newCar();
      // The car starts at x=5 and its rocket cooldown is 2 s.
      car.init(true, F.none<WorldBinding.PlayerHp>(), F.some(new BaseCar.CarInitData(new Vector3(5, 0, 0))), default(LevelNumber));
      var rocket = set(part<RocketBoostComponent>(car), "car", car);
      set(rocket, "_rocketCooldown", 2f);
      playUI(car);
      frame();
      Assert.Equal(1, boostFill.fillAmount);
      // A boost click turns the controls off; a second click mid-boost adds nothing, and after 1.1
      // s the car is between x=14 and 16 with the controls back.
      click(boostZone);
      Assert.False(boostButton.activeSelf, "controls off");
      run(.5f);
      click(boostZone);
      run(.6f);
      Assert.InRange(car.transform.position.x, 14, 16);
      Assert.True(boostButton.activeSelf, "controls back");
      // A click before the cooldown ends leaves the car in place with the indicator partly filled;
      // after a further 1.1 s a click boosts again.
      click(boostZone);
      run(1);
      Assert.InRange(car.transform.position.x, 14, 16);
      Assert.InRange(boostFill.fillAmount, .45f, .65f);
      run(1.1f);
      click(boostZone);
      Assert.False(boostButton.activeSelf);
    }
  }
}
