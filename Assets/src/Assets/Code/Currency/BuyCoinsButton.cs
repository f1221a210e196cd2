/*
 * Holds the serialized parts of one coin pack button, its click forwarder and the texts for coin
 * amount, price and bonus coins, exposed read-only for the dialog binding that fills them.
 */
using com.beltelor.LORVARELLib.Components;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Currency
{
    public class BuyCoinsButton : MonoBehaviour
    {
        [SerializeField, NotNull]
        private UIClickForwarder _button;
        public UIClickForwarder button => _button;

        [SerializeField, NotNull]
        private Text _amount;
        public Text amount => _amount;

        [SerializeField, NotNull]
        private Text _price;
        public Text price => _price;

        [SerializeField, NotNull]
        private Text _additionalCoinsForFree;
        public Text additionalCoinsForFree => _additionalCoinsForFree;
    }
}
