/*
 * The game's analytics front. No analytics service is linked, so every event and purchase is
 * written to the console.
 */
using UnityEngine;

namespace CytaVan.Core
{
    public class StatisticsManager : MonoSingleton<StatisticsManager>
    {
        /// <summary>
        /// Only writes the four values to the console, slash-separated; value defaults to 0, so a
        /// call without it still prints 0.
        /// </summary>
        public void OnEvent(string eventName, string category, string label, int value = 0)
        {
            Debug.Log(string.Format("StatisticsManager :: OnEvent {0} / {1} / {2} / {3}", eventName, category, label, value));
        }

        /// <summary>
        /// Takes category first, unlike OnEvent; the OnEventNew prefix tells the two kinds of line
        /// apart.
        /// </summary>
        public void OnEventNew(string category, string action, string label, int value = 0)
        {
            Debug.Log(string.Format("StatisticsManager :: OnEventNew {0} / {1} / {2} / {3}", category, action, label, value));
        }

        /// <summary>
        /// Prints price and quantity as "price {price} x {quantity}"; the float is formatted with
        /// the current culture.
        /// </summary>
        public void LogInApp(string orderId, string packageName, string productId, float price, int quantity, string state, string payload)
        {
            Debug.Log(string.Format("StatisticsManager :: LogInApp {0} / {1} / {2} / price {3} x {4} / {5} / {6}",
                orderId, packageName, productId, price, quantity, state, payload));
        }
    }
}
