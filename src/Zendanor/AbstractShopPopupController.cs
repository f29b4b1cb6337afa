/*
 * Base class for the shop popups. It keeps an optional Action<bool> passed in as the start
 * argument and calls it with true whenever the popup closes. On show it raises every tk2d sprite
 * and text mesh to sorting order 10, then enables or disables the popup's tk2d UI items from the
 * shared input logic's lock state. Subclasses call IsMainScene to check whether an object named
 * Map exists in the scene.
 */
namespace Zendanor
{
    using System;

    using CytaVan.Core;

    using Zendanor.Constants;
    using Zendanor.Core;
    using Zendanor.Debugging;

    using Msg = Zendanor.Debugging.MonoLog;
    using UnityEngine;

	public class AbstractShopPopupController : PopUpController
	{
		private Action<bool> callBack = null;

		protected override void OnStart(object args)
		{
			base.OnStart(args);
			
			// The cast throws if args is any other type. A null args leaves callBack null, and
			// OnClose then skips the call.
			this.callBack = (Action<bool>) args;
		}
		
		public override void OnShow()
		{
			base.OnShow();
			
			this.SetLayer(10);
			this.CheckLockGUI();
			
			this.gameObject.SetActive(true);
		}
		
		public override void OnClose()
		{
			if (this.callBack != null)
			{
				// Always passes true, so the caller learns only that the popup closed, not whether
				// anything was bought.
				this.callBack(true);
			}
			
			base.OnClose();
		}
		
		protected bool IsMainScene()
		{
			return GameObject.Find("Map") != null;
		}
		
		protected void SetLayer(int l = 10)
		{
			tk2dBaseSprite[] sprites = this.gameObject.GetComponentsInChildren<tk2dBaseSprite>();
			foreach (tk2dBaseSprite sprite in sprites)
			{
				sprite.SortingOrder = l;
			}
			
			tk2dTextMesh[] textMeshes = this.gameObject.GetComponentsInChildren<tk2dTextMesh>();
			foreach (tk2dTextMesh textMesh in textMeshes)
			{
				textMesh.SortingOrder = l;
			}
		}
		
		protected void CheckLockGUI()
		{
			tk2dUIItem[] UIItems = this.transform.GetComponentsInChildren<tk2dUIItem>();
			
			InputLogicBase inputLogic = MonoSingleton<InsideDataController>.Instance.InputLogic;
			
			if (inputLogic != null)
			{
				bool lockGUI = inputLogic.GetLockGUIState();
				bool lockGUIExcept = inputLogic.GetLockGUIExceptState();
				tk2dUIItem lockObject = inputLogic.GetLockGUIExceptObject();
				
				foreach (var UIItem in UIItems)
				{
					// An item stays enabled only if the GUI is not fully locked and, when the
					// except-lock is on, it is the excepted object. For example, with lockGUI
					// false and lockGUIExcept true, only lockObject stays enabled. If inputLogic
					// is null, every item keeps its current state.
					UIItem.enabled = !lockGUI && !(lockGUIExcept && UIItem != lockObject);
				}
			}
		}
	}
}
