/*
 * Info popup for one doll, passed as the start argument (PromoCodePopupController.Info opens it
 * this way). OnStart records whether the player already owns the doll. It then spawns the doll's
 * prefab from Resources as a 3D model under the popup, moved to the GUI layer and playing its idle
 * animation. OnClick destroys the spawned doll and pet models before closing. OurTeam opens a web
 * page only after a connectivity check succeeds and shows a network error otherwise.
 */
using UnityEngine;
using Zendanor;
using Zendanor.Utils;
using Zendanor.Data;
using Zendanor.Core;
using CytaVan.Core;
using Zendanor.Debugging;
using System;
using CytaVan.Utils;

namespace Zendanor
{
	public class PromoCodeInfoPopupController : PopUpController
	{
		private const string DOLL_DESCRIPTION_KEY 		= "{0}_desc";
		[HideInInspector]
		public GameObject dollImg3D;
		[HideInInspector]
		public GameObject petImg3D;

		private Zendanor.Data.Doll doll;
		private bool purchased;
		
		protected override void OnStart(object args)
		{
			base.OnStart(args);
			
			if(args != null)
			{
				// args must be a Doll; any other type throws InvalidCastException.
				doll = (Zendanor.Data.Doll)args;
				
				var purchasedDolls = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPurchasedDollsId();
				if(purchasedDolls.Exists(id => id == doll.id))
				{
					purchased = true;
				}
				
				var localization = MonoSingleton<Localization>.Instance;
				CreateDoll(doll.prefabName);
			}
		}
		
		private void CreateDoll(string name)
		{
			// Cleared first, so a failed load leaves no earlier model reference for OnClick to
			// destroy.
			dollImg3D = null;
			string path = "Prefabs/Factory/";
			// Loads Prefabs/Factory/Dolls/<prefabName>. A missing prefab leaves dollImg3D null and
			// nothing is shown.
			UnityEngine.Object dollPrefab = Resources.Load(path+"Dolls/"+name);
			if(dollPrefab != null)
			{				
				dollImg3D = Instantiate(dollPrefab) as GameObject;
				
				if(dollImg3D != null)
				{
					dollImg3D.transform.parent        = transform;
					dollImg3D.transform.localScale    = new Vector3(20f, 20f, 20f);
					dollImg3D.transform.localPosition = new Vector3(-209f, -150f, -300f);
					dollImg3D.transform.eulerAngles = new Vector3(0f, 180f, 0f);
					
					CommonGUIUtils.MoveModelToLayer(dollImg3D, "GUI");
					
					AnimationDollController dollAnim = dollImg3D.GetComponentInChildren<AnimationDollController>();
					if(dollAnim!=null)
					{
						dollAnim.PlayPatternIdle();
					}
					else
					{
						MonoLog.LogError(MonoLog.Channel.All,"CollectionDoll3D : Doll not contain AnimationPetController");
					}
				}
			}
		}
		
		public void OnClick()
		{
			if(dollImg3D != null)
			{
				DestroyObject(dollImg3D);
			}

			if(petImg3D != null)
			{
				DestroyObject(petImg3D);
			}

			OnBtnClose();
		}

		public void OurTeam()
		{
			StartCoroutine(
				NetworkService.CheckInternet(
	                () => 
	                {
						Application.OpenURL("https://team-page.example/timeline/");
	                }, 
	                (errorMsg) =>
	                {
						GameUtils.ShowNetworkErrorMessage();
	                }
                )
			);
		}
	}
}
