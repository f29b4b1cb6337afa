/*
 * Connects purchase requests and store results to the player's data. A purchase call first checks
 * the network and then hands the product to PurchaseContext. Results come back through
 * ProcessPurchase, which strips the product prefix, reads the product type and amount from the
 * rest of the name, grants cookies, gems, lives or a doll, and reports the event to
 * StatisticsManager. Doll grants are held in a buffer until some caller first reads
 * BufferPurchaseDollsId; after that they go straight to DollSeller.
 */
using UnityEngine;
using CytaVan.Core.InAppPurchases;
using Zendanor.Constants;
using System;
using CytaVan.Core;
using Zendanor.Debugging;
using System.Collections.Generic;
using CytaVan.Utils;

namespace Zendanor.Core
{
    public class InappsManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it is null until the first Awake and then points to the most recently
        /// woken instance.
        /// </summary>
        public static InappsManager Instance;

        /// <summary>
        /// Fetched in Start, so purchase, restore and price calls made before Start see a null
        /// field.
        /// </summary>
        PurchaseContext PurchaseContext;

        /// <summary>
        /// _isBufferPurchaseDollsIdInited turns true the first time BufferPurchaseDollsId is read,
        /// and _isBufferPurchaseDollsIdReady turns true on the first doll grant. The list holds
        /// doll ids granted before the buffer was read.
        /// </summary>
        bool _isBufferPurchaseDollsIdInited = false;
        bool _isBufferPurchaseDollsIdReady = false;
        List<int> _bufferPurchaseDollsId = new List<int>();

        void Awake() { Instance = this; }

        void Start()
        {
            PurchaseContext = CytaVan.Core.MonoSingleton<PurchaseContext>.Instance;

            if (PlayerPrefs.GetInt("INAPPS_INITIALIZED2", 0) == 0)
			{
                PlayerPrefs.SetInt("INAPPS_INITIALIZED2", 1);
			}
        }

        public void PurchaseProduct(string productId, Action OnSuccess = null, Action OnFail = null, Action OnCancel = null)
        {
            // The network check runs as a coroutine on this component. On success all three
            // callbacks go to PurchaseContext unchanged; on failure only OnFail runs, so OnCancel
            // is never called while offline.
            StartCoroutine(NetworkService.CheckInternet(() => {
                MonoLog.Log(MonoLog.Channel.Purchase, "InappsManager :: PurchaseProduct " + productId);
                PurchaseContext.PurchaseProduct(productId, OnSuccess, OnFail, OnCancel);
            }, (errorMsg) => {
                GameUtils.ShowNetworkErrorMessage();
                if (OnFail != null)
                    OnFail();
            }));
        }

        /// <summary>
        /// Обработать покупку
        /// </summary>
        /// <param name="sku">Sku.</param>
        /// <param name="refunded">refunded = true если идет обработка возврата ранее купленного товара</param>
        /// <param name="restored">restored = true при битье пакетиков, когда подтверждение транзакции идет после восстановления покупок</param>
        public int ProcessPurchase(string sku, bool refunded = false, bool restored = false)
        {
            // Return codes: 0 handled, 20 empty sku, 21 missing prefix, 2, 3 and 4 for a cookie,
            // gem or doll suffix that is not a number, and 10 for any other product.
            MonoLog.LogWarning(MonoLog.Channel.Purchase, "InappsManager :: ProcessPurchase: " + sku + ", refunded = " + refunded);
            //проверяем пакеты только с префиксом "com.cytavan.zendanor."
            //остальные пакеты (например восстановить удаленные в SU) игнорятся
            if (string.IsNullOrEmpty(sku))
                return 20;
            if (!sku.StartsWith("com.cytavan.zendanor"))
                return 21;
            // The lives product is matched on its full name before the prefix is stripped. As a
            // refund it returns 0 without changing anything.
            if (sku == "com.cytavan.zendanor.restorelifes")
            {
                if (!refunded)
                    OnLifesPurchased();
                return 0;
            }

            // Drops the prefix and the one separator character after it; for example, the prefix
            // followed by ".gem_50" leaves "gem_50", which the gem branch reads as 50 gems.
            sku = sku.Substring("com.cytavan.zendanor".Length + 1);

            // The refund event is sent before the product type is checked, so a refund that later
            // returns 10 is still reported.
            if (refunded)
            {
                //возвращается товар - отправляем статистику на сервак
                CytaVan.Core.MonoSingleton<StatisticsManager>.Instance.OnEventNew("NEGATIVE",
                                                                                        "refund_in_app",
                                                                                        sku,
                                                                                        0);
            }

            if (sku.StartsWith("cookies_"))
            {
                sku = sku.Substring("cookies_".Length);
                int tmpCount = 0;
                if (int.TryParse(sku, out tmpCount))
                {
                    if (!refunded)
                        OnCookiesPurchased(tmpCount);
                    else
                        OnCookiesRefunded(tmpCount);
                    return 0;
                }
                else
                {
                    return 2;
                }
            }

            if (sku.StartsWith("gem_"))
            {
                sku = sku.Substring("gem_".Length);
                int tmpGems = 0;
                if (int.TryParse(sku, out tmpGems))
                {
                    if (!refunded)
                        OnGemsPurchased(tmpGems);
                    return 0;
                }
                else
                {
                    return 3;
                }
            }

            // The doll prefix has no underscore: "doll12" gives id 12, while "doll_12" fails to
            // parse and returns 4.
            if (sku.StartsWith("doll"))
            {
                sku = sku.Substring("doll".Length);
                int dollId = 0;
                if (int.TryParse(sku, out dollId))
                {
                    if (!refunded)
                        OnDollPurchased(dollId, restored);
                    else
                        OnDollRefunded(dollId);
                    return 0;
                }
                else
                {
                    return 4;
                }
            }

            return 10;
        }

        public int ProcessRefund(string sku)
        {
            // Runs the purchase path in refund mode, then logs the resulting code at error level.
            int result = ProcessPurchase(sku, true, false);
            MonoLog.LogError(MonoLog.Channel.Purchase, "InappsManager :: ProcessRefund: " + sku + ", code = " + result);
            return result;
        }

        public void RestorePurchases()
        {
            PurchaseContext.RestorePurchases();
        }

        public void PurchaseCookiesNext(int count, Action<bool> OnResult)
        {
            // Defaults to the last, largest pack, then takes the first of values[1] to values[7]
            // that covers count. Index 0 is never chosen, and the array must hold at least eight
            // entries. If values[1] were 10 and values[2] were 50, a count of 30 would buy the 50
            // pack.
            int[] values = Zendanor.Constants.ShopPrices.cookiesValue;
            var productId = string.Format("com.cytavan.zendanor.cookies_{0}", values[values.Length - 1]);
            for (int i = 1; i < 8; i++)
            {
                if (count <= values[i])
                {
                    productId = string.Format("com.cytavan.zendanor.cookies_{0}", values[i]);
                    break;
                }
            }
            // With a null OnResult the purchase still runs, just without callbacks.
            if (OnResult != null)
                PurchaseProduct(productId,
                    () => { OnResult(true); },
                    () => { OnResult(false); },
                    () => { OnResult(false); });
            else
                PurchaseProduct(productId);
        }

        /// <summary>
        /// [num,###,$#.##]
        /// </summary>
        /// <returns>The next cookies price.</returns>
        /// <param name="count">Count.</param>
        public string[] GetNextCookiesPrice(int count)
        {
            // Uses the same scan as PurchaseCookiesNext but with no fallback, so a count above
            // values[7] returns null. The result holds the pack size at index 0 and the localized
            // price at index 2, and element 1 is left null.
            int[] values = Zendanor.Constants.ShopPrices.cookiesValue;
            for (int i = 1; i < 8; i++)
            {
                if (count <= values[i])
                {
                    var skus = new string[3];
                    skus[0] = values[i].ToString();
                    var productId = string.Format("com.cytavan.zendanor.cookies_{0}", values[i]);
                    skus[2] = PurchaseContext.GetLocalizedInApp(productId);
                    return skus;
                }
            }
            return null;
        }

        public void PurchaseGemsNext(int count, Action<bool> OnResult)
        {
            int[] values = Zendanor.Constants.ShopPrices.gemsValue;
            var productId = string.Format("com.cytavan.zendanor.gem_{0}", values[values.Length - 1]);
            for (int i = 1; i < 8; i++)
            {
                if (count <= values[i])
                {
                    productId = string.Format("com.cytavan.zendanor.gem_{0}", values[i]);
                    break;
                }
            }
            if (OnResult != null)
                PurchaseProduct(productId,
                    () => { OnResult(true); },
                    () => { OnResult(false); },
                    () => { OnResult(false); });
            else
                PurchaseProduct(productId);
        }

        public string[] GetNextGemsPrice(int count)
        {
            // Mirrors GetNextCookiesPrice for gems, including the null result above values[7] and
            // the unset element 1.
            int[] values = Zendanor.Constants.ShopPrices.gemsValue;
            for (int i = 1; i < 8; i++)
            {
                if (count <= values[i])
                {
                    var skus = new string[3];
                    skus[0] = values[i].ToString();
                    var productId = string.Format("com.cytavan.zendanor.gem_{0}", values[i]);
                    skus[2] = PurchaseContext.GetLocalizedInApp(productId);
                    return skus;
                }
            }
            return null;
        }

        public void PurchaseDoll(int id, Action<bool> OnResult)
        {
            // OnResult is called from every outcome without a null check, so it must not be null.
            PurchaseProduct(Inapps.DOLL_ID(id),
                () => { OnResult(true); },
                () => { OnResult(false); },
                () => { OnResult(false); });
        }

        #region Собственно UserCode, обработка реальный событий

        void OnCookiesPurchased(int count)
        {
            // Adds the cookies to the player model first, then reports the purchase with the count
            // as both label and value.
            PlayerDataController.Instance.playerDataModel.AddCookie(count);
            StatisticsManager.Instance.OnEvent("buy_cookies_inapp",
                                                "BUY_IN_APP",
                                                count.ToString(),
                                                count);
        }

        void OnCookiesRefunded(int count)
        {
        }

        void OnGemsPurchased(int count)
        {
            PlayerDataController.Instance.playerDataModel.AddCrystal(count);
            StatisticsManager.Instance.OnEvent("buy_gems_inapp",
                                                "BUY_IN_APP",
                                                count.ToString(),
                                                count);
        }

        void OnLifesPurchased()
        {
            // The value returned by FillAllLife is reported as the event value, labelled with the
            // current scene name.
            int price = LifeController.Instance.FillAllLife();
            StatisticsManager.Instance.OnEvent("buy_life_inapp",
                                                "BUY_IN_APP",
                                                Zendanor.Constants.Scenes.GetPrettySceneName(),
                                                price);
        }

        public bool IsBufferPurchaseDollsIdReady
        {
            get { return _isBufferPurchaseDollsIdReady; }
        }

        /// <summary>
        /// Reading this property has a side effect: it switches all later doll grants from
        /// buffering to immediate sale, and the ids already in the list stay there for the reader.
        /// </summary>
        public List<int> BufferPurchaseDollsId
        {
            get
            {
                _isBufferPurchaseDollsIdInited = true;
                return _bufferPurchaseDollsId;
            }
        }

        void OnDollPurchased(int dollId, bool restored = false)
        {
            // Both paths mark the buffer ready. Once the buffer has been read, the doll is sold at
            // once through DollSeller; before that, its id is stored, and repeated grants of the
            // same doll are ignored.
            _isBufferPurchaseDollsIdReady = true;

            if (_isBufferPurchaseDollsIdInited == true)
            {
                DollSeller.Instance.SellDoll(dollId, null, true);
            }
            else
            {
                if (!_bufferPurchaseDollsId.Contains(dollId))
                    _bufferPurchaseDollsId.Add(dollId);
            }
        }

        void OnDollRefunded(int dollId)
        {
        }

        #endregion
    }
}
