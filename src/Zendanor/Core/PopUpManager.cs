/*
 * Keeps track of pop-up windows as parallel stacks of window type and argument, creates the window
 * objects through a factory, and parents them under a shared base object. A normally shown window
 * goes on the main stack. A window shown over another also goes on the over stack and disables the
 * window beneath it. Queued windows wait on the next stacks, and hidden windows kept for reuse
 * wait on the inactive stack. Closing a window calls OnClosePopUp, which pops the main stack and
 * lets ShowNextStackPopup choose what appears next. Awake must run before any public method,
 * because it creates the stacks.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using CytaVan.Core;
using Zendanor.Debugging;
using Zendanor.UICommon;

namespace Zendanor.Core
{
    public sealed class PopUpManager : MonoSingleton<PopUpManager>
    {
        /// <summary>
        /// Name of the scene object that new windows are parented under.
        /// </summary>
        static string BASE_OBJECT_NAME = "prf_GUICommon";

        /// <summary>
        /// Shared factory, fetched once when the class is first used.
        /// </summary>
        private static PopUpFactory _popUpFactory = PopUpFactory.Instance;
        private Transform _baseTransform = null;
        /// <summary>
        /// Main stack: every type push has a matching args push on _popUpArgsStack, and the two are
        /// popped together.
        /// </summary>
        private Stack<Type> _popUpTypeStack = null;
        private Stack<object> _popUpArgsStack = null;
        /// <summary>
        /// Types shown over another window; each of these entries is also on the main stack.
        /// </summary>
        private Stack<Type> _overPopUpTypeStack = null;
        private Stack<object> _overPopUpArgsStack = null;
        /// <summary>
        /// Queued windows: the three next stacks are pushed and popped in step, so the most
        /// recently queued window is shown first.
        /// </summary>
        private Stack<Type> _nextPopUpTypeStack = null;
        private Stack<object> _nextPopUpArgsStack = null;
        private Stack<bool> _nextPopUpIsOverStack = null;
        /// <summary>
        /// Created lazily by DisactivatePopUp, so it may be null.
        /// </summary>
        private Stack<PopUpController> _popUpInactiveStack = null;

        private PopUpController _topPopUpController;

        public PopUpController TopPopUpController
        {
            get
            {
                // Looks up the scene object for the top type on every read and returns null when
                // nothing is stacked; FindObjectOfType can also return null if no such object is
                // active.
                if (_popUpTypeStack != null && _popUpTypeStack.Count > 0)
                {
                    _topPopUpController = FindObjectOfType(_popUpTypeStack.Peek()) as PopUpController;
                }
                else
                {
                    return null;
                }

                return _topPopUpController;
            }
        }

        #region MonoBehaviour :: Life Cycle

        void Awake()
        {
            OnCreate();
        }

        #endregion

        #region DataController :: EventHandlers

        protected void OnCreate()
        {
            // The inactive stack is not created here.
            _popUpTypeStack = new Stack<Type>();
            _popUpArgsStack = new Stack<object>();
            _overPopUpTypeStack = new Stack<Type>();
            _overPopUpArgsStack = new Stack<object>();
            _nextPopUpTypeStack = new Stack<Type>();
            _nextPopUpArgsStack = new Stack<object>();
            _nextPopUpIsOverStack = new Stack<bool>();

            GameObject gobj = GameObject.Find(BASE_OBJECT_NAME);
            if (gobj != null)
            {
                _baseTransform = gobj.transform;
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.UI, "Cann't find base popup object");
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Records a window without creating it; it appears later, when the entries above it close
        /// and ShowNextStackPopup reaches it.
        /// </summary>
        public void AddPopUpToStack<T>(object args = null) where T : PopUpController
        {
            AddPopUpToStack(typeof(T), args);
        }

        public void AddPopUpToStack(Type typeController, object args = null)
        {
            _popUpTypeStack.Push(typeController);
            _popUpArgsStack.Push(args);
        }

        public void ShowPopUp<T>(object args = null) where T : PopUpController
        {
            ShowPopUp(typeof(T), args);
        }

        public void ShowPopUp(Type typeController, object args = null)
        {
            // While the input logic reports a GUI state other than NULL, only subclasses of
            // GameShopPopController pass, and IsSubclassOf is false for that type itself. The
            // doll-choose state is cleared and the window goes through; any other state drops the
            // request with a warning and pushes nothing.
            InputLogicBase il = InsideDataController.Instance.InputLogic;
            if (il is InputLogic)
            {
                InputLogic.GUIStateEnum guiStateEnum = ((InputLogic)il).GetGUIState();
                if (guiStateEnum != InputLogic.GUIStateEnum.NONE && !typeController.IsSubclassOf(typeof(GameShopPopController)))
                {
                    if (guiStateEnum == InputLogic.GUIStateEnum.DOLL_CHOOSE)
                    {
                        MainGameFacade.Instance.GuiMainController.IsChooseDollShown = false;
                    }
                    else
                    {
                        Debug.LogWarning("ShowPopUp is locked. GUI state is " + ((InputLogic)il).GetGUIState() + ", controller " + typeController);
                        return;
                    }
                }
            }

            // Entries are pushed only when the factory returns a prefab, so a failed load leaves
            // the stacks untouched.
            GameObject gPopUp = _popUpFactory.CreatePopUp(typeController);
            if (gPopUp != null)
            {
                _popUpTypeStack.Push(typeController);
                _popUpArgsStack.Push(args);

                GameObject newGO = Instantiate(gPopUp) as GameObject;
                PopUpController popUpController = newGO.GetComponent<PopUpController>();
                popUpController.Args = args;
                popUpController.Manager = this;

                // If the base object was not found, _baseTransform is null and the window is
                // placed at the scene root.
                newGO.transform.parent = _baseTransform;
                newGO.transform.localScale = Vector3.one;
                // Depth grows with stack size, so later windows sit in front: with one entry z is
                // -60 - 5 = -65, and with three it is -75.
                newGO.transform.localPosition = Vector3.back * 60f + Vector3.back * 5f * _popUpTypeStack.Count;
            }
            else
            {
                Debug.LogWarning(string.Format("Cann't load popUp for type<{0}>", typeController.Name));
            }
        }


        public bool ShowPopUpOver<T>(object args = null) where T : PopUpController
        {
            return ShowPopUpOver(typeof(T), args);
        }

        public bool ShowPopUpOver(Type type, object args = null)
        {
            // An over window needs a window beneath it; with an empty main stack nothing is shown
            // and false is returned.
            if (_popUpTypeStack == null || _popUpTypeStack.Count < 1)
            {
                return false;
            }

            // Showing the same over window twice acts as a toggle: the existing one is closed and
            // false is returned.
            if (_overPopUpTypeStack.Count > 0 && _overPopUpTypeStack.Peek().Equals(type))
            {
                PopUpController pc = (PopUpController)FindObjectOfType(_overPopUpTypeStack.Peek());
                pc.OnClose();
                return false;
            }

            PopUpController controller = (PopUpController)FindObjectOfType(_popUpTypeStack.Peek());
            if (controller == null)
            {
                return false;
            }
            _overPopUpTypeStack.Push(type);
            _overPopUpArgsStack.Push(args);
            // The window beneath is disabled, not closed; ShowNextStackPopup re-enables it after
            // the over window's entry has been popped.
            controller.SetEnable(false);
            int countBefore = _popUpTypeStack.Count;
            ShowPopUp(type, args);
            if (_popUpTypeStack.Count == countBefore)
            {
                _overPopUpTypeStack.Pop();
                _overPopUpArgsStack.Pop();
                controller.SetEnable(true);
                return false;
            }
            return true;
        }

        public void ShowNextPopUp<T>(object args = null, bool isOver = false) where T : PopUpController
        {
            ShowNextPopUp(typeof(T), args, isOver);
        }

        /// <summary>
        /// Queues a window without showing it; it appears at the next OnClosePopUp or
        /// ShowNextStackPopup call.
        /// </summary>
        public void ShowNextPopUp(Type type, object args = null, bool isOver = false)
        {
            _nextPopUpTypeStack.Push(type);
            _nextPopUpArgsStack.Push(args);
            _nextPopUpIsOverStack.Push(isOver);
        }

        /// <summary>
        /// Keeps the controller for later reuse instead of destroying it.
        /// </summary>
        public void DisactivatePopUp(PopUpController controller)
        {
			if (_popUpInactiveStack == null) {
				_popUpInactiveStack = new Stack<PopUpController> ();
			}
			_popUpInactiveStack.Push (controller);

            controller.OnDisactivate();
        }

        public bool ActivatePopUpIfExists()
        {
			if ((_popUpInactiveStack != null) && (_popUpInactiveStack.Count > 0)) {
				PopUpController controller = _popUpInactiveStack.Peek ();
				// Reactivates only when the newest inactive controller's type matches the top of
				// the main stack.
				if (_popUpTypeStack.Count > 0 && controller.GetType().Equals(_popUpTypeStack.Peek())) {
					_popUpInactiveStack.Pop ();
					controller.gameObject.SetActive (true);
					controller.OnShow ();
					return true;
				}
            }

			return false;
        }

        public void OnClosePopUp()
        {
            if (_popUpTypeStack.Count <= 0) 
            { 
                Debug.LogWarning("ERROR! OnClosePopUp failed: _popUpTypeStack is empty!"); 
                return; 
            }
            try
            {
                // Popping first is what lets ShowNextStackPopup see the window underneath.
                _popUpTypeStack.Pop();
                _popUpArgsStack.Pop();
            }
            catch (Exception ex)
            {
                Debug.LogError("OnClosePopUp :: _popUpTypeStack " + _popUpTypeStack + "\n" + ex.ToString());
            }

            ShowNextStackPopup();
        }

        public void ShowNextStackPopup()
        {
            // Order of choice: a queued window first, then re-enabling the window under a closing
            // over window, then reactivating a matching inactive window, and otherwise recreating
            // the top entry.
            if (_popUpTypeStack.Count > 0 || _nextPopUpTypeStack.Count > 0)
            {
                if (_nextPopUpTypeStack.Count > 0)
                {
                    // isOver is popped before the type and args, which keeps all three next stacks
                    // in step.
                    if (!_nextPopUpIsOverStack.Pop())
                    {
                        ShowPopUp(_nextPopUpTypeStack.Pop(), _nextPopUpArgsStack.Pop());
                    }
                    else
                    {
                        ShowPopUpOver(_nextPopUpTypeStack.Pop(), _nextPopUpArgsStack.Pop());
                    }
                }
				else if (_overPopUpTypeStack.Count > 0) {
					_overPopUpTypeStack.Pop ();
					_overPopUpArgsStack.Pop ();
					PopUpController controller = (PopUpController)FindObjectOfType (_popUpTypeStack.Peek ());
					controller.SetEnable (true);
				} else {
					if ((_popUpInactiveStack != null) && (_popUpInactiveStack.Count > 0)) {
						PopUpController controller = _popUpInactiveStack.Peek ();
						if (controller.GetType().Equals(_popUpTypeStack.Peek())) {
							_popUpInactiveStack.Pop ();
							controller.gameObject.SetActive (true);
							controller.OnShow ();
							return;
						}
					}

					// ShowPopUp pushes this entry back, so the stack depth stays the same and the
					// window is instantiated again with its stored args.
					Type type = _popUpTypeStack.Pop ();
					object args = _popUpArgsStack.Pop ();
					ShowPopUp (type, args);
				}
            }
        }

        public void CloseAll()
        {
            ClearAll(false);
        }

        public void ClearAll(bool clearInactive = false)
        {
            _overPopUpTypeStack.Clear();
            _overPopUpArgsStack.Clear();

            _nextPopUpTypeStack.Clear();
            _nextPopUpArgsStack.Clear();
            _nextPopUpIsOverStack.Clear();

            if (_popUpTypeStack != null)
            {
                if (_popUpTypeStack.Count > 0)
                {
                    // OnHide is called only on windows that are found and enabled.
                    foreach (Type type in _popUpTypeStack)
                    {
                        
                        PopUpController controller = (PopUpController)FindObjectOfType(type);
                        if (controller != null && controller.IsEnabled())
                        {
                            controller.OnHide();
                        }
                    }
                }

                _popUpTypeStack.Clear();
                _popUpArgsStack.Clear();
            }

            if (_popUpInactiveStack != null)
            {
				// With clearInactive the kept windows are destroyed. Otherwise they survive, and
				// their types go back on the main stack with null args so ActivatePopUpIfExists
				// can still match them.
				if (clearInactive) {
					while (_popUpInactiveStack.Count > 0) {
						Destroy (_popUpInactiveStack.Pop ().gameObject);
					}
					_popUpInactiveStack.Clear ();
				} else {
					// ToArray lists the newest first, so pushing in that order leaves the oldest
					// inactive type on top of the main stack.
					PopUpController[] arrInactive = _popUpInactiveStack.ToArray();
					for(int i = 0; i < _popUpInactiveStack.Count; i++) {
						Debug.Log("PopUpManager :: Clear, adding inactive popup type " + arrInactive[i].GetType());
						_popUpTypeStack.Push(arrInactive[i].GetType());
						_popUpArgsStack.Push(null);
					}
				}
            }

            StartCoroutine("Anti");
        }

        IEnumerator Anti()
        {
            int attempts = 0;
            while (_popUpTypeStack == null || _popUpTypeStack.Count < 1)
            {
                yield return new WaitForSeconds(Time.timeScale * 0.5f);
                if (++attempts > 7) break;
            }
        }

		#endregion
    }
}
