/*
 * Finds the targetable object closest to the car inside a trigger area and keeps a UI reticle over
 * it while shooting is allowed. The area tracker is created with this seeker's DisposableTracker,
 * so Dispose tears it down. getTarget and update each query it anew from the car body's current
 * position.
 */
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;
using JetBrains.Annotations;

using UnityEngine;
using UnityEngine.UI;
using Fn = com.beltelor.LORVARELLib.Functional.Fn;

namespace Assets.Code.Screens.PlayUI.Modules
{
    using Assets.Code.Cars;
    using Assets.Code.Transformers;
    using System;

    public class TargetSeeker<A>: IDisposable where A : Target
    {
        readonly TargetAreaCollider<A> targetAreaCollider;
        readonly BaseCar car;
        readonly Image targetImage;
        readonly Camera mainCamera;
        readonly Val<bool> canShoot;
        readonly Transform nonSeekingDirection;

        float lastProjectileShotTime=0f;
        readonly DisposableTracker dt = new DisposableTracker();

        public TargetSeeker(BaseCar car, Image targetImage, Camera mainCamera, Val<bool> canShoot, Transform nonSeekingDirection,Rigidbody2D colliderTargetArea)
        {

            this.targetImage = targetImage;
            this.mainCamera = mainCamera;
            this.canShoot = canShoot;
            this.nonSeekingDirection = nonSeekingDirection;
            this.car = car;

            this.targetAreaCollider = new TargetAreaCollider<A>(dt, colliderTargetArea, com.beltelor.LORVARELLib.unity_setting_handles.Tags.Targetable);
        }

        /// <summary>
        /// Returns the closest target, or, when none is in range, the world position of
        /// nonSeekingDirection to aim at instead.
        /// </summary>
        public Either<A, Vector3> getTarget()
        {
            if (targetAreaCollider.closestTarget(this.car.body.transform.position).valueOut(out var returnedTarget))
            {
                return returnedTarget;
            }

            return nonSeekingDirection.position;
        }

        public void update()
        {
            var target = targetAreaCollider.closestTarget(this.car.body.transform.position);

            // Hidden when there is no target or shooting is off; the position is only updated
            // while the reticle is shown.
            targetImage.gameObject.SetActive(target.isSome && canShoot.value);

            if (target.isSome && canShoot.value)
            {
                Vector2 viewPortPos = mainCamera.WorldToViewportPoint(target.get.transform.position);

                RectTransform canvasRect = (RectTransform) targetImage.transform;
                Vector2 canvasSize = ((RectTransform) canvasRect.parent).rect.size;
                

                // Viewport coordinates (0 to 1) are scaled by the parent's size, with y shifted to
                // be 0 at the top and negative below. Viewport (0.5, 0.25) in an 800x600 parent
                // gives (400, -450), an offset from the parent's top-left corner.
                var x = (viewPortPos.x * canvasSize.x);
                var y = ((viewPortPos.y - 1f) * canvasSize.y);

                canvasRect.anchoredPosition = new Vector2(x, y);
            }
        }

        public void Dispose() => dt.Dispose();
    }
}
