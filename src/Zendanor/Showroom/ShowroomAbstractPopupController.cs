/*
 * Base controller for the showroom pop-ups. It reads the doll id, advances the tutorial, enables
 * only the input items that are not locked, starts the view for that doll and tells the garment
 * shop screen that a pop-up is open. Closing resets that screen.
 */
using Zendanor.Core;
using UnityEngine;

namespace Zendanor.Showroom
{
    public class ShowRoomAbstractPopupController : PopUpController
    {
        [SerializeField]
        protected ShowRoomAbstractPopupView _view;

        protected int DollId;

        protected override void OnStart(object args)
        {
            base.OnStart(args);
            // A null argument leaves DollId at its current value, which starts at zero. Any other
            // argument must be a boxed int, or the cast throws.
            if (args != null)
            {
                DollId = (int)args;
            }
            if (InsideDataController.Instance.TutorialController && InsideDataController.Instance.TutorialController.isTutorial)
            {
                InsideDataController.Instance.TutorialController.CheckTutorialState(Constants.TutorialState.isWaitOpenPopupMG);
            }
            tk2dUIItem[] arr = GetComponentsInChildren<tk2dUIItem>();
            foreach (tk2dUIItem item in arr)
            {
                item.enabled = !InsideDataController.Instance.InputLogic.IsElementLocked(item);
            }
            _view.OnStart(DollId);

            FindObjectOfType<GUIGarmentShopScript>().OnPopup();
        }

        public override void OnClose()
        {
            FindObjectOfType<GUIGarmentShopScript>().ResetState();
            base.OnClose();
        }
    }
}
