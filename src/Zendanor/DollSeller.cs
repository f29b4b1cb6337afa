/*
 * Handles buying dolls and maps dolls to mini-games. SellDoll refuses dolls the player already
 * owns. Otherwise it sends a paid sale through InappsManager, or completes a free one at once. A
 * successful sale runs OnDollPurchased, which raises the task event, checks the tutorial and
 * records ownership. The doll-to-mini-game table is read from a JSON resource in Init, which
 * OnCreate calls, so the two lookup methods depend on Init having run.
 */
using UnityEngine;
using System;
using System.Linq;

using CytaVan.Core;

using Zendanor.Core;
using Zendanor.Data.Proxy;
using Zendanor.Constants;
using Zendanor.Data;
using Zendanor.Debugging;


namespace Zendanor
{
    public class DollSeller : MonoSingleton<DollSeller>
    {
        DollSellerData _dollSellerData;
        InsideDataModel _insideDataModel;
        DollsAndMGInfo _dollsAndMGInfo;

        public DollSeller()
        {
            _dollSellerData = new DollSellerData();
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            Init();
        }

        public void Init()
        {
            // This replaces the empty instance made in the constructor with the one held by the
            // inside data model.
            _dollSellerData = InsideDataController.Instance.insideDataModel.GetDollSellerData();
            _insideDataModel = InsideDataController.Instance.insideDataModel;

            // The table is loaded once here and then shared by both lookup methods.
            _dollsAndMGInfo = LoadDollsAndMGInfo();
        }

        public bool RefundDoll(int dollId)
        {
            // The result is always true, whatever the removal did.
            PlayerDataController.Instance.playerDataModel.RemovePurchasedDoll(dollId);
            return true;
        }

        public bool SellDoll(int dollId, Action<bool> _OnResult = null, bool forFree = false)
        {
            // If the doll is already owned, the callback gets false and no purchase starts.
            if (PlayerDataController.Instance.playerDataModel.GetPurchasedDollsId().Exists(id => id == dollId))
            {
                _OnResult?.Invoke(false);
                return false;
            }

            // On success the purchase is recorded first. The result then goes to the caller's
            // callback if there is one, otherwise to the top popup as an OnDollSell message. If
            // there is neither, the outcome is only recorded.
            Action<bool> onResult = (result) => {
                if (result)
                {
                    OnDollPurchased(dollId);
                }

                if (_OnResult != null)
                    _OnResult(result);
                else if (PopUpManager.Instance.TopPopUpController != null)
                {
                    Debug.Log("DollSeller. SendMessage: OnDollSell");
                    PopUpManager.Instance.TopPopUpController.SendMessage("OnDollSell", result);
                }
            };

            // A free sale skips the in-app store and finishes before SellDoll returns.
            if (!forFree)
                InappsManager.Instance.PurchaseDoll(dollId, onResult);
            else
                onResult(true);

            // The return value is false on every path, so callers must read the real outcome from
            // the callback.
            return false;
        }

        /// <summary>
        /// Returns DollId
        /// </summary>
        /// <returns></returns>
        public int PresentDoll()
        {
            // get doll id what not purchased
            var nextUnpurchDoll = GetNextUnpurchasedDoll();

            //and call OnDollPurchased event with true flag present
            if (nextUnpurchDoll > -1)
                OnDollPurchased(nextUnpurchDoll, true);

            // This is -1 when GetNextUnpurchasedDoll finds no unowned doll.
            return nextUnpurchDoll;
        }

        public int GetNextUnpurchasedDoll()
        {
            var dolls = DollManager.Instance.GetActiveDolls();
            // Active dolls are checked from cheapest up: with prices 30, 10 and 20, the doll
            // priced 10 is checked first.
            dolls.Sort((x, y) => x.price.CompareTo(y.price));

            // from lowest price towards the highest 
            foreach(var item in dolls)
            {
                if (!PlayerDataController.Instance.playerDataModel.CheckDollIsPurchased(item.id))
                    return item.id;
            }

            // suddenly no purchasable doll found 
            return -1;
        }

        /// <summary>
        /// On every purchase or gift it raises the BUY_DOLL task event, advances the tutorial if it
        /// is waiting for a purchase, stores the doll as owned and adds its id to the motivation
        /// system's recent list.
        /// </summary>
        private void OnDollPurchased(int dollId, bool present = false)
        {
            // обработка ивента GameTasks
            ProxyData.Instance.OnGameTaskEvent(GameTaskKeys.BUY_DOLL, dollId);

            //если это туториал - запуск эвента ожидания покупки куклы
            if (InsideDataController.Instance.TutorialController != null)
                InsideDataController.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitBuyDoll);

            //Добавление куклы в магазин и в список купленных
            PlayerDataController.Instance.playerDataModel.AddPurchasedDoll(dollId);
            MotivationSystem.Instance.LastAddDollsId.Add(dollId);

            // A new purchase turns off the SDK flag for showing after a task series.
            UnityEngine.Object.FindObjectOfType<CytaVanSDK>().IsNeedShowRmAfterTasksSeries = false;
        }

        public int GetMiniGameIdFromDollId(int idDoll)
        {
            int result = -1;
            // Find returns the first matching entry; if there is none, the result is -1.
            DollAndMiniGame dollAndMiniGame = _dollsAndMGInfo.dollsAndMiniGames.Find(info=>info.idDoll == idDoll);
            result = dollAndMiniGame != null ? dollAndMiniGame.idMiniGame : -1;
            return result;
        }

        public int GetDollIdFromMiniGameId(int idMG)
        {
            int result = -1;
            // This is the reverse lookup, again taking the first entry for that mini-game, or -1
            // if none matches.
            DollAndMiniGame dollAndMiniGame = _dollsAndMGInfo.dollsAndMiniGames.Find(info => info.idMiniGame == idMG);
            result = dollAndMiniGame != null ? dollAndMiniGame.idDoll : -1;
            return result;
        }

        public void AddObserverToDollSellerData(IObserverGeneric<DollSellerData> observer)
        {
            InsideDataController.Instance.insideDataModel.AddObserverToDollSellerData(observer);
        }

        public void RemoveObserverToDollSellerData(IObserverGeneric<DollSellerData> observer)
        {
            InsideDataController.Instance.insideDataModel.RemoveObserverToDollSellerData(observer);
        }

        public DollsAndMGInfo LoadDollsAndMGInfo()
        {
            DollsAndMGInfo dollAndMGInfo = null;
            TextAsset jsonTextAsset = Resources.Load("MainGameConfiguration/DollsAndMiniGameInfo", typeof(TextAsset)) as TextAsset;
            string serStr = jsonTextAsset.text;
            try
            {
                // Any parse failure is logged and rethrown as a plain Exception, so Init and
                // OnCreate fail with it.
                dollAndMGInfo = JsonFx.Json.JsonReader.Deserialize<DollsAndMGInfo>(serStr);
            }
            catch
            {
                MonoLog.LogError(MonoLog.Channel.Common, "DollSeller : Deserialize Data ERROR!");
                throw new Exception();
            }

            MonoLog.Log(MonoLog.Channel.Common, "DollManager : Loaded Dolla and MiniGames info. Count = " + dollAndMGInfo.dollsAndMiniGames.Count);

            return dollAndMGInfo;
        }
    }
}
