/*
 * Drives the factory screen by sending show, hide and tutorial-arrow requests to the
 * GUIFactoryView on the same GameObject, and builds the scrolling collection strip of dolls. On
 * Awake it caches the view, loads the collection item prefab and reads the full doll list from
 * DollManager. It sizes the scroll area to two units per doll. Each AddCollectItem call then
 * places one item two units further along x, keyed by a running index, so items appear in the
 * order they are added. The purchase fly animations turn a doll's or pet's position in that same
 * list into a scroll fraction for the view.
 */
using CytaVan.Core;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.Debugging;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zendanor
{
	public class GUIFactoryController : MonoBehaviour
	{
		public enum FactoryDollStateEnum
		{
			SEWING,
			PET_SALE,
			DOLL_SALE,
			ALL_SALE,
			NULL
		}

		public GUIFactoryView _view;

		/// <summary>
		/// Maps each collection item's sequential index, as assigned in AddCollectItem, to its
		/// component.
		/// </summary>
		private Dictionary<int, GUICollectFactoryItem> listDict = new Dictionary<int, GUICollectFactoryItem>();

		/// <summary>
		/// Snapshot of all dolls taken in Awake. Its order sets the scroll content length and the
		/// scroll fraction used by the fly animations.
		/// </summary>
		private List<Doll> allDolls;

		private UnityEngine.Object mainItemPrefab;

		/// <summary>
		/// Next free slot index. It is only ever incremented, so it also counts the items added so
		/// far.
		/// </summary>
		private int item_i;

		private GUIFactoryController.FactoryDollStateEnum factoryState;

		private GUIFactoryController.FactoryDollStateEnum oldState;

		private void Awake()
		{
			this._view = base.GetComponent<GUIFactoryView>();
			this.mainItemPrefab = Resources.Load("Prefabs/Factory/prf_CollectFItem");
			this.ComposeCollection();
		}

		/// <summary>
		/// Instantiates one collection item under the scroll content at the next slot, spaced 2
		/// units apart to match the ContentLength of count * 2. For example, the third item (index
		/// 2) lands at x = 0.54 + 4 = 4.54. The prefab is loaded again if Awake has not yet loaded
		/// it.
		/// </summary>
		public GUICollectFactoryItem AddCollectItem(Doll doll)
		{
			if (this.mainItemPrefab == null)
			{
				this.mainItemPrefab = Resources.Load("Prefabs/Factory/prf_CollectFItem");
			}
			GameObject gameObject = UnityEngine.Object.Instantiate(this.mainItemPrefab) as GameObject;
			gameObject.transform.parent = this._view.ScrollContent.transform;
			gameObject.transform.localPosition = new Vector3(0.54f + (float)(2 * this.item_i), 0.68f, 0f);
			GUICollectFactoryItem component = gameObject.GetComponent<GUICollectFactoryItem>();
			component.SetIndex(this.item_i);
			// Registering before the increment keeps the dictionary key equal to the index passed
			// to SetIndex.
			this.listDict.Add(this.item_i, component);
			this.item_i++;
			component.DollWeek = doll;
			return component;
		}

		private void ComposeCollection()
		{
			this.allDolls = MonoSingleton<DollManager>.Instance.GetAllDolls();
			// Two scroll units per doll, so 10 dolls give a scrollable length of 20, matching the
			// item spacing in AddCollectItem.
			this._view.ScrollContent.GetComponentInParent<tk2dUIScrollableArea>().ContentLength = (float)(this.allDolls.Count * 2);
		}

		public void ActivateExitArrow()
		{
			this._view.ActivateExitArrow(true);
		}

		public void DeactivateExitArrow()
		{
			this._view.ActivateExitArrow(false);
		}

		public void ActivateBuyDollArrow()
		{
			this._view.ActivateBuyDollArrow(true);
		}

		public void DeactivateBuyDollArrow()
		{
			this._view.ActivateBuyDollArrow(false);
		}

		public void ActivateBuyPetArrow()
		{
			this._view.ActivateBuyPetArrow(true);
		}

		public void DeactivateBuyPetArrow()
		{
			this._view.ActivateBuyPetArrow(false);
		}

		public void ActivateAccelArrow()
		{
			this._view.ActivateAccelArrow(true);
		}

		public void DeactivateAccelArrow()
		{
			this._view.ActivateAccelArrow(false);
		}

		public void TutorialDisableDoll()
		{
			this._view.DollFrame.SetActive(false);
		}

		public void TutorialEnableDoll(TweenDelegate.TweenCallback callback)
		{
			this._view.DollFrame.SetActive(true);
		}

		public void TutorialDisablePet()
		{
			this._view.PetFrame.SetActive(false);
		}

		public void TutorialEnablePet(TweenDelegate.TweenCallback callback)
		{
			this._view.PetFrame.SetActive(true);
		}

		public void ShowPetAndDoll(bool _state)
		{
			this._view.PetFrame.SetActive(_state);
			this._view.DollFrame.SetActive(_state);
		}

		public void ShowTimer(bool _state)
		{
			if (this._view.Timer != null)
			{
				this._view.Timer.SetActive(_state);
			}
		}

		/// <summary>
		/// When shown, the button's sprites and text get sorting order 1 through SetLayer.
		/// </summary>
		public void ShowInstantaneousBuyBtn(bool _state)
		{
			this._view.BtnBuyAcceleration.SetActive(_state);
			if (_state)
			{
				this._view.SetLayer(this._view.BtnBuyAcceleration, 1);
			}
		}

		/// <summary>
		/// Finds the doll by id in allDolls and turns its index into a fraction of the list for the
		/// view's scroll-and-fly animation. For example, index 3 of 12 gives 0.25. A doll not in
		/// the list (index -1) is only logged and gets no animation.
		/// </summary>
		private void AnimateFlyDoll(PetDollFactoryObject doll)
		{
			int index = this.allDolls.FindIndex((Doll foundDoll) => foundDoll.id == doll.id);
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"DollShop :: on buy doll ",
				doll.id,
				", position = ",
				index,
				", name = ",
				doll.name,
				", total = ",
				this.allDolls.Count
			}));
			if (index > -1)
			{
				this._view.AnimateOnBuy(true, (float)index / this.allDolls.Count);
			}
		}

		private void AnimateFlyPet(PetDollFactoryObject pet)
		{
			// Matches on the owning doll's pet id and skips dolls without a pet, so the scroll
			// target is the slot of the doll that carries this pet.
			int index = this.allDolls.FindIndex((Doll foundDoll) => foundDoll.pet != null && foundDoll.pet.id == pet.id);
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"DollShop :: on buy pet ",
				pet.id,
				", position = ",
				index,
				", name = ",
				pet.name,
				", total = ",
				this.allDolls.Count
			}));
			if (index > -1)
			{
				this._view.AnimateOnBuy(false, (float)index / this.allDolls.Count);
			}
		}

		public void SetSaleDoll(Doll _currentDoll)
		{
			this._view.SetSaleDoll(_currentDoll);
		}

		public void SetSewingDoll(Doll _currentDoll)
		{
			this._view.SetSewingDoll(_currentDoll);
		}

		public void StartFlyIcon(TweenDelegate.TweenCallback callback)
		{
			this._view.StartFlyIcon(callback);
		}

		private void BtnExit()
		{
			MonoLog.Log(MonoLog.Channel.UI, "GuiCOntroller : Tap to exit ");
			// Leaves the factory by loading the main game scene.
			Loader.LoadScene("MainGame", false);
		}

		private void OpenConsole()
		{
			if (!DebugConsole.IsOpen)
			{
				DebugConsole.IsOpen = true;
			}
		}
	}
}
