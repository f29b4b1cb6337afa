/*
 * Gives other game code one entry point to player lives, cookies, crystals, purchase prompts, task
 * events, experience and scene loads. It keeps no state of its own. Every call looks up the
 * relevant singleton at the moment it runs (player data model, life controller, task controller or
 * level manager), forwards to it, and for most data calls logs on the data channel. The purchase
 * prompts wrap the caller's callback so the price is deducted only after a successful result. The
 * bonus entry point turns a mini-game award type into one of the add calls.
 */
using UnityEngine;
using System;
using CytaVan.Core;
using Zendanor;

namespace Zendanor.Data.Proxy
{
    public class ProxyData : MonoSingleton<ProxyData>, IProxyData
    {
        public ProxyData() { }
        /// <summary>
        /// Runs the base singleton setup first, then Init, which only logs that the proxy is ready.
        /// </summary>
        protected override void OnCreate()
        {
            base.OnCreate();
            Init();
        }

        //	Lifes
        public int GetLifes()
        {
            // Reads from the player data model on every call, so the value is never cached here.
            Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "ProxyData : Get Lifes.");
            return MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetLifes();
        }
        public int GetCookies()
        {
            Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "ProxyData : Get Cookies.");
            return MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCookies();
        }
        public int GetCrystals()
        {
            Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "ProxyData : Get Crystals.");
            return MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCrystals();
        }
        public void RemoveLife()
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveLife();
            Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "ProxyData : Remove Life.");
        }
        public void AddLife()
        {
            // Adding a life goes through the life controller and fills one life slot, while
            // RemoveLife talks to the data model directly.
            MonoSingleton<LifeController>.Instance.FillOneLife();
            Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "ProxyData : Add Life.");
        }
        //	Cookies
        public void AddCookie()
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCookie();
            Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "ProxyData : Add Cookie.");
        }
        public void AddCookie(int count)
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCookie(count);
            Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "ProxyData : Add Cookie.");
        }
        public void RemoveCookie()
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveCookie();
            Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "ProxyData : Remove Cookie.");
        }
        public void RemoveCookie(int count)
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveCookie(count, false);
            Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "ProxyData : Remove Cookie.");
        }
        //	Crystals
        public void AddCrystal()
        {
            AddCrystal(1);
        }

        public void AddCrystal(int count)
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCookie(count * 10);
            Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "ProxyData : Add Crystal.");
        }
        public void RemoveCrystal()
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveCrystal();
            Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "ProxyData : Remove Crystal.");
        }
        public void RemoveCrystal(int count)
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveCrystal(count);
            Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "ProxyData : Remove Crystal.");
        }

        //BONUS

        public void AddBonus(MiniGames.AwardEnum bonusType, int count)
        {
            // Maps a mini-game award to one add call. Example: (COOKIE, 5) adds five cookies.
            // (LIFE, 3) logs an exception for the unsupported count but still adds exactly one
            // life. Any other type is only logged and grants nothing.
            switch (bonusType)
            {
                case MiniGames.AwardEnum.COOKIE:
                    AddCookie(count);
                    break;
                case MiniGames.AwardEnum.GEM:
                    AddCrystal(count);
                    break;
                case MiniGames.AwardEnum.LIFE:
                    if (count != 1)
                    {
                        Debug.LogException(new Exception("ProxyData :: AddBonus Unsupported operation: AddLifes " + count));
                    }
                    AddLife();
                    break;
                default:
                    Debug.LogException(new Exception("ProxyData :: AddBonus Unsupported operation: add " + bonusType.ToString()));
                    break;
            }
        }

		public void OpenCookiePopup(System.Action<bool> callBack, int price)
        {
			// In the wrapped callback the caller hears the result first, and only a true result
			// then deducts price cookies from the model, so a cancelled or failed purchase costs
			// nothing.
			Action<bool> afterBuyAction = delegate(bool result) 
			{
				if (callBack != null)
					callBack(result);
				if (result)
					MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveCookie(price, false);
			};
			Localization mlocalization = MonoSingleton<Localization>.Instance;
			// The localized inapp_buy template receives the localized item name as its first
			// format argument.
			string message = mlocalization.GetValueByKey("inapp_buy");
			message = string.Format(message, mlocalization.GetValueByKey("some_cookies"));
			
			var currencyType = Constants.GameTaskAwards.COOKIES;
			
			// The native confirm popup gets the currency type and price along with the text, and
			// afterBuyAction is passed as the callback that receives the outcome.
			NativeConfirmInappPopup.Show(afterBuyAction, message, currencyType, mlocalization, price);
        }

		public void OpenCrystalPopup(System.Action<bool> callBack, int price)
        {
			// Same flow as the cookie prompt, but a successful result deducts price crystals
			// through the model.
			Action<bool> afterBuyAction = delegate(bool result) 
			{
				if (callBack != null)
					callBack(result);
				if (result)
					MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveCrystal(price);
			};
			Localization mlocalization = MonoSingleton<Localization>.Instance;
			string message = mlocalization.GetValueByKey("inapp_buy");
			message = string.Format(message, mlocalization.GetValueByKey("some_cookies"));
			
			var currencyType = Constants.GameTaskAwards.CRYSTALS;
			
			NativeConfirmInappPopup.Show(afterBuyAction, message, currencyType, mlocalization, price);
        }
        public void OpenLifePopup(System.Action<bool> callBack)
        {
            // Life purchases use the shared GUI popup instead of the native confirm flow, and the
            // caller's callback is passed through unchanged.
            MonoSingleton<InsideDataController>.Instance.GUICommon.OpenPopupBuyLife(callBack);
        }
        public void OnGameTaskEvent(Constants.GameTaskKeys taskKey, object param)
        {
            // Forwards task progress events straight to the task controller with their untyped
            // parameter.
            MonoSingleton<GameTaskController>.Instance.OnGameTaskEvent(taskKey, param);
        }
        public void AddExperience(int value)
        {
            MonoSingleton<PlayerLevelManager>.Instance.AddExperience(value);
        }

        public void LoadMainGame()
        {
            Zendanor.Core.Loader.LoadScene("MainGame", false);
        }

        public void LoadFactory()
        {
            Zendanor.Core.Loader.LoadScene("DollShop", false);
        }

        public void Init()
        {
            Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Common, "ProxyData : Initialized.");
        }
    }
}
