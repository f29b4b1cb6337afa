/*
 * Routes gestures for the main game by the top of a stack of GUI states. The map, shop, build
 * mode, doll choice and popups each handle taps, drags and pinches in their own way. SetGUIState
 * pushes a state when a screen opens and ReturnGUIState pops it when it closes, so the calls must
 * pair up. The motivation system is told the GUI is active on each push and inactive once the
 * stack empties. lockTouchInput drops every gesture, and lockToTarget limits plain taps to the
 * chosen trigger object.
 */
using UnityEngine;
using System.Collections;
using Zendanor;
using Zendanor.Core;
using Zendanor.DollShop;
using Zendanor.Debugging;

using System.Collections.Generic;
using CytaVan.Core;

namespace Zendanor
{
	public class InputLogic : InputLogicBase
	{
		public enum GUIStateEnum
		{
			NONE,
			SHOP,
			BUILD,
			MAP_POPUP,
			TASK_POPUP,
			BUBBLE,
			DOLL_CHOOSE
		};
		
		private const string TAP_EVENT_NAME = "OnTapEvent";
		private const string DOUBLE_TAP_EVENT_NAME = "OnDoubleTapEvent";
		private const string LONG_TAP_EVENT_NAME = "OnLongTapEvent";
		private const string DRAG_EVENT_NAME = "OnDragEvent";
		private const string SWIPE_EVENT_NAME = "OnSwipeEvent";
		private const string ZOOM_EVENT_NAME = "OnZoomEvent";
		
		private InputData start_drag;
		/// <summary>
		/// The top entry is the current screen; an empty stack reads as NONE.
		/// </summary>
		private Stack<GUIStateEnum> stateStack; 
		/// <summary>
		/// Height step passed to ChangeHeight by DownCameraStep and UpCameraStep.
		/// </summary>
		private float deltaZoomCamera = 50f;

		private void Awake()
		{
			stateStack = new Stack<GUIStateEnum>();
			// NONE is pushed as the base entry, so one extra ReturnGUIState empties the stack, and
			// GetGUIState still reports NONE afterwards.
			SetGUIState(GUIStateEnum.NONE);
			_oldGuiState = GUIStateEnum.NONE;
		}

		private GUIStateEnum _guiState;
		private GUIStateEnum _oldGuiState;
		
		public GUIStateEnum GetGUIState()
		{
			if(stateStack.Count > 0)
			{
				return stateStack.Peek();
			}
			else
			{
				return GUIStateEnum.NONE;
			}
		}

		public void ShowStackCount()
		{
			MonoLog.Log (MonoLog.Channel.UI, "stack " + stateStack.Count);
		}
		
		/// <summary>
		/// Pops the closed state and keeps it in _oldGuiState. Example: stack [NONE, SHOP] pops
		/// SHOP and leaves one entry, so nothing is reported; a second call pops NONE, empties the
		/// stack and reports the GUI inactive, as does any call on an empty stack.
		/// </summary>
		public GUIStateEnum ReturnGUIState()
		{
			if(stateStack.Count > 0)
			{
				_oldGuiState = stateStack.Pop();
				if(stateStack.Count == 0 && MainGameFacade.Instance != null)
					MonoSingleton<MotivationSystem>.Instance.CheckGUIActivity(true);
				return _oldGuiState;
			}

			if(MainGameFacade.Instance != null)
				MonoSingleton<MotivationSystem>.Instance.CheckGUIActivity(true);

			return GUIStateEnum.NONE;
		}
		
		public void SetGUIState(GUIStateEnum _state)
		{
			// Duplicates are allowed; pushing SHOP twice needs two pops to leave it.
			stateStack.Push(_state);

			if(MainGameFacade.Instance != null)
				MonoSingleton<MotivationSystem>.Instance.CheckGUIActivity(false);
		}
		
		private void DownCameraStep()
		{
			MainGameFacade.Instance.MapCameraController.ChangeHeight(-deltaZoomCamera, true);
		}
		
		private void UpCameraStep()
		{
			MainGameFacade.Instance.MapCameraController.ChangeHeight(deltaZoomCamera, true);
		}
		


		/// <summary>
		/// Handles taps on GUI-layer colliders; either lock flag blocks it entirely.
		/// </summary>
		public override 	void OnDirectTapRedirect(InputData eventData)
		{
			if (!this.lockTouchInput && !this.lockToTarget)
			{
				switch (this.GetGUIState())
				{
					case GUIStateEnum.BUILD:
						// In build mode, a GUI tap on anything not tagged BuildDialog cancels the
						// build menu.
						if (!eventData.Obj.CompareTag("BuildDialog"))
						{
							MainGameFacade.Instance.BuildModeController.OnBtnBuildMenuCancel();
						}
						break;
					case GUIStateEnum.DOLL_CHOOSE:
						MainGameFacade.Instance.GuiMainController.TapEventOnDollChoose(eventData.Obj, eventData.Pos);
						break;
					case GUIStateEnum.SHOP:
						MainGameFacade.Instance.ShopController.TapEvent(eventData.Obj, eventData.Pos);
						break;
					default:
						// For the remaining states the topmost popup decides: task popups and
						// daily task popups receive the tap, and any other popup, or no popup,
						// ignores it.
						PopUpController controller = MonoSingleton<PopUpManager>.Instance.TopPopUpController;
						if (controller == null)
						{
							break;
						}
						if (controller is TaskPopupController)
						{
							Debug.Log("OnDirectTapRedirect for Tasks :: eventData = " + eventData);
							// GUI objects whose name starts with btn, in any case, are not
							// forwarded to the task popup.
							if (eventData.GUIClicked && eventData.Obj.name.ToLower().StartsWith("btn"))
							{
								break;
							}
							(controller as TaskPopupController).TapEvent(eventData.Obj, eventData.Pos);
						}
						else if (controller is DailyTaskPopupController)
						{
							(controller as DailyTaskPopupController).TapEvent(eventData.Obj, eventData.Pos);
						}
						break;
				}
				return;
			}
		}

		public override void OnTapRedirect(InputData eventData)
		{
			if(lockTouchInput) return;

			// Under a target lock, the GUI state is not consulted and only a tap on triggerObject
			// is broadcast.
			if(!lockToTarget)
			{
				switch(GetGUIState())
				{
				case GUIStateEnum.NONE:
					if(eventData.Obj != null)
					{

							// On the bare map, a tapped object receives OnTapEvent, except one
							// named Terrain, whose tap goes to the map camera instead; objects
							// tagged build only log an exception.
							if(eventData.Obj.tag != "build")
							{
								if(eventData.Obj.name != "Terrain")
								{
									eventData.Obj.BroadcastMessage(TAP_EVENT_NAME, eventData, SendMessageOptions.DontRequireReceiver);
								}
								else
								{
									MainGameFacade.Instance.MapCameraController.gameObject.BroadcastMessage(TAP_EVENT_NAME, eventData, SendMessageOptions.DontRequireReceiver);
								}
							}
							else
							{
								Debug.LogException(new System.Exception("ussupported"));
							}

					}
					break;
				case GUIStateEnum.SHOP:
					MainGameFacade.Instance.ShopController.TapEvent(eventData.Obj, eventData.Pos);
					break;
				case GUIStateEnum.BUILD:
						MainGameFacade.Instance.BuildModeController.TapEvent(eventData.Obj, eventData.Pos);
						break;
				}
			}
			else
			{
				if(triggerObject == eventData.Obj)
				{
					triggerObject.BroadcastMessage(TAP_EVENT_NAME, eventData, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		public override void OnSwipeRedirect(InputData eventData)
		{
			if(lockTouchInput) return;
			
			if(lockToTarget) return;

			if(eventData.Obj)
			{
				eventData.Obj.BroadcastMessage(SWIPE_EVENT_NAME, eventData, SendMessageOptions.DontRequireReceiver);
			}
		}

		public override void OnDragRedirect(InputData eventData)
		{
			if(lockTouchInput) return;
			
			if(lockToTarget) return;
			
			// Drags are handled only in NONE, BUILD, SHOP and DOLL_CHOOSE; in other states they
			// are dropped.
			switch(GetGUIState())
			{
				case GUIStateEnum.NONE:
					MainGameFacade.Instance.MapCameraController.gameObject.BroadcastMessage(DRAG_EVENT_NAME, eventData, SendMessageOptions.DontRequireReceiver);
					break;
				case GUIStateEnum.BUILD:
					
					switch(eventData.State)
					{
						case InputData.State_description.START:
							// Build drags use StartObj, the object under the finger when the drag
							// began, so moving over other objects does not change which one is
							// dragged.
							MainGameFacade.Instance.BuildModeController.StartDrag(eventData.StartObj, eventData.Pos);
							break;
						case InputData.State_description.MOVE:
							MainGameFacade.Instance.BuildModeController.MoveDragObject(eventData.StartObj, eventData.Pos);
							break;
						case InputData.State_description.END:
							MainGameFacade.Instance.BuildModeController.StopDrag();
							break;
					}
					break;
				case GUIStateEnum.SHOP:
					switch(eventData.State)
					{
						case InputData.State_description.START:
							// Shop drags pass only screen positions.
							MainGameFacade.Instance.ShopController.StartDragItemOnShop(eventData.Pos);
							break;
						case InputData.State_description.MOVE:
							MainGameFacade.Instance.ShopController.DragItemOnShop(eventData.Pos);
							break;
						case InputData.State_description.END:
							MainGameFacade.Instance.ShopController.StopDragItemOnShop(eventData.Pos);
							break;
					}
					break;

				case GUIStateEnum.DOLL_CHOOSE:
					switch(eventData.State)
					{
						case InputData.State_description.START:
						// Doll choice reacts only to a drag's start; MOVE and END are dropped.
						MainGameFacade.Instance.GuiMainController.OnDrugOnDollChoose(eventData);
						break;
					}
					break;
				}
		}
		
		public override void OnDoubleTapRedirect(InputData eventData)
		{
			if(lockTouchInput) return;
			
			if(lockToTarget) return;

			// A double tap is dropped only when TASK_POPUP is on top.
			if(GetGUIState() == GUIStateEnum.TASK_POPUP) return;
			
			if(eventData.Obj)
			{
				eventData.Obj.BroadcastMessage(DOUBLE_TAP_EVENT_NAME, eventData, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		public override void OnLongTapRedirect(InputData eventData)
		{
			if(lockTouchInput) return;
			
			if(lockToTarget) return;
			
			if(eventData.Obj)
			{
				eventData.Obj.BroadcastMessage(LONG_TAP_EVENT_NAME, eventData, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		public override void OnPinchRedirect(ZoomData event_zoom)
		{
			if(lockTouchInput) return;
			
			if(lockToTarget) return;
			
			switch(GetGUIState())
			{
			case GUIStateEnum.NONE:
				// Pinches zoom the map only in NONE; Delta is negated, so a pinch with Delta 10
				// calls ChangeHeight with -10.
				MainGameFacade.Instance.MapCameraController.ChangeHeight(-event_zoom.Delta, true);
				break;
			}	
			
		}
		
	}
}
