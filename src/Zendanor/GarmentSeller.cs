/*
 * Sells and looks up doll outfits. Catalogue queries go straight to a GarmentSellerModel.
 * Ownership comes from the player's saved list of purchased garment ids, so "available" always
 * means a doll's garments minus that list. A purchase first checks the cookie or crystal balance:
 * with enough funds the cost is taken and MarkAllItemsAsBought records, optionally equips and
 * reports the items at once; otherwise a NativeConfirmInappPopup is shown and the same steps run
 * only if its callback reports true. Gift garments go into both the player data and the
 * InsideDataModel gained list, which GetPresentedGarment reads once and clears, and the loaders
 * turn a garment id into a fresh texture or prefab instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using CytaVan.Core;

using Zendanor.Debugging;
using Zendanor.Utils;
using Zendanor.Constants;
using Zendanor.Data;
using Zendanor.UICommon;


namespace Zendanor
{
    public class GarmentSeller : MonoSingleton<GarmentSeller>
    {
        /// <summary>
        /// Holds the garment catalogue; it is created in OnCreate (the model loads a resource, which
        /// the engine allows no component constructor), and Instance runs OnCreate before it hands
        /// the object out, so every delegating lookup below has a model to call.
        /// </summary>
        private GarmentSellerModel _dollManagerModel;

        protected override void OnCreate()
        {
            base.OnCreate();
            _dollManagerModel = new GarmentSellerModel();
        }

        public List<Garment> GetAllGarments()
        {
            return _dollManagerModel.GetAllGarments();
        }

        public EquippedGarmentsInfo GetDefaultGarmentsFromDoll(int idDoll)
        {
            return _dollManagerModel.GetDefaultGarmentsFromDoll(idDoll);
        }

        public List<int> GetGarmentsIdFromSlot(GarmentSlot slot)
        {
            return _dollManagerModel.GetGarmentsIdFromSlot(slot);
        }

        public List<Garment> GetGarmentsFromSlot(GarmentSlot slot)
        {
            return _dollManagerModel.GetGarmentsFromSlot(slot);
        }

        public List<Garment> GetGarmentsFromDollId(int idDoll)
        {
            return _dollManagerModel.GetGarmentsFromDollId(idDoll);
        }

        public List<Garment> GetGarmentsFromDollIdAndSlot(int idDoll, GarmentSlot slot)
        {
            return _dollManagerModel.GetGarmentsFromDollIdAndSlot(idDoll, slot);
        }

        public Garment GetGarmentFromId(int idGarment)
        {
            return _dollManagerModel.GetGarmentFromId(idGarment);
        }

        /// <summary>
        /// Sums the full prices of the given garments that are not yet owned, with no discount.
        /// Ownership is checked only against dollId's garments, so pass the doll the list belongs
        /// to. Example: prices 40, 25 and 15 with the 25 one owned give 55; an empty list gives 0.
        /// </summary>
        public int GetPriceForGarments(List<Garment> garments, int dollId)
        {
            int totalPrice = 0;

            List<int> purchasedIds = GetPurchasedGarmentsIdFromDollId(dollId);

            foreach (Garment g in garments)
            {
                if (purchasedIds.Contains(g.id))
                    continue;

                totalPrice += g.price;
            }

            return totalPrice;
        }
        /// <summary>
        /// Applies the same owned-garment filter as GetPriceForGarments, but returns the unowned
        /// garments in their original order instead of a sum.
        /// </summary>
        public List<Garment> GetAvailableGarmentsFromList(List<Garment> garments, int dollId)
        {
            List<Garment> availableGarments = new List<Garment>();

            List<int> purchasedIds = GetPurchasedGarmentsIdFromDollId(dollId);

            foreach (Garment g in garments)
            {
                if (purchasedIds.Contains(g.id))
                    continue;

                availableGarments.Add(g);
            }

            return availableGarments;
        }

        /// <summary>
        /// Gives the doll's first unowned garment, in catalogue order, for free and returns its id.
        /// Returns -1 when every garment of the doll is already owned, and then records nothing.
        /// </summary>
        public int PresentGarmentForDoll(int dollId)
        {
            List<Garment> garments = GetGarmentsFromDollId(dollId);

            List<int> purchasedIds = PlayerDataController.Instance.playerDataModel.GetPurchaseGarmentsId();

            List<Garment> futureGarments = garments.FindAll(garment => {
                return !purchasedIds.Contains(garment.id);
            });
            int presentId = -1;
            if (futureGarments.Count > 0)
            {
                presentId = futureGarments[0].id;
                PresentGarment(presentId);
            }

            Debug.Log("PresentGarmentForDoll: dollId " + dollId + ", present id = " + presentId + ". garments count " +
                                   garments.Count + ", purchased count = " + purchasedIds.Count);

            return presentId;
        }

        /// <summary>
        /// Marks the garment as owned without charging and also queues it in the gained list, so
        /// GetPresentedGarment can show it later. No duplicate or validity check is made on the id
        /// here.
        /// </summary>
        public void PresentGarment(int garmenId)
        {
            PlayerDataController.Instance.playerDataModel.AddPurchaseGarmentId(garmenId);
            InsideDataController.Instance.insideDataModel.AddGainedGarment(garmenId);
            Debug.Log("PresentGarment: garmenId = " + garmenId);
        }

		/// <summary>
		/// Consumes the gained list: returns the garment for the first queued id, then clears the
		/// whole list. Any other queued ids are dropped and a second call returns null. Returns
		/// null when nothing is queued or the id has no garment.
		/// </summary>
		public Garment GetPresentedGarment()
		{
            Garment garment = null;

			List<int> ids = InsideDataController.Instance.insideDataModel.GetGainedGarments();
			if (ids != null && ids.Count > 0)
			{
				int id = ids[0];
				garment = GetGarmentFromId(id);
				InsideDataController.Instance.insideDataModel.ClearGainedGarments();
			}
			return garment;
		}

        /// <summary>
        /// Lists the doll's garments not in the player's full purchased list; used both for pricing
        /// the whole set and for detecting that the set is complete.
        /// </summary>
        public List<Garment> GetAvailableGarmentsFromDollId(int dollId)
        {
            List<Garment> garments = GetGarmentsFromDollId(dollId);

            List<int> purchasedIds = PlayerDataController.Instance.playerDataModel.GetPurchaseGarmentsId();

            List<Garment> futureGarments = garments.FindAll(garment => {
                return !purchasedIds.Contains(garment.id);
            });
            return futureGarments;
        }


        /// <summary>
        /// Intersects the doll's garments with the purchased ids, so ids owned for other dolls are
        /// left out; the order follows the doll's garment list.
        /// </summary>
        public List<int> GetPurchasedGarmentsIdFromDollId(int dollId)
        {
            List<Garment> garments = GetGarmentsFromDollId(dollId);

            List<int> purchasedIds = PlayerDataController.Instance.playerDataModel.GetPurchaseGarmentsId();

            List<Garment> purchasedGarments = garments.FindAll(garment =>
            {
                return purchasedIds.Contains(garment.id);
            });

            List<int> outIds = new List<int>();
            purchasedGarments.ForEach(
                g => { outIds.Add(g.id); }
                );

            return outIds;
        }

        /// <summary>
        /// Prices every still-unowned garment of the doll bought at once: the sum times 0.8,
        /// rounded down. Example: unowned prices 50, 30 and 27 sum to 107, and 107 * 0.8 = 85.6
        /// becomes 85. Returns 0 when everything is owned.
        /// </summary>
        public int TotalPriceAllGarmentsForDoll(int dollId)
        {
			List<Garment> availableGarments = GetAvailableGarmentsFromDollId(dollId);

            int totalPrice = 0;

			availableGarments.ForEach (
				garment => { totalPrice += garment.price; }
			);

			totalPrice = Mathf.FloorToInt(totalPrice * 0.8f); // 20% discount

            return totalPrice;
        }

        /// <summary>
        /// When buying all items, it goes through standart NativeConfirmInappPopup.
        /// In this case if purchase is not confirmed, the popup will be closed
        /// and the items stay unpurchased.
        /// </summary>
        public bool BuyAllGarmentsForDoll(int dollId, Action<bool> _OnResult)
        {
            // Returns true only when the crystals already cover the discounted set price, and in
            // that case _OnResult is never invoked. The price is computed once here and captured
            // by the popup callback, so the amount charged after confirmation matches the amount
            // shown.
            int totalPrice = TotalPriceAllGarmentsForDoll(dollId);

            bool canBuy = PlayerDataController.Instance.playerDataModel.GetCrystals() >= totalPrice;

            if (canBuy)
            {
                PlayerDataController.Instance.playerDataModel.RemoveCrystal(totalPrice);

                MarkAllItemsAsBought(dollId);

                return true;
            }

            // When crystals are short, the popup gets the localized "inapp_buy" text filled with
            // the "some_crystals" phrase, the CRYSTALS award type and the price.
            Localization local = Localization.Instance;
            string text = local.GetValueByKey("inapp_buy");
            text = string.Format(text, local.GetValueByKey("some_crystals"));
            GameTaskAwards type = GameTaskAwards.CRYSTALS;

            // Runs on the popup's answer: only a true result takes the crystals and marks the set
            // bought; _OnResult, when supplied, gets the result either way.
            Action<bool> onResult = (bool result) =>
            {
                if (result)
                {
                    PlayerDataController.Instance.playerDataModel.RemoveCrystal(totalPrice);
                    MarkAllItemsAsBought(dollId);
                }

                if (_OnResult != null)
                {
                    _OnResult(result);
                }
            };

            NativeConfirmInappPopup.Show(onResult, text, type, local, totalPrice);
            // False here means the purchase now depends on the popup's answer, not that it failed.
            return false;
        }

        /// <summary>
        /// Buys one garment at its full price. isGems is set to false, so the balance check, the
        /// charge and the popup all use cookies. Returns true when bought at once; otherwise it
        /// shows the popup and returns false, and _OnResult is called only from the popup callback.
        /// equip is forwarded, so the garment is equipped on purchase unless the caller passes
        /// false.
        /// </summary>
        public bool BuyGarment(Garment garment, int dollId, Action<bool> _OnResult, bool equip = true)
        {
            bool isGems = false;
            int totalPrice = garment.price;

            bool canBuy = false;

            if (isGems)
            {
                canBuy = PlayerDataController.Instance.playerDataModel.GetCrystals() >= totalPrice;
            }
            else
            {
                canBuy = PlayerDataController.Instance.playerDataModel.GetCookies() >= totalPrice;
            }

            // Wrapping the garment in a list lets it go through the same bookkeeping as a full
            // set.
            List<Garment> garments = new List<Garment>() { garment };

            if (canBuy)
            {
                if (isGems)
                {
                    PlayerDataController.Instance.playerDataModel.RemoveCrystal(totalPrice);
                }
                else
                {
                    PlayerDataController.Instance.playerDataModel.RemoveCookie(totalPrice, false);
                }

                MarkAllItemsAsBought(garments, equip);

                return true;
            }

            Localization local = Localization.Instance;
            string text = local.GetValueByKey("inapp_buy");
            GameTaskAwards type = GameTaskAwards.CRYSTALS;

            if (isGems)
            {
                text = string.Format(text, local.GetValueByKey("some_crystals"));
            }
            else
            {
                text = string.Format(text, local.GetValueByKey("some_cookies"));
                // The award type follows the currency, so the popup switches to COOKIES along with
                // the text.
                type = GameTaskAwards.COOKIES;
            }

            Action<bool> onResult = (bool result) =>
                {
                    if (result)
                    {
                        if (isGems)
                        {
                            PlayerDataController.Instance.playerDataModel.RemoveCrystal(totalPrice);
                        }
                        else
                        {
                            PlayerDataController.Instance.playerDataModel.RemoveCookie(totalPrice, false);
                        }

                        MarkAllItemsAsBought(garments, equip);
                    }

                    if (_OnResult != null)
                    {
                        _OnResult(result);
                    }
                };

            NativeConfirmInappPopup.Show(onResult, text, type, local, totalPrice);

            return false;
        }

        /// <summary>
        /// Records each garment as purchased, optionally equips it, and raises a BUY_GARMENT task
        /// event with the doll and garment ids plus two statistics events. The doll is taken from
        /// the first garment, so all garments should belong to one doll. A null or empty list does
        /// nothing.
        /// </summary>
        private void MarkAllItemsAsBought(List<Garment> garments, bool equip = true)
        {
            if (garments == null || garments.Count < 1)
                return;

            PlayerDataModel playerDataModel = PlayerDataController.Instance.playerDataModel;

            int dollId = garments[0].idDoll;
            foreach (Garment g in garments)
            {
                playerDataModel.AddPurchaseGarmentId(g.id);

                if (equip)
                {
                    playerDataModel.EquipGarment(g.id);
                }

                Zendanor.Data.Proxy.ProxyData.Instance.
                    OnGameTaskEvent(GameTaskKeys.BUY_GARMENT, new int[] { dollId, g.id });

                string statName = string.Empty;

                // Only dress, head dress and shoes get a name here; any other slot is reported
                // with an empty statName.
                switch (g.slot)
                {
                    case (int)GarmentSlot.DRESS:
                        statName = "buy_dress";
                        break;

                    case (int)GarmentSlot.HEAD_DRESS:
                        statName = "buy_head";
                        break;
                        
                    case (int)GarmentSlot.SHOES:
                        statName = "buy_shoes";
                        break;
                }

                // DollManager.GetDoll must find the garment's doll, since its prefabName is read
                // directly.
                StatisticsManager.Instance.OnEventNew(DollManager.Instance.GetDoll(g.idDoll).prefabName, statName, g.price.ToString(), 0);

                SendStatistics(g);
            }

            // This check runs after the loop, so it sees the garments just added; when the doll
            // has nothing left to buy, the BUY_ALL_GARMENTS task event fires.
            List<Garment> availableGarments = GetAvailableGarmentsFromDollId(dollId);
            if (availableGarments.Count < 1)
            {
                Zendanor.Data.Proxy.ProxyData.Instance.
                    OnGameTaskEvent(GameTaskKeys.BUY_ALL_GARMENTS, dollId);
            }
        }

        /// <summary>
        /// Buys the doll's whole remaining set and never equips it. If nothing is left, the list is
        /// empty and the overload returns before any event.
        /// </summary>
        private void MarkAllItemsAsBought(int dollId)
        {
            PlayerDataModel playerDataModel = PlayerDataController.Instance.playerDataModel;
            List<Garment> garments = GetAvailableGarmentsFromDollId(dollId);
            MarkAllItemsAsBought(garments, false);
        }

        /// <summary>
        /// The event name is built from the slot enum's name in lowercase, so a slot named SHOES
        /// gives "buy_shoes"; the price is sent as the event value.
        /// </summary>
        private void SendStatistics(Garment garment)
        {
            GarmentSlot slot = (GarmentSlot)garment.slot;
            string statisticsName = "buy_" + slot.ToString().ToLower();
            StatisticsManager.Instance.OnEvent(statisticsName, "BUY_ITEM", garment.id.ToString(), garment.price);
        }

        /// <summary>
        /// Return Texture by Garment GameObject
        /// </summary>
        /// <param name="idGarment"></param>
        /// <returns> Texture </returns>
        public Texture GetDressTexture(int idGarment)
        {
            // An unknown id returns null without logging; a missing asset logs an error and
            // returns null. The loaded asset is cloned with Instantiate, so the caller gets its
            // own copy rather than the shared resource.
            Garment garment = GetGarmentFromId(idGarment);

            if (garment != null)
            {
                Texture garmentTexture = Resources.Load("Textures/Dolls3D/Garments/Dress/" + garment.nameObject) as Texture;

                if (garmentTexture != null)
                {
                    return Instantiate(garmentTexture) as Texture;
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "GarmentSeller : Garment with name " + garment.nameObject + " not found in the project!");
                }
            }
            
            return null;
        }

        /// <summary>
        /// Return Texture by Garment GameObject id
        /// </summary>
        /// <param name="idGarment"></param>
        /// <returns> Texture </returns>
        public Texture GetShoesTexture(int idGarment)
        {
            // Uses the same lookup and cloning as GetDressTexture, reading from the Shoes texture
            // folder.
            var garment = GetGarmentFromId(idGarment);
            
            if (garment != null)
            {
                Texture garmentTexture = Resources.Load("Textures/Dolls3D/Garments/Shoes/" + garment.nameObject) as Texture;
                
                if (garmentTexture != null)
                {
                    return Instantiate(garmentTexture) as Texture;
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "GarmentSeller : Garment with name " + garment.nameObject + " not found in the project!");
                }
            }
            
            return null;
        }

        /// <summary>
        /// Return HeadDress GameObject by idGarment
        /// </summary>
        /// <param name="idGarment"></param>
        /// <returns> GameObject </returns>
        public GameObject GetHeadDressObject(int idGarment)
        {
            // Instantiating a prefab places a new GameObject in the scene, which the caller then
            // owns. Unknown ids and missing prefabs both yield null.
            Garment garment = GetGarmentFromId(idGarment);
            
            if (garment != null)
            {
                GameObject garmentObject = Resources.Load("Prefabs/Garment/HeadDress/" + garment.nameObject) as GameObject;
                
                if (garmentObject != null)
                {
                    return Instantiate(garmentObject) as GameObject;
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "GarmentSeller : Garment with name " + garment.nameObject + " not found in the project!");
                }
            }
            
            return null;
        }

        /// <summary>
        /// Return Head GameObject by idGarment
        /// </summary>
        /// <param name="idGarment"></param>
        /// <returns> GameObject </returns>
        public GameObject GetPetHeadDressObject(int idGarment)
        {
            // Uses the same pattern as GetHeadDressObject, reading from the PetHeadDress prefab
            // folder.
            Garment garment = GetGarmentFromId(idGarment);
            
            if (garment != null)
            {
                GameObject garmentObject = Resources.Load("Prefabs/Garment/PetHeadDress/" + garment.nameObject) as GameObject;
                
                if (garmentObject != null)
                {
                    return Instantiate(garmentObject) as GameObject;
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "GarmentSeller : Garment with name " + garment.nameObject + " not found in the project!");
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// Equipped info about  GarmentsDolls. This method load from Loader.
        /// </summary>
        /// <param name="customizer"></param>
        public void EquippedDollGarmentsFromData(DollCustomizer customizer)
        {
            // The doll is found by the customizer's GameObject name with "(Clone)" removed, so an
            // instance named "Doll01(Clone)" looks up "Doll01"; when no doll matches, nothing is
            // equipped.
            Doll doll = DollManager.Instance.GetDoll(customizer.gameObject.name.Replace("(Clone)", string.Empty));
            if (doll != null)
            {
                // For each slot a saved id above -1 wins; -1 or lower falls back to the doll's
                // default garment for that slot.
                int dressId = PlayerDataController.Instance.playerDataModel.GetEquippedDressID(doll.id);
                if (dressId > -1)
                {
                    customizer.EquipDress(GarmentSeller.Instance.GetDressTexture(dressId));
                }
                else
                {
                    customizer.EquipDress(
                        GarmentSeller.Instance.GetDressTexture(
                            GarmentSeller.Instance.GetDefaultGarmentsFromDoll(doll.id).equippedGarments.dress));
                }

                int headDressId = PlayerDataController.Instance.playerDataModel.GetEquippedHeadDressID(doll.id);
                if (headDressId > -1)
                {
                    customizer.EquipHeadDress(GarmentSeller.Instance.GetHeadDressObject(headDressId));
                }
                else
                {
                    customizer.EquipHeadDress(
                        GarmentSeller.Instance.GetHeadDressObject(
                            GarmentSeller.Instance.GetDefaultGarmentsFromDoll(doll.id).equippedGarments.headDress));
                }

                int shoesId = PlayerDataController.Instance.playerDataModel.GetEquippedShoesID(doll.id);
                if (shoesId > -1)
                {
                    customizer.EquipShoes(GarmentSeller.Instance.GetShoesTexture(shoesId));
                }
                else
                {
                    customizer.EquipShoes(
                        GarmentSeller.Instance.GetShoesTexture(
                            GarmentSeller.Instance.GetDefaultGarmentsFromDoll(doll.id).equippedGarments.shoes));
                }
            }
        }
    }
}
