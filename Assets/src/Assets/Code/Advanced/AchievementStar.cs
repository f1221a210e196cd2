/*
 * Has no members; attaching it only marks a GameObject with this component type.
 */
using UnityEngine;

namespace Assets.Code.Advanced {
  public class AchievementStar : MonoBehaviour {}
}
