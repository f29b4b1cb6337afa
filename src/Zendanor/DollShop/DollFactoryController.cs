/*
 * Scene controller for the doll shop. In Awake it registers as an observer of doll seller data and
 * advances the tutorial if it is waiting for the shop entry. In Start it starts background music
 * when a music object exists, and on disable it unregisters. Notify only logs the update and the
 * grid item count.
 */
using Zendanor.Core;
using Zendanor.Data;
using UnityEngine;
using CytaVan.Core;
using Zendanor.Constants;
using System.Collections.Generic;
namespace Zendanor.DollShop
{
    public class DollFactoryController : MonoBehaviour, IObserverGeneric<DollSellerData>
    {
        #region Fields
        private DollFactoryStateEnum _currentState;

        [SerializeField] private GUIFactoryController GUIFactory;

        private List<GUICollectFactoryItem> _guiFactoryItems = new List<GUICollectFactoryItem>();

        #endregion
        #region Properties
        public DollFactoryStateEnum CurrentState { get { return _currentState; } }

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            // Subscription happens only in Awake while removal happens in OnDisable, so a shop
            // that is disabled and then re-enabled stays unsubscribed.
            SubscribeOnDollSellerData();
            if (MonoSingleton<InsideDataController>.Instance.TutorialController != null && MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
            {
                MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitEnterToDollShop);
            }
        }

        private void Start()
        {
            // FindObjectOfType searches the loaded scenes; with no music object the shop stays
            // silent.
            MainMusicDraft music = FindObjectOfType<MainMusicDraft>();
            if (music != null)
            {
                music.PlayMusicBackGround();
            }
        }

        #endregion
        private void OnDisable()
        {
            UnsubscribeOnDollSellerData();
        }

        #region Subs/Unsubs

        private void SubscribeOnDollSellerData()
        {
            MonoSingleton<InsideDataController>.Instance.insideDataModel.AddObserverToDollSellerData(this);
        }

        private void UnsubscribeOnDollSellerData()
        {
            MonoSingleton<InsideDataController>.Instance.insideDataModel.RemoveObserverToDollSellerData(this);
        }


        #endregion

        public void Notify(DollSellerData dollSellerData)
        {
            Debug.Log("DollShop notifty " + dollSellerData + " -- " + _guiFactoryItems.Count);
        }

    }
}
