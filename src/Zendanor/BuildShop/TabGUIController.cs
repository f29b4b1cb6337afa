/*
 * Turns four tab buttons into shop page changes: each handler first plays the GUI click sound,
 * then asks the shop controller, reached through the game facade singleton, to show page 1, 2, 3
 * or 4.
 */
using UnityEngine;

using Zendanor.Core;

namespace Zendanor.BuildShop
{
	public class TabGUIController : MonoBehaviour
	{
		public TabGUIController ()
		{
		}
		
		void BtnTab1 ()
		{
			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton ();
			MainGameFacade.Instance.ShopController.ChangeTab (1);
		}
		
		void BtnTab2 ()
		{
			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton ();
			MainGameFacade.Instance.ShopController.ChangeTab (2);
		}
		
		void BtnTab3 ()
		{
			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton ();
			MainGameFacade.Instance.ShopController.ChangeTab (3);
		}
		
		void BtnTab4 ()
		{
			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton ();
			MainGameFacade.Instance.ShopController.ChangeTab (4);
		}
	}
}
