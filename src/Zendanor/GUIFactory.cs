/*
 * Drives the doll shop screen. Awake subscribes to doll collection changes and builds one
 * CollectionDoll3D per doll, in sorted order, under the scroll area's Content. Start applies any
 * doll id passed from another scene by scrolling to that doll and pulsing it, and also starts
 * music, advances the tutorial and hooks the hardware back button. Taps open the detail popup for
 * a purchased doll, or animate the doll already shown in it, and drags rotate the popup's doll or
 * pet. Restoring purchases sets a flag so the next collection notification rebuilds the row one
 * frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Utils;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.Debugging;
using Zendanor.DollShop;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zendanor
{
	public class GUIFactory : MonoBehaviour, IObserverGeneric<DollCollectionData>
	{
		public tk2dUIScrollableArea area;
		
		/// <summary>
		/// Kept in the same sorted order as dolls; a view's index is the number passed to
		/// SetFactory and is used as its scroll position.
		/// </summary>
		private List<CollectionDoll3D> dollViews;
		private List<Doll> dolls;
		private GameObject doll3D;
		private GameObject dollImg3D;
		private GameObject pet3D;
		private GameObject petImg3D;
		private Object dollPrefab;
		private GameObject content;
		/// <summary>
		/// Local x spacing between neighbouring doll views, also used by ScrollTo.
		/// </summary>
		private float itemDelta = 4;
		private Vector3 oldDragPos;
		private Transform ContentTtransform;
		/// <summary>
		/// Which model a drag rotates: -1 none, 0 the doll, 1 the pet; set at drag start and reset
		/// at drag end.
		/// </summary>
		private int rotateType = -1;
		private DollDetailPopupController detailsPopup;
		private bool IsDollDetailsLocked;
		/// <summary>
		/// -1 means any purchased doll may open; any other value lets only that doll id open.
		/// </summary>
		private int lockedDollExcept = -1;

		[SerializeField]
		private GameObject btnRestore;
		/// <summary>
		/// Set once a restore request is sent; Notify rebuilds the row only while it is true.
		/// </summary>
		private bool isRestoring;
		
		[SerializeField] 
		MusicManagerDollShop _musicManager;
		public MusicManagerDollShop MusicManager
		{
			get
			{
				return _musicManager;
			}
		}
		
		void Awake()
		{
			InsideDataController.Instance.GUICommon.ShowFactory(false);
			
			// The content transform and dollViews must exist before ComposeCollection, which
			// parents items under the content and first clears existing views.
			content = area.transform.Find("Content").gameObject;

		    SubscribeOnDollCollectData();

            dollViews = new List<CollectionDoll3D>();
			ContentTtransform = content.transform;
			ComposeCollection();
		}
		
		void Start() 
		{
			// Runs in Start, after Awake has filled dolls and dollViews, so the payload's doll can
			// be found.
			CheckInterscenerPayload();
			this.MusicManager.Init(this);
			this.MusicManager.PlayBackgroundMusic(0.0f);
			
			if (InsideDataController.Instance.TutorialController != null && InsideDataController.Instance.TutorialController.isTutorial)
			{
				InsideDataController.Instance.TutorialController.CheckTutorialState(
					Constants.TutorialState.isWaitEnterToDollShop);

			}
			
			var hardwareBackButtonHandler = FindObjectOfType<GUIAndroidBackButtonHandler>();
			if (hardwareBackButtonHandler != null)
			{
		        hardwareBackButtonHandler.OnBackClick += BtnExit;
			}

			btnRestore.SetActive(false);
		}

		void OnDisable()
		{
			UnsubscribeOnDollSellerData();
			this.MusicManager.OnDestroy();
		}

		void CheckInterscenerPayload()
		{
			object dollId = null;
			// The payload is keyed by the current scene name and holds a doll id; pos is -1 when
			// no doll has that id.
			if (InsideDataController.Instance.insideDataModel.Interscener.TryWormhole(Application.loadedLevelName, out dollId))
			{
				int pos = dolls.FindIndex(doll => doll.id == (int) dollId);
				Debug.Log("Factory :: CheckInterscenerPayload, scrolling to " + pos);
				if (pos >= 0)
				{
					this.ScrollTo(pos, 0);
					this.PulseDollByPosition(pos);
				}
			}
		}

		/// <summary>
		/// Starting pulses only the given index and stops all others. Stopping touches only that
		/// index, which must be valid.
		/// </summary>
		public void PulseDollByPosition(int position, bool start = true)
		{
			if (start)
			{
				for (int i = 0; i < dollViews.Count; i++)
				{
					dollViews[i].PulseDoll(i == position && start);
				}
			}
			else
			{
				dollViews[position].PulseDoll(start);
			}
		}

		public void PulseStop()
		{
			for (int i = 0; i < dollViews.Count; i++)
			{
				dollViews[i].PulseDoll(false);
			}
		}

		private void BtnExit()
		{
			// The hardware back button closes the top popup first. With no popup it returns to
			// MainGame, but during the tutorial only when the tutorial allows the hardware quit
			// button.
			var popupController = MonoSingleton<PopUpManager>.Instance.TopPopUpController;

			if (popupController != null)
			{
				popupController.OnClose();
			}
			else
			{
				if (InsideDataController.Instance.TutorialController != null &&
					InsideDataController.Instance.TutorialController.isTutorial)
				{
					if (InsideDataController.Instance.TutorialController.isEnableHardwareQiutBtn)
					{
						MonoLog.Log(MonoLog.Channel.UI, "GuiController : Tap to exit ");
						Loader.LoadScene("MainGame");
					}
				}
				else
				{
					Loader.LoadScene("MainGame");
				}
			}
		}

		public void RestorePurchases()
		{
		    StartCoroutine(
		        NetworkService.CheckInternet(
		        () =>
				{
					InappsManager.Instance.RestorePurchases();
			        // The flag is set once the restore is requested, so the purchase update it
			        // produces reaches Notify and rebuilds the row.
			        isRestoring = true;
		        },
		        (s) => {
                    GameUtils.ShowNetworkErrorMessage();
                })
            );
        }

		public void ScrollTo(int position, float animateTime)
		{
			this.PulseStop();
			
			// Out-of-range positions are clamped to the first or last view.
			position = (int)Mathf.Clamp(position, 0, dollViews.Count - 1);

			// Content x for a position: e.g. position 3 gives -5 - 4 × 1 = -9. The first item uses
			// 0, and the last gets 2.65 added.
			float x = -5 - itemDelta * (position - 2);
			if (position <= 0)
			{
				x = 0;
			}
			else if (position >= dollViews.Count-1)
			{
				x += 2.65f;
			}
			
			if (animateTime > 0)
			{
				// Scrolling by the user is turned off during the tween; EnableScroll turns it back
				// on when the tween completes. PlugVector3X tweens only x.
				this.area.enabled = false;
				area.GetComponent<Collider>().enabled = false;
					TweenParms wpth = new TweenParms().Prop("localPosition", new PlugVector3X(x)).Ease(EaseType.EaseInOutCubic).OnComplete(EnableScroll);
				HOTween.To(ContentTtransform, animateTime, wpth);
			}
			else
			{
				Vector3 p = ContentTtransform.localPosition;
				p.x = x;
				ContentTtransform.localPosition = p;
			}
		}
		
		/// <summary>
		/// Works only while a detail popup is open. Each event rotates the chosen model by the x
		/// distance since the previous event, then stores the new position as the base for the next
		/// one.
		/// </summary>
		public void OnDrag(InputData event_data)
		{
			if (detailsPopup != null)
			{
				if (event_data.State == InputData.State_description.START)
				{
					oldDragPos = (Vector3)event_data.StartPos;
					
					Camera cam = InsideDataController.Instance.GUICommon._view.UICamera.GetComponent<Camera>();
					Vector2 pos = cam.WorldToScreenPoint(detailsPopup.dollImg3D.transform.position);
					Vector2 size = new Vector2(100,400);
					if (IsClickInside(pos, event_data.Pos, size))
					{
						rotateType = 0;
					}
					
					// The pet is tested after the doll, so a drag start inside both areas rotates
					// the pet.
					Vector2 pPos = cam.WorldToScreenPoint(detailsPopup.petImg3D.transform.position);
					Vector2 pSize = new Vector2(100,200);
					if (IsClickInside(pPos, event_data.Pos, pSize))
					{
						rotateType = 1;
					}
				}
				
				if (rotateType >= 0)
				{
					RotateDoll(rotateType, event_data.Pos.x - oldDragPos.x);
				}
				
				oldDragPos = (Vector3)event_data.Pos;
				
				if (event_data.State == InputData.State_description.END)
				{
					rotateType = -1;
				}
			}
		}

		public void OnTap(Vector2 pos)
		{
			ProcessCollectionClick(pos);
		}

		/// <summary>
		/// Sizes are in 1024×768 reference pixels scaled to the screen. The box spans objectSize.x
		/// on each side of the object's x and runs upward from the object's screen y. On a
		/// 2048-wide screen, 100 becomes 200 px either side.
		/// </summary>
		bool IsClickInside(Vector3 objectPostion, Vector2 click, Vector2 objectSize)
		{
			return ( Mathf.Abs(objectPostion.x - click.x) < (objectSize.x * Screen.width / 1024) &&
					 objectPostion.y < click.y && objectPostion.y + (objectSize.y * Screen.height / 768) > click.y);
		}

		/// <summary>
		/// With a popup open, a tap on its doll plays a random animation. Otherwise the first
		/// purchased, available and not locked-out doll under the tap opens. A doll is under the
		/// tap when the tap is within 160 reference px of it in x and between 150 and 650 reference
		/// px in y, and no popup is on top.
		/// </summary>
		void ProcessCollectionClick(Vector2 pos)
		{
			if (IsDollDetailsLocked)
			{
				return;
			}

			if (detailsPopup != null)
			{
				Camera cam = InsideDataController.Instance.GUICommon._view.UICamera.GetComponent<Camera>();
				Vector2 doll = cam.WorldToScreenPoint(detailsPopup.dollImg3D.transform.position);
				Vector2 dollsize = new Vector2(100, 400);
				
				if (IsClickInside(doll, pos, dollsize))
				{
					var dollAnim = detailsPopup.dollImg3D.GetComponent<DollController>().Animation;
					dollAnim.PlayRandomAnimation();
				}
			}
			else
			{
				foreach (var doll in dollViews)
				{
					if (lockedDollExcept > -1 && doll.doll.id != lockedDollExcept)
					{
						continue;
					}

					if (doll.doll.isComingSoon)
					{
						continue;
					}

					if (!doll.IsPurchased)
					{
						continue;
					}

					Camera cam = InsideDataController.Instance.GUICommon._view.UICamera.GetComponent<Camera>();
					Vector2 pos2D = cam.WorldToScreenPoint(doll.transform.position);
					if (Mathf.Abs(pos2D.x - pos.x) < (160 * Screen.width / 1024) &&
					    pos.y < 650 * Screen.height / 768 && pos.y > 150 * Screen.height/768 &&
						MonoSingleton<PopUpManager>.Instance.TopPopUpController == null)
					{
						if (dollViews.Count > 1)
						{
							// Sets the scroll value to the normalised index, e.g. doll 2 of 5
							// gives 2 / 4 = 0.5. The count check avoids dividing by zero.
							area.Value = (float)doll.thisNum / (dollViews.Count - 1);
						}

					    this._musicManager.PlayOnClickGUIButton();
						OpenDoll(doll);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Rotates about Y by minus half the drag distance in degrees, e.g. a 40 px drag gives
		/// -20°. It first kills the model's auto-spin so the drag takes over.
		/// </summary>
		public void RotateDoll(int type, float value)
		{
			if (detailsPopup.dollImg3D != null)
			{
				value = value/2;
				if (type == 0)
				{
					HOTween.Kill(detailsPopup.dollImg3D.transform);
					detailsPopup.dollImg3D.transform.Rotate(Vector3.down*value);
				}
				else if (type == 1)
				{
					HOTween.Kill(detailsPopup.petImg3D.transform);
					detailsPopup.petImg3D.transform.Rotate(Vector3.down*value);
				}
			}
		
		}

		/// <summary>
		/// Waits two frames and then spins both models 359.9° per 100 s, relative to their current
		/// rotation, looping forever.
		/// </summary>
		IEnumerator RotateDollAuto()
		{
			yield return 0;
			yield return 0;
			
			HOTween.Kill(detailsPopup.dollImg3D.transform);
			HOTween.Kill(detailsPopup.petImg3D.transform);

			HOTween.To(detailsPopup.dollImg3D.transform, 100, "localRotation", Vector3.up * 359.9f, true).loops = -1;
			HOTween.To(detailsPopup.petImg3D.transform, 100, "localRotation", Vector3.up * 359.9f, true).loops = -1;
		}

		public void OpenDoll(CollectionDoll3D doll)
		{
			PulseStop();
			
			Debug.Log("doll " + doll.doll.prefabName);
			
			var popupController = MonoSingleton<PopUpManager>.Instance.TopPopUpController;
			// Does nothing if a detail popup is already on top; detailsPopup keeps the opened
			// popup for drags and taps.
			if (popupController == null || ! (popupController is DollDetailPopupController))
			{
				MonoSingleton<PopUpManager>.Instance.ShowPopUp<DollDetailPopupController>(doll.doll);

				popupController = MonoSingleton<PopUpManager>.Instance.TopPopUpController;
				if (popupController != null && popupController is DollDetailPopupController)
				{
					detailsPopup = (DollDetailPopupController)popupController;
				}

				StartCoroutine("RotateDollAuto");
			}
		}

		void ComposeCollection()
		{
			// Rebuilds from scratch: it destroys old views, reloads the dolls and sorts them with
			// Doll.CompareTo.
			foreach (CollectionDoll3D doll in dollViews)
			{
				Destroy(doll.gameObject);
			}
			dollViews.Clear();

			dolls = MonoSingleton<DollManager>.Instance.GetAllDolls();
			dolls.Sort(
				delegate(Doll doll1, Doll doll2)
				{
					return doll1.CompareTo(doll2);
				}
			);

			int focusedNumer = -1;

		    if(dollPrefab==null)
            {
                // The prefab is loaded once and cached. If it cannot be loaded, no views are built
                // and ContentLength becomes 0.
                dollPrefab = Resources.Load("Prefabs/Factory/prf_Doll3D");
            }
			
			int thisNum = 0;
			
			if (dollPrefab != null)
			{
                List<int> purchasedDolls = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPurchasedDollsId();
				int focusedDoll = InsideDataController.Instance.insideDataModel.GetActiveDollId();
				Debug.Log("ComposeCollection :: purchasedDolls " + purchasedDolls.Count);

				foreach (var d in dolls)
				{
					Doll doll = d;

					doll3D = Instantiate(dollPrefab) as GameObject;
		
		            doll3D.transform.parent = ContentTtransform;
					// Item x is 2 + index × 4, e.g. the third doll (index 2) sits at 10.
					doll3D.transform.localPosition = new Vector3(2 + thisNum * itemDelta, -0.2f, -10f);
                    doll3D.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

					CollectionDoll3D doll3DCollection = doll3D.GetComponent<CollectionDoll3D>();
					doll3DCollection.SetDoll(doll);
					doll3DCollection.SetFactory(this, thisNum);
					// Ownership is checked first, so a purchased doll shows as owned even if it is
					// marked coming soon. Dolls that are not owned and not coming soon get a price
					// only when their id is above 0.
					if (purchasedDolls.Exists(id => id == doll.id))
					{
						doll3DCollection.SetBuyed(false);
						if (focusedDoll == doll.id)
						{
							doll3DCollection.SetSelected();
							focusedNumer = thisNum;
						}
					}
					else if (doll.isComingSoon)
					{
						doll3DCollection.SetCommingSoon();
					}
					else
					{
						if (doll.id>0)
						{
							doll3DCollection.SetPrice();
						}
					}
	
					dollViews.Add(doll3DCollection);

					thisNum++;
				}
			}
			// Content length is 3.8 per doll; it is set even when no views were built.
			area.ContentLength = 3.8f * thisNum;

			// Scrolls without animation to the player's active doll when that doll is owned.
			if (focusedNumer > -1)
			{
				this.ScrollTo (focusedNumer, 0);
			}
		}

        public CollectionDoll3D GetDollItem(int dollId)
        {
            // Returns null when no view has that doll id.
            return dollViews.Find((item) => { return item.doll.id == dollId; });
        }

		public void ResetSelected()
		{
			foreach (CollectionDoll3D doll in dollViews)
			{
				doll.ResetSelectedState();
			}
		}

		public void LockDollDetailsExcept(int dollId)
		{
			this.lockedDollExcept = dollId;
		}

		public void LockDollDetails(bool locked = true)
		{
			this.IsDollDetailsLocked = locked;
		}

		private void EnableScroll()
		{
			area.GetComponent<Collider>().enabled = true;
			area.enabled = true;
		}

		public void Notify(DollCollectionData dollData)
		{
            MonoLog.Log(MonoLog.Channel.Data, "GUIFactory::Notify, " + dollData);		    
            if (isRestoring)
			{
			    // Restarting the coroutine by name folds several notifications in a row into a
			    // single rebuild.
			    this.StopCoroutine("ComposeCollectionDellayed");
				this.StartCoroutine("ComposeCollectionDellayed");
			}
		}

		private IEnumerator ComposeCollectionDellayed()
		{
			// The rebuild waits for the end of this frame plus one more frame, and clears the flag
			// before rebuilding.
			yield return new WaitForEndOfFrame();
			yield return 0;

			isRestoring = false;
			ComposeCollection();
		}

        #region Observing

        private void SubscribeOnDollCollectData()
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddObserverToDollCollection(this);
        }

        private void UnsubscribeOnDollSellerData()
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveObserverFromDollCollection(this);
        }

        #endregion
	}
}
