/*
 * Gem conversion popup. A click starts the gems-to-cookies animation and hides the listed objects,
 * and the back button does nothing, so it cannot dismiss the popup during the conversion. The
 * animation closes the popup when it ends.
 */
using UnityEngine;
using Zendanor.Core;
using Holoville;
using CytaVan.Core;

namespace Zendanor
{
	public class GoodbuyGemsPopupController : PopUpController
	{
	    [SerializeField]
		private GemsToCookiesAnimation animation;
		[SerializeField]
		private GameObject[] objectsToHide;

		protected override void OnStart(object args)
		{
			base.OnStart(args);
            // Turns off tutorial data saving when the popup starts.
            MonoSingleton<InsideDataController>.Instance.TutorialController.isEnableSaveData = false;
        }


		
	    public override void OnBtnBack() 
        {
            // do nothing here
	    }
		
		public override void OnHide()
		{
			MainGameFacade.Instance.MainGUIView.HideDollAvatar(false);

			base.OnHide();
		}

		public void OnClick()
		{
		    // The animation starts 3 units along negative z from the popup's position.
		    animation.StartAnimation(transform.position + Vector3.back * 3);
		    this.HidePanel();
        }

	    private void HidePanel()
		{
			foreach (var obj in objectsToHide)
			{
				obj.SetActive(false);
			}

		}
	}
}
