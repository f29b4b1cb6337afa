/*
 * Holds the inspector-assigned objects, sprites and labels of one collection slot. GUICollectItem
 * shows, hides, recolours and retexts them to express each doll and pet state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zendanor
{
    public class GUICollectItemView : MonoBehaviour
    {
        // Frame
        public GameObject Locker;
        public GameObject Back;

        // List sprites state
        public GameObject Pet;
        public GameObject Doll;

        public GameObject DollLock;
        public GameObject PetLock;

        /// <summary>
        /// Shown only in the sewing doll state.
        /// </summary>
        public GameObject Clock;
        
        public GameObject NumBack;
        /// <summary>
        /// Shown in the missed states, together with the missed number colour.
        /// </summary>
        public GameObject NumLock;

        // Buttons
        public GameObject BtnBuySaleDoll;
        public GameObject PriceDollIcon;

        public GameObject BtnBuyPet;
        public GameObject PricePetIcon;
        public GameObject BtnBuyMissed;

        // Info
        public GameObject LabelPetBack;
        public GameObject LabelDollBack;

        // Texts
        public tk2dTextMesh lblPriceDollText;
        public tk2dTextMesh lblPricePetText;
        public tk2dTextMesh lblPriceBuy;
        public tk2dTextMesh lblSewingPetPrice;
        /// <summary>
        /// Set together with lblPriceDollText by SetDollPrice.
        /// </summary>
        public tk2dTextMesh lblSewingDollPrice;
        public tk2dTextMesh lblTimerText;
        /// <summary>
        /// Holds the week number, set from the item index or by SetDollWeekNumber.
        /// </summary>
        public tk2dTextMesh lblNumText;

        //Sprites
        public tk2dSprite DollSprite;
        public tk2dSprite PetSprite;

        public tk2dSprite DollLockSprite;
        public tk2dSprite PetLockSprite;

        // Is Buyed
        public GameObject ZoomIcon;
        /// <summary>
        /// Turned on together with ZoomIcon once both doll and pet are purchased.
        /// </summary>
        public GameObject Header;
        
        public tk2dTextMesh lblHedaerText;


    }
}
