/*
 * Row in the life shop that shows a price and, each frame, the time to the next life. A click
 * refills all lives while below 10, and the stored callback is told whether a refill happened.
 */
using UnityEngine;
using System;
using Zendanor;
using Zendanor.UICommon;
using CytaVan.Core;

namespace Zendanor
{
    public class GUILifePopupItem : MonoBehaviour {
                
        public tk2dTextMesh BuyPrice;
        public tk2dTextMesh LifeTimer;

        private int count;
        private float price;
        [SerializeField]
        private int gemInAppId;
        private System.Action<bool> _callBack;
        
        private bool _isPurchaseDone = false;
        /// <summary>
        /// Prefixed to the countdown text in Update.
        /// </summary>
        private string timerHeader = "До следующей жизни осталось: ";

        public Action<bool> CallBack
        {
            set
            {
                _callBack = value;
            }
        }

        /// <summary>
        /// Clearing the callback and flag here means each opening starts with no pending callback
        /// and a false result.
        /// </summary>
        void OnDisable()
        {
            _callBack = null;
            _isPurchaseDone = false;
        }

        void Update()
        {
            if(!MonoSingleton<LifeController>.Instance.timerAddLife.IsStopped
               && MonoSingleton<LifeController>.Instance.timerAddLife.GetRemainingTime().TotalSeconds > 0)
            {
                // For example, 65 seconds remaining shows the header followed by 1:05; a stopped
                // timer or zero remaining clears the text.
                string retStr = timerHeader + String.Format("{0:0}:{1:00}", 
                                                            MonoSingleton<LifeController>.Instance.timerAddLife.GetRemainingTime().Minutes, 
                                                            MonoSingleton<LifeController>.Instance.timerAddLife.GetRemainingTime().Seconds);
                LifeTimer.text = retStr;
            }
            else
            {
                LifeTimer.text = String.Empty;
            }
        }

        public void OnClick() {

            // Does nothing at 10 or more lives, so the flag stays false.
            if (MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetLifes() < 10)
            {
                _isPurchaseDone = true;
                MonoSingleton<LifeController>.Instance.FillAllLife();
            }
        }

        public void ExecuteCallBack()
        {
            // Passes true only if OnClick refilled lives since the item was last enabled.
            if(null != _callBack)
            {
                _callBack(_isPurchaseDone);
            }
        }

        public void SetData(float priceVal)
        {
            price = priceVal;
            // float.ToString follows the current culture, so 1.99 may appear as 1.99$ or 1,99$.
            BuyPrice.text = price.ToString() + "$";
        }

    }
}
