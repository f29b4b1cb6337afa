/*
 * Shows the level-up reward popup. OnStart takes an ArrayList holding the level, a cookie count, a
 * crystal count and a list of unlocked item names. It writes these into the view and credits the
 * cookies and crystals to the player model at once. It then lays out up to five unlock icons in a
 * row, adding a tasks icon when the list is present and this level is the one that unlocks tasks.
 * OnShow plays sounds, enables child buttons according to the GUI lock state and wires a button
 * click to OnClose. On closing, the tasks-unlock level starts the task session, and a running
 * tutorial is advanced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using CytaVan.Core;
using Zendanor.Core;
using Zendanor.Utils;
using Zendanor.Debugging;
using System;

namespace Zendanor
{
	public class PopupLevelUpController : PopUpController
	{								
		public const float shopItemHeight 		= 82f;
		/// <summary>
		/// Base spacing between unlock icons. CalculatePosition shrinks it as more icons are shown.
		/// </summary>
		public const float shopItemWidth 		= 120f;
		[SerializeField]
		private PopupLevelupView _view;
		[SerializeField]
		private PopupLevelUpItemController _itemIconPrf;
		[SerializeField]
		private Transform button;
		/// <summary>
		/// Together with _ZForItem, the local offset of a copied icon inside its slot, used only by
		/// the Transform overload of SetUnlockItems.
		/// </summary>
		[SerializeField]
		private float _yForItem;
		[SerializeField]
		private float _ZForItem;
		private int level;
		/// <summary>
		/// Format string with {0} for the level. OnStart replaces it with the localized level_n
		/// text before its first use.
		/// </summary>
		private string TEXT_LEVEL = "Level {0}";
		
		protected override void OnStart (object args)
		{
			base.OnStart (args);
			
			// args must be an ArrayList of at least four entries, and the first three must be
			// boxed ints.
			ArrayList argsList = (ArrayList)args;
			
			TEXT_LEVEL = MonoSingleton<Localization>.Instance.GetValueByKey("level_n");
			
			level = (int)argsList[0];
			SetLevel(level);
			int countCookies = (int)argsList[1];
			int countCrystals = (int)argsList[2];
			
			SetCookiesAward(countCookies);
			SetCrystalsAward(countCrystals);
			
			// Rewards are credited as soon as the popup starts, not when it closes.
			MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCookie(countCookies);
			MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCrystal(countCrystals);
			
			object zpUnlockItems = argsList[3];
			// A fourth entry that is not a List<String> (including null) skips the unlock row
			// entirely, the tasks icon included.
			List<String> unlockItemsS = zpUnlockItems as List<String>;
			if (unlockItemsS != null)
			{
				if (MonoSingleton<InsideDataController>.Instance.gameConstants.levelUnlockTasks == level)
				{
					if (null == unlockItemsS)
					{
						unlockItemsS = new List<String>();
					}
					unlockItemsS.Add("tasks");
				}
				
				// The count can still be 0 when an empty list arrives and this is not the tasks
				// level. In that case the unlock label keeps its prefab state.
				if(unlockItemsS.Count > 0)
					SetUnlockItems(unlockItemsS);
			}
			//show perticle effect
            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowEffect(ParticlesStorageGUICommon.Instance.EffectOpenPopup, transform.position);
		}
		
		public override void OnShow ()
		{
			base.OnShow ();
			
			MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClap();
			
			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnOpenPopupTaskAward();
			
			tk2dUIItem[] aItems = GetComponentsInChildren<tk2dUIItem>();
			foreach(tk2dUIItem item in aItems)
			{
				if(item != null)
				{
					// An item is disabled when all GUI is locked, or when an except-lock is active
					// and the item is not the excepted object.
					item.enabled = !(MonoSingleton<InsideDataController>.Instance.InputLogic.GetLockGUIState() || (MonoSingleton<InsideDataController>.Instance.InputLogic.GetLockGUIExceptState() && item!=MonoSingleton<InsideDataController>.Instance.InputLogic.GetLockGUIExceptObject()));
				}
			}
			
			// A click on the first GUIButtonViewHolder found among the children closes the popup.
			GetComponentInChildren<UICommon.GUIButtonViewHolder>().OnClick += this.OnClose;
			
			CommonGUIUtils.PulseTransform(button, null, true, 1.4f, 0.5f, false);
		}
		
		public void ActivateOkArrow()
		{
			if(_view.Arrow != null)
			{
				_view.Arrow.SetActive(true);
				
				Vector3 acc_1_pos = _view.Arrow.transform.position;
				Vector3 acc_2_pos = acc_1_pos + new Vector3(0f, 10f, 0f);
				
				float speed = 0.5f;
			
				// Loops(-1, Yoyo) repeats forever, moving the arrow back and forth between its
				// start position and 10 units above it.
				Sequence mySequence = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
				mySequence.Append(HOTween.To(_view.Arrow.transform, speed,"position", acc_1_pos));
				mySequence.Append(HOTween.To(_view.Arrow.transform, speed,"position", acc_2_pos));
			
				mySequence.Play();
			}
		}
		
		public void DeactivateOkArrow()
		{
			_view.Arrow.SetActive(false);
		}
		
		private void SetLevel(int level)
		{
			_view.lblLevel.text = string.Format(TEXT_LEVEL, level);
		}
				
		/// <summary>
		/// Copies each of the first five unlock Transforms into a new slot on the GUI layer. It
		/// then destroys every passed original, including those past the fifth that were not shown,
		/// and empties the list.
		/// </summary>
		private void SetUnlockItems(List<Transform> unlockItems)
		{
			if(unlockItems != null && unlockItems.Count > 0)
			{
				SetActiveLblUnlock(true);
				
				int CountFull = 0;
				if(unlockItems.Count>5)
				{
					CountFull = 5;
				}
				else
				{
					CountFull = unlockItems.Count;
				}
				
				for(int i=0; i < CountFull; i++)
				{
					var itemIcon = Instantiate(_itemIconPrf) as PopupLevelUpItemController;
					var Icon = Instantiate(unlockItems[i]) as Transform;
					Icon.gameObject.layer = LayerMask.NameToLayer("GUI");
					Icon.parent = itemIcon.transform;
					Icon.localPosition = new Vector3(0, _yForItem, _ZForItem);
					itemIcon.transform.parent = _view.ItemRow;
					itemIcon.transform.localPosition = CalculatePosition(i, CountFull);
				}
									
				foreach(Transform item in unlockItems)
				{
					Destroy(item.gameObject, 0f);
				}
				unlockItems.Clear();
				unlockItems = null;
			}
		}

        private void SetUnlockItems(List<String> unlockItems)
        {
            Debug.Log("SetUnlockItems :: const = " + MonoSingleton<InsideDataController>.Instance.gameConstants.levelUnlockTasks + ", level = " + level + ", items = " + unlockItems.Count);
            if (unlockItems != null && unlockItems.Count > 0)
            {
                SetActiveLblUnlock(true);

                // At most five icons fit in the row; any extra names are dropped.
                int CountFull = Mathf.Min(unlockItems.Count, 5);

                for (int i = 0; i < CountFull; i++)
                {
                    var itemIcon = Instantiate(_itemIconPrf) as PopupLevelUpItemController;
                    itemIcon.transform.parent = _view.ItemRow;
                    itemIcon.transform.localPosition = CalculatePosition(i, CountFull);
                    // The tasks marker added in OnStart shows the tasks icon instead of a decor
                    // icon.
                    if (unlockItems[i] == "tasks")
                    {
                        itemIcon.ShowTasks();
                    }
                    else
                    {
                        itemIcon.SetIconByObjectName(unlockItems[i]);
                    }
                }

                // This clears the caller's list as well, since it is the same object that came
                // from the start arguments.
                unlockItems.Clear();
                unlockItems = null;
            }
        }

		/// <summary>
		/// Centres countFull slots on x = 0 with spacing width = 120 × (15 − countFull) / 15. For 3
		/// icons the width is 96 and the slots sit at −96, 0 and 96. For 5 icons the width is 80,
		/// spanning −160 to 160.
		/// </summary>
		private Vector3 CalculatePosition(int i, int countFull)
		{
			float k = countFull;
			Vector3 localPosition = Vector3.zero;
			float width = (shopItemWidth * (15-countFull))/(15f);
			float x = localPosition.x + ((0.5f + i - k / 2f ) * width);
			
			return new Vector3(x,0,0);
		}
		
		private void SetCookiesAward(int countCookies)
		{
			_view.lblCookiesAward.text = countCookies.ToString();
		}
		
		private void SetCrystalsAward(int countCrystals)
		{
			_view.lblCrystalsAward.text = countCrystals.ToString();
		}
		
		private void SetActiveLblUnlock(bool state)
		{
			_view.lblUnlock.gameObject.SetActive(state);
		}
		
		public override void OnClose ()
		{
			base.OnClose ();
			
			// Only the level equal to levelUnlockTasks starts the task session, matching the tasks
			// icon added in OnStart.
			if(MonoSingleton<InsideDataController>.Instance.gameConstants.levelUnlockTasks == level)
				MonoSingleton<InsideDataController>.Instance.GameTaskController.SessionInit();
			
			if(MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
				MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(Constants.TutorialState.isWaitTapToLevelUpPopup);
		}	
	}
}
