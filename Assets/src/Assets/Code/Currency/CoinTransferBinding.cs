/*
 * Holds the amount text and the coin image of one coin transfer view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Currency
{
    public class CoinTransferBinding : MonoBehaviour
    {
        public Text amount;
        public Image coinImage;
    }
}
