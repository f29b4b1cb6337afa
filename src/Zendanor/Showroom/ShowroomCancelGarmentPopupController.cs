/*
 * Opens a pop-up for a list of garments on a doll, with a callback that runs when the player
 * leaves to the map. The doll is dressed only once its model exists: at once if the loader already
 * holds it, otherwise when the loader's OnLoaded event fires. In both cases the dressing waits for
 * the end of the frame through DelayDress.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zendanor.Showroom
{
    public class ShowRoomCancelGarmentPopupController : ShowRoomAbstractPopupController
    {
        private Action OnCancel = new Action(() => { });
        private List<Garment> garments;

        private DollController DollController;

        [SerializeField]
        private CharacterPrefabLoader dollLoader;

        protected override void OnStart(object args)
        {
            // The arguments are an object array holding the garment list, then the cancel Action.
            // The list must not be empty, because its first garment supplies the doll id.
            object[] parms = (object[])args;

            garments = (List<Garment>)parms[0];
            base.OnStart(garments[0].idDoll);

            Action onCancel = (Action)parms[1];
            OnCancel = onCancel;

            GameObject dollGO = dollLoader.LoadedItem;
            if (dollGO != null)
            {
                onDollLoaded(dollGO);
            }
            else
            {
                dollLoader.OnLoaded += onDollLoaded;
            }
        }

        void onDollLoaded(GameObject dollGO)
        {
            StartCoroutine("DelayDress", dollGO);
        }

        IEnumerator DelayDress(GameObject dollGO)
        {
            yield return new WaitForEndOfFrame();
            DollController dc = dollGO.GetComponent<DollController>();
            (_view as ShowRoomCancelGarmentPopupView).FillItems(garments, dc);
        }

        public void OnPurchase()
        {
        }

        public void ToMap()
        {
            OnCancel.Invoke();
            OnClose();
        }
    }
}
