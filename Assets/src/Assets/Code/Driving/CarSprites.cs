/*
 * Describes a car's look: a body object whose child components can be looked up, and groups of
 * accessory placements, each giving an accessory type and its mount points.
 */
using System;
using System.Collections.Generic;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace Assets.Code.Driving {
  /// <summary>The car's look: its body sprites and the spots where accessories, weapons among them, are mounted.</summary>
  public class CarSprites : MonoBehaviour {
    [Serializable]
    public class AccessoryType {
      public bool isWeapon;
    }

    [Serializable]
    public class AccessoryPlacement {
      public AccessoryType type;
      public Transform[] placementSpots;
    }

    [Serializable]
    public class AccessoryPlacementGroup {
      public AccessoryPlacement[] placements;
    }

    [SerializeField] GameObject body;
    public List<AccessoryPlacementGroup> accessoryPlacementsGroups = new List<AccessoryPlacementGroup>();

    /// <summary>
    /// Searches the body and its children; F.opt turns a missing component into none.
    /// </summary>
    public Option<A> getBodyComponentOption<A>() where A : Component => F.opt(body.GetComponentInChildren<A>());
  }
}
