/*
 * Runs the collection scene. It registers with DollSeller on Awake and unregisters on OnDisable,
 * starts background music in Start when a MainMusicDraft exists, fills the collection with an item a
 * doll, and moves the tutorial on when it is waiting for the player to enter the collection. It also opens the big doll window for items
 * that have something purchased.
 */
using UnityEngine;
using System.Collections.Generic;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Data;
using CytaVan.Core;

namespace Zendanor.Collection
{
    public class DollCollectionController : MonoBehaviour, IObserverGeneric<DollSellerData> {        
      
        private List<GUICollectItem> _guiCollectItems = new List<GUICollectItem>();
       [SerializeField] private CollectionGUIController GUICollection;
        
        /// <summary>
        /// Awake runs once per object, so re-enabling after OnDisable does not register the
        /// observer again.
        /// </summary>
        void Awake()
        {           
            Debug.Log("Doll Collection :: Load.");
            SubscribeOnDollSellerData();
        }

        void Start()
        {
            MainMusicDraft mainMusic = FindObjectOfType<MainMusicDraft>();
            if(mainMusic != null)
                mainMusic.PlayMusicBackGround();

            // One item a doll, its doll and pet shown as bought, on sale or to come.
            foreach (Doll doll in MonoSingleton<DollManager>.Instance.GetAllDolls())
            {
                GUICollectItem item = GUICollection.AddCollectItem(doll);
                DollPetStateInCollection state = MonoSingleton<PlayerDataController>.Instance.playerDataModel.CheckDollIsPurchased(doll.id)
                    ? DollPetStateInCollection.PURCHASE : doll.isComingSoon ? DollPetStateInCollection.FUTURE : DollPetStateInCollection.SALE;
                item.SetDollState(state);
                item.SetPetState(state);
                _guiCollectItems.Add(item);
            }

            // The tutorial state is checked only while a tutorial is running.
            if(MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
                MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitEnterToCollection);
        }

        void OnDisable()
        {
            UnsubscribeOnDollSellerData();
        }

        void SubscribeOnDollSellerData()
        {
            MonoSingleton<DollSeller>.Instance.AddObserverToDollSellerData(this);
        }

        void UnsubscribeOnDollSellerData()
        {
            MonoSingleton<DollSeller>.Instance.RemoveObserverToDollSellerData(this);
        }

        #region IObserverGeneric implementation

        public void BuySaleDoll()
        {

        }

        public void ShowDollWeekInfo(GUICollectItem guiCollectionItem)
        {
                // The window opens if either the doll or the pet is purchased; otherwise the call
                // does nothing.
                if(guiCollectionItem.GetDollState() == DollPetStateInCollection.PURCHASE || guiCollectionItem.GetPetState() == DollPetStateInCollection.PURCHASE)
                {   
                    GUICollectionView.Instance.BigDollWindow.SetActive(true);
                    GUICollectionView.Instance.CollectionBigDoll.SetDollInfo(guiCollectionItem);
                }
        }

        public void Notify(DollSellerData gameStatisticData)
        {
        }

        #endregion
    }
}
