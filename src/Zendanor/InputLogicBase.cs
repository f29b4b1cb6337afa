/*
 * Shared base for the gesture routers. It keeps the touch-lock flags the subclasses check and
 * declares the redirect methods InputController calls. GUI locking enables or disables every 2D
 * Toolkit UI item under the object tagged GUI and under InsideDataController's GUICommon, and can
 * keep one chosen item usable. A tutorial shadow prefab is created once under GUICommon and can be
 * pointed at an object. LockAll applies touch, GUI and Android back-button locking in one call.
 */
using UnityEngine;
using Zendanor.Core;
using Zendanor.Debugging;
using CytaVan.Core;

namespace Zendanor
{
	public abstract class InputLogicBase : MonoBehaviour
    {
        protected GameObject GUIFull;
        protected Component[] colliders;
        protected Component[] UIitems;
        
        /// <summary>
        /// While lockToTarget is set, this is the only object whose plain taps are passed on.
        /// </summary>
        protected GameObject triggerObject = null;
        protected bool lockTouchInput = false;
        protected bool lockToTarget = false;
        
        /// <summary>
        /// lockedGUI records the last LockAllGUI state; lockedGUITarget and UItarget mark the one
        /// item left usable.
        /// </summary>
        private bool lockedGUI = false;
        private bool lockedGUITarget = false;
        private tk2dUIItem UItarget = null;
        
        protected GameObject shadowPlate;
        
        private CytaVan.Utils.GUIAndroidBackButtonHandler backButtonAndroid;
		 
		 /// <summary>
		 /// Creates the plate only if none exists; a later call, or one after SetShadowObject,
		 /// keeps the existing plate and its depth.
		 /// </summary>
		 public void SetShadow()
		    {
		        Object shadowPrefab = Resources.Load("Prefabs/GUI/Tutorial/prf_ShadowTutorial");
		        if(shadowPlate == null)
		        {
		            shadowPlate = Instantiate(shadowPrefab) as GameObject;
		            shadowPlate.transform.parent = MonoSingleton<InsideDataController>.Instance.GUICommon.transform;
		            shadowPlate.transform.localPosition = new Vector3(0.0f,0.0f,-300);
		        }
		    }
		        
		    public void DropShadow()
		    {
		        // The field is not cleared, but after the destroy completes, Unity's null check
		        // lets the next SetShadow treat the plate as missing.
		        if(shadowPlate != null) 
		        {
		            Debug.Log("destroy shadow 2");
		            Destroy(shadowPlate);
		        }
		    }
		    
		    public void SetShadowObject(GameObject obj)
		    {
		        Object shadowPrefab = Resources.Load("Prefabs/GUI/Tutorial/prf_ShadowTutorial");
		        if(shadowPlate == null)
		        {
		            shadowPlate = Instantiate(shadowPrefab) as GameObject;
		            shadowPlate.transform.parent = MonoSingleton<InsideDataController>.Instance.GUICommon.transform;
		            // The depth is -990 here and -300 in SetShadow; whichever call creates the
		            // plate sets its position.
		            shadowPlate.transform.localPosition = new Vector3(0.0f,0.0f,-990);
		        }
		        
		        shadowPlate.GetComponent<ShadowPlate>().SetActiveObject(obj);
		    }
		    
        /// <summary>
        /// Example: with a target lock on item A and no full lock, A gives false and any other item
        /// gives true; a full lock gives true for every item.
        /// </summary>
        public bool IsElementLocked(tk2dUIItem element)
        {
            if (this.GetLockGUIState())
            {
                return true;
            }
            return (this.GetLockGUIExceptState() && (element != this.GetLockGUIExceptObject()));
        }

	    public bool GetLockGUIState()
	    {
	        return this.lockedGUI;
	    }
	    
	    public bool GetLockGUIExceptState()
	    {
	        return this.lockedGUITarget;
	    }
	    
	    public tk2dUIItem GetLockGUIExceptObject()
	    {
	        return this.UItarget;
	    }
	    
		public virtual void LockAllTouches(bool state)
		{
			lockTouchInput = state;
		}
        public virtual bool GetLockState()
        {
            return this.lockTouchInput;
        }
        
        public abstract 	void OnDirectTapRedirect(InputData eventData);
        
		public abstract 	void OnTapRedirect(InputData event_data);
		public abstract 	void OnSwipeRedirect(InputData event_data);
		public abstract 	void OnDragRedirect(InputData event_data);
		public abstract 	void OnDoubleTapRedirect(InputData event_data);
		public abstract 	void OnLongTapRedirect(InputData event_data);
		public abstract 	void OnPinchRedirect(ZoomData event_zoom);
		
		public void LockAll(bool state)
		{
			LockAllTouches(state);
			LockAllGUI(state);
			LockAndroidBackButton(state);
		}
		
		public void LockAndroidBackButton(bool toLock)
		{
			if (backButtonAndroid == null)
			{
				backButtonAndroid = FindObjectOfType<CytaVan.Utils.GUIAndroidBackButtonHandler>();
			}
			
			// The handler is found once and cached, and later calls reuse it.
			backButtonAndroid.isExitLocked = toLock;
		}
		
		public void LockAllMapInputExceptTarget(GameObject target)
		{
			triggerObject = target;
			lockToTarget = true;
		}
		
		public void DropTriggerObject()
		{
			triggerObject = null;
			lockToTarget = false;
		}
        
		/// <summary>
		/// Both GUI roots are looked up again on every call, so items created since the last call
		/// are covered too.
		/// </summary>
		public void LockAllGUI(bool state)
		{
			GUIFull = GameObject.FindGameObjectWithTag("GUI");
			
			if(GUIFull != null)
			{
				UIitems = GUIFull.GetComponentsInChildren<tk2dUIItem>();
				
				foreach(tk2dUIItem element in UIitems)
				{
					{
						// Locking disables every item; unlocking enables them, but while a target
						// lock is active only UItarget comes back on.
						element.enabled = (!state);
						
						if(!state)
						{
							if((lockedGUITarget)&&(UItarget != null))
							{
								element.enabled = (UItarget == element);
							}
						}
					}
				}
			}
			
			if(MonoSingleton<InsideDataController>.Instance.GUICommon != null)
			{
				UIitems = MonoSingleton<InsideDataController>.Instance.GUICommon.GetComponentsInChildren<tk2dUIItem>();
			}
			
			// If GUICommon is missing, UIitems still holds the items from the GUI-tagged root, and
			// the error is logged only when neither root supplied items.
			if(UIitems != null)
			{
				foreach(tk2dUIItem element in UIitems)
				{
					element.enabled = (!state);
					
					if(!state)
					{
						if((lockedGUITarget)&&(UItarget != null))
						{
							element.enabled = (UItarget == element);
						}
					}
				}
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "InputLogicBase :: UIitem is NULL.");
			}
			
			// Recorded after the loops; LockGUIExceptTarget and DropGUITarget read it and leave
			// items alone while a full lock is on.
			lockedGUI = state;
		}
		
		/// <summary>
		/// Under a full lock, only the target is recorded, and it becomes the single item enabled
		/// when LockAllGUI(false) runs.
		/// </summary>
		public void LockGUIExceptTarget(tk2dUIItem item)
		{
			UItarget = item;
			lockedGUITarget = true;
			
			if(!this.lockedGUI)
			{
				GUIFull = GameObject.FindGameObjectWithTag("GUI");
				
				if(GUIFull != null)
				{
					UIitems = GUIFull.GetComponentsInChildren<tk2dUIItem>();
					foreach(tk2dUIItem element in UIitems)
					{
						element.enabled = (element == item);
					}
				}
				
				UIitems = MonoSingleton<InsideDataController>.Instance.GUICommon.GetComponentsInChildren<tk2dUIItem>();
				
				foreach(tk2dUIItem element in UIitems)
				{
					element.enabled = (element == item);
				}
			}
		}
		
		public void DropGUITarget()
		{
			if(!this.lockedGUI)
			{
				GUIFull = GameObject.FindGameObjectWithTag("GUI");
				if(GUIFull != null)
				{
					UIitems = GUIFull.GetComponentsInChildren<tk2dUIItem>();
					foreach(tk2dUIItem element in UIitems)
					{
						element.enabled = true;
					}
				}
				
				UIitems = MonoSingleton<InsideDataController>.Instance.GUICommon.GetComponentsInChildren<tk2dUIItem>();
				
				foreach(tk2dUIItem element in UIitems)
				{
					element.enabled = true;
				}
			}
			
			// Releases the shadow's highlighted object if a shadow exists, but keeps the plate
			// itself.
			if(shadowPlate != null) shadowPlate.GetComponent<ShadowPlate>().SetDisableObject();
			
			lockedGUITarget = false;
			UItarget = null;
		}
        
    }
}
