/*
 * Exposes the rewarded ad button's parts read-only: its click forwarder, the toggle that enables
 * it when an ad is available, and one reward text for each toggle state, which the coins dialog
 * sets to the same amount.
 */
using com.beltelor.LORVARELLib.Components;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Assets.Code.Screens.Bindings;

namespace Assets.Code.Currency
{
    public class CoinsForRewardedAdButtonBinding : MonoBehaviour
    {
        [SerializeField, NotNull]
        private UIClickForwarder _clickForwarded;
        public UIClickForwarder clickForwarded => _clickForwarded;

        [SerializeField, NotNull]
        private ToggleBinding _buttonToggle;
        public ToggleBinding buttonToggle => _buttonToggle;

        [SerializeField, NotNull]
        private Text _coinsRewardOnEnabled;
        public Text coinsRewardOnEnabled => _coinsRewardOnEnabled;

        [SerializeField, NotNull]
        private Text _coinsRewardOnDisabled;
        public Text coinsRewardOnDisabled => _coinsRewardOnDisabled;
    }
}
