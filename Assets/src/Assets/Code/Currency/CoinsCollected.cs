/*
 * Declares a serializable prefab reference type for the coin collected label. Its showAnimation
 * writes the gained amount, places the label and returns an unplayed timeline for the caller to
 * run.
 */
using System;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Tween.fun_tween;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Currency
{
    [Serializable]
    public class CoinCollectedAnimationPrefab : TagPrefab<CoinCollectedAnimation> { }

    public class CoinCollectedAnimation : MonoBehaviour
    {
        [SerializeField, NotNull]
        private Text _text;

        public TweenTimeline.Builder showAnimation(
            Vector3 spawnIn, uint coinValue, float animationDuration
        ) {
            // For a value of 5 the label reads "+5". It then rises 7 units with quad-out easing
            // while its alpha falls from 1 to 0, both over the same duration.
            _text.text = $"+{coinValue}";
            transform.position = spawnIn;
            var currentPos = transform.position;
            var movement = Tweener.tweenPosition(
                transform, currentPos.withY(currentPos.y + 7), Eases.quadOut, animationDuration
            );
            var alphaTween = Tweener.tweenColorAlpha(
                _text, 1, 0, Eases.circularIn, animationDuration);

            return TweenTimeline.parallel(movement, alphaTween);
        }
    }
}
