/*
 * Drives the build shop panel: it builds a scrolling list of shop plates from the active puzzles'
 * elements, slides the panel in and out with HOTween, and turns taps and drags on a plate into a
 * map placement handed to BuildModeController. LoadShopItemsData rebuilds itemList and
 * itemsPuzzleLists only when the set of active puzzle ids changes or a reload is forced, and
 * FillScrollView then lays the plates out in that order. ShopPanelState is the hub: assigning
 * OPENING or CLOSING starts the slide, and the tween's final callback assigns OPEN or CLOSE, which
 * either scrolls to ObjectGoTO or resets the panel. The drag state (draggedItemGO,
 * draggedItemName, beginDragFromShop, shopObjectOnField) is shared by TapEvent, CreateDraggedGO,
 * DragItemOnShop and StopDragItemOnShop.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using CytaVan.Core;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Zendanor.Core;
using Zendanor;
using Holoville.HOTween.Plugins;


namespace Zendanor.BuildShop
{
	/// <summary>
	/// Awake and OnDestroy add and remove this object as a PlayerLevelManager client, so level
	/// calls reach it only while the object exists.
	/// </summary>
	public class ShopController:MonoBehaviour, ILevelUpClient
	{
		private const float DISTANCE_UICameraToShopLayout	= 100.0f;
		private const float ShopItemXOffset					= 100.0f;
		private const float shopColliderSize				= 1f;

		/// <summary>
		/// NONE is only the initial value, and Start moves it to CLOSE. OPENING and CLOSING last
		/// while the slide tween runs, and these two are what IsShopAnimating reports.
		/// </summary>
		private enum ShopPanelStateEnum
		{
			NONE,
			CLOSE,
			OPEN,
			OPENING,
			CLOSING
		}

		#region EDITOR EDITABLE VARIABLES

		/// <summary>
		/// Local x positions of the layout, scaled in Start by ScreenUtils.scaleX. The closed
		/// position uses at least 1 as its factor, so a scale below 1 never shrinks it.
		/// </summary>
		private float SHOP_POSITION_CLOSED;
		private float SHOP_POSITION_OPENED;

		/// <summary>
		/// Only its local x is read, once in Start, to derive SHOP_POSITION_CLOSED.
		/// </summary>
		[SerializeField]
		private UnityEngine.Transform HiddenShopPosition;

		#endregion
		
		[SerializeField]
		private ShopView _view;

		private Camera	UICamera	= null;
		private UnityEngine.Object ShopItemPrefab = null;

		private Transform ContentScrollView;
		private float distToCamera = 0f;

		/// <summary>
		/// imageName of the item the shop should scroll to. In tutorial it is also the only item a
		/// tap may pick. An empty string means no target, and it is cleared once an item leaves the
		/// shop.
		/// </summary>
		private string ObjectGoTO;
		/// <summary>
		/// Price of the last item picked by CreateDraggedGO. It stays 1 until a pick happens.
		/// </summary>
		private int _objectPrice = 1;
		/// <summary>
		/// Puzzle set and element ids of the picked item, -1 until CreateDraggedGO sets them.
		/// TapEvent and OnBuild pass them on to the puzzle manager.
		/// </summary>
		private int _puzzleId = -1;
		private int _elementId = -1;
		private int GUILayerId = -1;
		public int ObjectPrice { get { return _objectPrice; } }
		private int DraggedPuzzleSetId
		{
			get { return _puzzleId; }
			set { _puzzleId = value; }
		}
		private int DraggedPuzzleElementId
		{
			get { return _elementId; }
			set { _elementId = value; }
		}

		/// <summary>
		/// Flat list of all shop items in plate order. Its indices are the positions
		/// TryGetShopObject returns and OnGoToElement scrolls to.
		/// </summary>
		private List< ShopItem > itemList = null;
		/// <summary>
		/// Maps imageName to its ShopItem. Entries are only added when the key is absent and are
		/// never removed, so after a reload the first item stored for a name stays.
		/// </summary>
		private Dictionary< string, ShopItem > itemsIDDict = null;
		/// <summary>
		/// One list per active puzzle, in GetActivePuzzlesList order. FillScrollView walks these
		/// lists, not itemList, to number the plates.
		/// </summary>
		private List< ShopItem >[] itemsPuzzleLists = null;

		/// <summary>
		/// Screen point where the current pick began. It is not updated during the gesture, so
		/// DragItemOnShop's direction test always compares against the pick point.
		/// </summary>
		private Vector2 oldDragPos;
		/// <summary>
		/// True once the drag has been handed to BuildModeController. From then on, moves and the
		/// release go to that controller instead of the shop copy.
		/// </summary>
		private bool shopObjectOnField = false;
		/// <summary>
		/// Set when an item is picked and cleared on hand-over or release. DragItemOnShop requires
		/// it before handing the item over.
		/// </summary>
		private bool beginDragFromShop = false;
		private GameObject draggedItemGO = null;
		private string draggedItemName;
		private ShopItem draggedItem = null;

		/// <summary>
		/// Set only by SetTutorialState. While true, picks are limited to ObjectGoTO, scrolling
		/// stays off after a scroll-to, an arrow is shown, and taps left of the shop do not close
		/// it.
		/// </summary>
		private bool isTutorial = false;
		/// <summary>
		/// Keeps oldArrowPos at the arrow's first shown position, so later ShowArrow calls don't
		/// overwrite it.
		/// </summary>
		private bool showedArrow = false;
		private Transform arrowT = null;
		private Vector3 oldArrowPos;

		/// <summary>
		/// Records that the scroll area was turned off for a leftward pull, so
		/// ActivateScrollView(false) runs only once per pull.
		/// </summary>
		private bool allowSwipe = false;

		private ShopPanelStateEnum shopPanelState = ShopPanelStateEnum.NONE;
		/// <summary>
		/// Assigning an equal value does nothing. A new value runs OnShopStateChanged at once, so
		/// assigning OPENING or CLOSING immediately starts the slide.
		/// </summary>
		private ShopPanelStateEnum ShopPanelState
		{
			get
			{
				return shopPanelState;
			}

			set
			{
				if (shopPanelState != value)
				{
					shopPanelState = value;
					OnShopStateChanged();
				}
			}
		}
		/// <summary>
		/// Pulse on the plate last scrolled to. It is killed before a new pulse starts and when the
		/// shop closes, so at most one plate pulses.
		/// </summary>
		private Tweener currentPulseAnimation;
		/// <summary>
		/// Slide in flight. AnimateShopPanel kills it before building another, so reversing
		/// mid-slide tweens on from the current position.
		/// </summary>
		private Sequence MoveShopPlateSeq;

		/// <summary>
		/// Active puzzle ids the current list was built from. CheckNeedLoadItemsData compares
		/// against this set to skip needless rebuilds.
		/// </summary>
		private HashSet<int> cachedActivePuzzles;


		private void Awake()
		{
			PlayerLevelManager.Instance.AddClient(this);
		}

		private void OnDestroy()
		{
			PlayerLevelManager.Instance.RemoveClient(this);
		}

		// Use this for initialization
		void Start ()
		{
			_view = GetComponent< ShopView >();
			
			// Plates created by LoadObject are parented under this 'Content' child.
			ContentScrollView = _view.shopPanel1.transform.FindChild("Content");

			allowSwipe		= false;
			isTutorial		= false;
			showedArrow		= false;
			
			ShopItemPrefab = Resources.Load("Prefabs/GUI/prf_ShopItem");
			
			itemsIDDict		= new Dictionary<string, ShopItem>();
			
			UICamera		= MainGameFacade.Instance.UICamera;

			// Distance from the UI camera to the layout. MoveBuildMenu uses it as the depth, so
			// the build menu lands on the layout's plane.
			distToCamera = (_view.layout.transform.position - UICamera.transform.position).magnitude;
			GUILayerId = LayerMask.NameToLayer("GUI");

			float coeff = ScreenUtils.Instance.scaleX;
			SHOP_POSITION_OPENED = _view.layout.transform.localPosition.x * coeff;
			SHOP_POSITION_CLOSED = HiddenShopPosition.localPosition.x * Mathf.Max(1.0f, coeff);

			draggedItemName = string.Empty;
			
			// Load objects for shop ...
			LoadShopItemsData(true);

			ObjectGoTO = "";
			// Moving from NONE to CLOSE runs OnShopOpenedClosed, which snaps the layout to
			// SHOP_POSITION_CLOSED without a slide.
			ShopPanelState = ShopPanelStateEnum.CLOSE;

			MainGameFacade.Instance.BuildModeController.BuildMenu = MainGameFacade.Instance.BuildMenuController.gameObject;
		}

		/// <summary>
		/// Acts only while the shop is fully OPEN. A tap outside closes the shop. A tap on a
		/// pickable plate creates the hidden drag copy, switches the GUI to BUILD, locks input and
		/// flies the camera to the element's decor on the map. The item is handed to
		/// BuildModeController only when the camera move ends, so placement starts at the decor's
		/// map position rather than under the finger.
		/// </summary>
		public void TapEvent( GameObject obj, Vector3 pos )
		{
			if ( ShopPanelState == ShopPanelStateEnum.OPEN )
			{
				// tap outside of shop's tab area - close shop.
				if ( IsOutsideOfShop( pos ) )
				{
					MainGameFacade.Instance.InputLogic.ReturnGUIState();
					CloseShop();
				}
				else
				{
					// if item isn't selected - exit.
					if ( CreateDraggedGO( pos ) == false ) return;

					// Leaves the SHOP state that AnimateShopPanel set on opening before BUILD is
					// entered.
					MainGameFacade.Instance.InputLogic.ReturnGUIState();
					MainGameFacade.Instance.InputLogic.SetGUIState(InputLogic.GUIStateEnum.BUILD);

					// Move camera first, and show dragged item after then.
					Vector3 itemPos = InsideDataController.Instance.PuzzleManager.GetPuzzleFromId( DraggedPuzzleSetId ).GetElementFromId( DraggedPuzzleElementId ).decorOnMap.transform.position;
                    // GUI and touches stay locked for the whole 1-second camera move and are
                    // unlocked first thing in the callback.
                    InsideDataController.Instance.InputLogic.LockAllGUI(true);
                    InsideDataController.Instance.InputLogic.LockAllTouches(true);

					MainGameFacade.Instance.MapCameraController.MoveTo( itemPos, 1.0f, delegate
					{
						InsideDataController.Instance.InputLogic.LockAllGUI(false);
                        InsideDataController.Instance.InputLogic.LockAllTouches(false);

						// The final true marks this tap path. The drag hand-over in DragItemOnShop
						// passes false here.
						MainGameFacade.Instance.BuildModeController.StartDragFromShop( itemPos, draggedItemName, false, DraggedPuzzleSetId, DraggedPuzzleElementId, draggedItemGO.transform.rotation, true );
                        MainGameFacade.Instance.BuildMenuController.Configure(draggedItemName, draggedItem.itemName, draggedItem.price, DraggedPuzzleSetId, DraggedPuzzleElementId);

						ObjectGoTO = "";
						beginDragFromShop = false;
						shopObjectOnField = true;
                        ActivateScrollView( true );
                        allowSwipe = false;
						DestroyObject( draggedItemGO );
						// Move menu after initiation of dragging on build mode controller to make sure all assistants are
						// configured accordingly (most important is to know object size).
						MoveBuildMenu( MainGameFacade.Instance.BuildModeController.camera.WorldToScreenPoint( itemPos + new Vector3( 0.0f, MainGameFacade.Instance.BuildModeController.DraggingAssistant.gameObject.collider.bounds.size.y * 1.0f + 7.0f , 0.0f ) ) );
						// Cleared only after the hand-over, so DragItemOnShop no longer forwards
						// moves for this item.
						draggedItemName = string.Empty;

						InsideDataController.Instance.PuzzleManager.GetPuzzleFromId( DraggedPuzzleSetId ).GetElementFromId( DraggedPuzzleElementId ).ShowEffectSelected();
					});
					// Runs right away, so the panel slides out while the camera is still moving.
					CloseShop();
				}
			}
		}

		public void StartDragItemOnShop( Vector2 pos )
		{
		}

	    /// <summary>
	    /// Maps the tap to a plate through TryGetShopObject. In tutorial, only the plate whose
	    /// imageName equals ObjectGoTO counts. On a hit it instantiates a map item by name, hides
	    /// its model, puts it on the GUI layer at the tap point and records price and puzzle ids.
	    /// With no hit it returns false and leaves all drag state untouched.
	    /// </summary>
	    private bool CreateDraggedGO( Vector2 pos )
		{
			int itemPosition = TryGetShopObject( pos );
			ShopItem clickedShopItem = null;
			if ( itemPosition >= 0)
			{
				if ( ( isTutorial && itemList[ itemPosition ].imageName == ObjectGoTO ) || !isTutorial )
					clickedShopItem = itemList[ itemPosition ];
			}
			
			Debug.Log( "ShopController :: CreateDraggedGO position = " + itemPosition + ", clickedShopItem = " + clickedShopItem );
			if(clickedShopItem == null) return false;

			GameObject itemObject = clickedShopItem.item;

			// The plate model's name is stripped of '(Clone)' to get the name used for
			// InstantiateMapItem and the itemsIDDict lookup.
			string name				= itemObject.name.Replace("(Clone)", string.Empty);
			draggedItemName			= name;
			draggedItemGO			= MainGameFacade.Instance.BuildModeController.InstantiateMapItem(name).gameObject;

			var renderingObj = draggedItemGO.GetComponent<MapDecor>().Model;
			renderingObj.renderer.enabled = false;

			oldDragPos				= pos;
			
			// A puzzle element's own local rotation takes precedence over the plate model's
			// rotation.
			if(clickedShopItem.puzzleElement != null)
				draggedItemGO.transform.rotation	= clickedShopItem.puzzleElement.rotationLocal;
			else
				draggedItemGO.transform.rotation	= itemObject.transform.rotation;

			draggedItemGO.transform.localScale		= itemObject.transform.localScale;
			// Projected 200 units in front of the UI camera, then moved 200 back along world z.
			draggedItemGO.transform.position		= UICamera.ScreenToWorldPoint( new Vector3( pos.x, pos.y, 200.0f) ); // 200
			draggedItemGO.transform.position		+= new Vector3( 0.0f, 0.0f, -200.0f ); // 200
			draggedItemGO.layer						= GUILayerId;
			
			// With sorting order 1001, the copy draws above sprites with a lower order in the same
			// layer.
			renderingObj.renderer.sortingOrder = 1001;
			draggedItem = itemsIDDict[ draggedItemName ];
			_objectPrice = draggedItem.price;
			DraggedPuzzleSetId = clickedShopItem.puzzleSet;
			DraggedPuzzleElementId = clickedShopItem.puzzleElement.id;
			
			beginDragFromShop		= true;
			shopObjectOnField		= false;
			
			MapItemController itemController = draggedItemGO.GetComponent<MapItemController>();
			if (itemController != null)
				itemController.OnDragged();

			return true;
		}
		
		/// <summary>
		/// Runs on every move of the gesture in three independent steps. While the item is not
		/// handed over, the copy follows the finger inside the shop strip (the right 30% of the
		/// screen) or is handed over once the finger crosses left. Next, the copy is shown or
		/// hidden depending on drag direction. Once handed over, the finger position is forwarded
		/// to BuildModeController.
		/// </summary>
		public void DragItemOnShop( Vector2 pos )
		{
			// if dragged item isn't placed yet, figure out the intend of the player - if s/he wants to place
			// object of decors, categories or moving through categories screens and choose appropriate actions
			// accordingly.
			if ( !shopObjectOnField && draggedItemGO != null )
			{
				// On a 1024-wide screen the strip starts at x = 716.8. At or right of that, the
				// copy follows the finger 100 units in front of the UI camera.
				if ( pos.x >= 0.7f*ScreenUtils.Instance.width )
				{
					draggedItemGO.transform.position = MainGameFacade.Instance.UICamera.ScreenToWorldPoint( new Vector3( pos.x, pos.y, 100.0f ) );
				}
				// when was fallen out of ShopPanel -> start dragging from shop
				else if (
					pos.x < 0.7f*ScreenUtils.Instance.width &&
					draggedItemName != string.Empty &&
					ShopPanelState == ShopPanelStateEnum.OPEN &&
					beginDragFromShop &&
					draggedItemGO.renderer.enabled
				)
				{
					// Tutorial mode locked all GUI in OpenShopToItem. The lock is released here so
					// the build controls respond.
					if ( isTutorial)
						MainGameFacade.Instance.InputLogic.LockAllGUI( false );
					ObjectGoTO = "";
					beginDragFromShop = false;
					shopObjectOnField = true;
					MainGameFacade.Instance.BuildModeController.StartDragFromShop( pos, draggedItemName, isTutorial, DraggedPuzzleSetId, DraggedPuzzleElementId, draggedItemGO.transform.rotation, false );
					MainGameFacade.Instance.InputLogic.ReturnGUIState();
					MainGameFacade.Instance.InputLogic.SetGUIState(InputLogic.GUIStateEnum.BUILD);

					ActivateScrollView( true );
                    allowSwipe = false;

					DestroyObject( draggedItemGO );
					CloseShop();
				}
			}

			// if dragged object wasn't enabled when picked up - it is the beginning of the scroll,
			// we can enable renderer after finger was moved mostly to the left.
			if ( draggedItemGO != null && !draggedItemGO.renderer.enabled )
			{
				// The copy is shown only while the finger is left of the pick point and has moved
				// more than twice as far horizontally as vertically. From (800,400), the point
				// (760,410) shows it (40 > 2*10), and (810,400) or (795,380) hide it.
				if ( pos.x < oldDragPos.x && Mathf.Abs( pos.x - oldDragPos.x ) > 2*Mathf.Abs( pos.y - oldDragPos.y ) )
				{
					draggedItemGO.renderer.enabled = true;

					// Only on the first qualifying pull is the scroll area turned off, so the list
					// stops scrolling while the item is pulled out.
					if( !allowSwipe )
					{
						allowSwipe = true;
						ActivateScrollView( false );
					}
				}
				else
				{
					draggedItemGO.renderer.enabled = false;
				}
			}

			// After the tap path draggedItemName is empty, so this only forwards moves for items
			// handed over by the drag path.
			if ( shopObjectOnField && draggedItemName != string.Empty )
			{
				MainGameFacade.Instance.BuildModeController.MoveDragObject( null, pos );
			}
		}
		
		/// <summary>
		/// On release, a handed-over item gets StopDrag. Otherwise the copy is discarded and
		/// scrolling is restored. In both cases beginDragFromShop resets for the next gesture.
		/// </summary>
		public void StopDragItemOnShop( Vector2 pos )
		{
			if ( shopObjectOnField )
			{
				MainGameFacade.Instance.BuildModeController.StopDrag();
				shopObjectOnField = false;
				draggedItemName = string.Empty;
			}
			else
			{
				DestroyObject( draggedItemGO );
                allowSwipe = false;
                ActivateScrollView( true );
			}
            
			beginDragFromShop = false;
		}

		/// <summary>
		/// Toggles the component and both scroll inputs together, and returns the area so callers
		/// can set its Value.
		/// </summary>
		private tk2dUIScrollableArea ActivateScrollView( bool activate = true )
		{
			tk2dUIScrollableArea scrollArea = _view.shopPanel1;
			scrollArea.enabled			= activate;
			scrollArea.allowScrollWheel	= activate;
			scrollArea.allowSwipeScrolling = activate;

			return scrollArea;
		}
		
		/// <summary>
		/// Returns the first collider hit by a UI-camera ray, but only if it is tagged 'Build' (the
		/// tag LoadObject gives plate models). Otherwise it returns null.
		/// </summary>
		private GameObject IsClickInShopObject( Vector3 pos )
		{
			Ray ray				= MainGameFacade.Instance.UICamera.ScreenPointToRay(pos);
			RaycastHit hitInfo;
			if(Physics.Raycast(ray, out hitInfo) == true)
			{
				if(hitInfo.collider.gameObject.tag == "Build") return hitInfo.collider.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tap is outside if it is below 5% or above 80% of screen height, or left of 70% of the
		/// width while OPEN and not in tutorial. On 1024x768, (500,400) is outside normally but not
		/// in tutorial, and (900,700) is always outside because 700 &gt; 614.4.
		/// </summary>
		private bool IsOutsideOfShop(Vector2 pos)
		{
			bool result = ( ShopPanelState == ShopPanelStateEnum.OPEN &&
				!isTutorial &&
				pos.x < ScreenUtils.Instance.width*0.7f
				) ||
				pos.y < ScreenUtils.Instance.height*0.05f ||
				pos.y > ScreenUtils.Instance.height*0.8f;
			Debug.Log( "IsOutsideOfShop :: result = " + result + ", pos = " + pos + ", screen = " + ScreenUtils.Instance.ToString() );
			return result;
		}

		/// <summary>
		/// Only records the target here. The scroll happens in OnShopOpenedClosed once the slide
		/// finishes and the state becomes OPEN.
		/// </summary>
		public void OpenShopToItem(string _name)
		{
			ObjectGoTO = _name;

			MainGameFacade.Instance.InputLogic.LockAllTouches( false );
			if (isTutorial)
				MainGameFacade.Instance.InputLogic.LockAllGUI( true );

			OpenShop();
		}

		/// <summary>
		/// Unlike the name overload, this scrolls immediately after starting the slide, on the list
		/// OpenShop has just reloaded. element takes precedence over puzzle, and with both at -1
		/// nothing is targeted.
		/// </summary>
		public void OpenShopToItem( int puzzle, int element = -1 )
		{
			MainGameFacade.Instance.InputLogic.LockAllTouches( false );
			if (isTutorial)
				MainGameFacade.Instance.InputLogic.LockAllGUI( true );
			OpenShop();
			if(element > -1)
				GoToElement( puzzle, element );
			else if (puzzle > -1)
				GoToPuzzle( puzzle );
		}

		private void GoToElement( string _name )
		{
			int position = GetElementPositionForName( _name );
			OnGoToElement( position );
		}

		private void GoToElement( int puzzle, int elementsId )
		{
			int position = GetElementPositionForID( puzzle, elementsId );
			OnGoToElement( position );
		}

		private void GoToPuzzle( int puzzleId )
		{
			int position = GetPuzzlePositionForID( puzzleId );
			OnGoToElement( position );
		}

		/// <summary>
		/// A position of -1 from a failed lookup falls back to the first plate. The plate pulses
		/// and the area scrolls to it. During tutorial, scrolling is left off and the arrow is
		/// shown on that plate.
		/// </summary>
		private void OnGoToElement( int position )
		{
			if( position < 0 )
			{
				Debug.LogWarning( "OnGoToElement failed - 404." );
				position = 0;
			}

			if( currentPulseAnimation != null )
			{
				currentPulseAnimation.Kill();
			}
			currentPulseAnimation = CommonGUIUtils.PulseTransform( itemList[ position ].shopPlateGO.transform );

			tk2dUIScrollableArea scrollView = ActivateScrollView( !isTutorial );
			// Each plate is 100 units high, so 100*position is the plate's offset. It is divided
			// by ContentLength, which is 701 for 12 plates, to place the scroll.
			scrollView.Value = 100*position / scrollView.ContentLength;
			
			if ( isTutorial )
			{
				ShowArrow( itemList[ position ], true );
			}

			// Lets a running tutorial know the shop has opened to its item.
			if( InsideDataController.Instance.TutorialController != null && InsideDataController.Instance.TutorialController.isTutorial ) 
			{ 
				InsideDataController.Instance.TutorialController.CheckTutorialState( Constants.TutorialState.isWaitOpenShop );
			}
		}

		/// <summary>
		/// Like the two lookups below, this returns -1 when nothing matches, and OnGoToElement maps
		/// -1 to 0.
		/// </summary>
		private int GetElementPositionForName( string _name )
		{
			return itemList.FindIndex( item => { return item.imageName == _name; });
		}

		private int GetElementPositionForID( int puzzle, int id )
		{
			return itemList.FindIndex( item => { return item != null && item.puzzleElement != null && item.puzzleSet == puzzle && item.puzzleElement.id == id; });
		}

		private int GetPuzzlePositionForID( int id )
		{
			// Returns the first plate of that puzzle, which FillScrollView places ahead of the
			// puzzle's other plates.
			return itemList.FindIndex( item => { return item.puzzleSet == id; });
		}

		/// <summary>
		/// A locked pad shows the lock icon and lock background and hides the normal background.
		/// Unlocking reverses all three.
		/// </summary>
		private void LockShopPad( GUIBuildShopItem item, bool state )
		{
			item.lockIcon.SetActive( state );
			item.backLock.SetActive( state );
			item.backIcon.SetActive( !state );
		}
		
		// returns -1 if not colliding.
		// returns collided object position in itemList.
		private int TryGetShopObject( Vector2 pos )
		{
			int result = -1;
			Vector2 itemPos;

			// Each plate's centre is projected to screen space and lowered by 20 px per 768 of
			// screen height. A tap hits a plate within ±100 px per 1024 of width and ±50 px per
			// 768 of height. At 1024x768, a plate projected to (870,400) is tested at (870,380)
			// and accepts x in (770,970) and y in (330,430). If hit boxes overlap, the later plate
			// wins.
			for(int i = 0; i< itemList.Count; ++i)
			{
				ShopItem item = (ShopItem)itemList[i];
				if ( item.shopPlateGO == null ) continue;

				itemPos = MainGameFacade.Instance.UICamera.WorldToScreenPoint( item.shopPlateGO.transform.position );
				itemPos.y -= 20 * Screen.height / 768;

				// Both the level test and the hit test must pass, so locked items and items with
				// negative ids are never picked.
				if ( PlayerDataController.Instance.playerDataModel.GetPlayerLevel() >= item.UnlockLevel )
				if ( item.id > -1 && Mathf.Abs( itemPos.x - pos.x ) < 100 * Screen.width / 1024 && 
					Mathf.Abs( itemPos.y - pos.y ) < 50 * Screen.height / 768 )
				{
					result = i;
				}
			}
			
			return result;
		}
		
		public Vector3 GetModelScaleByScript( MapDecor _script, float _width, float _height )
		{
			GameObject go = _script.gameObject;
			float elemenstScaleFactor = 0.05f; // scale for shop.

			return Vector3.zero;
		}

		/// <summary>
		/// Scales the model so its larger collider side becomes 82 units. For example, a 41x20
		/// collider gets factor 2. A zero-size collider keeps factor 50. The factor multiplies the
		/// current local scale.
		/// </summary>
		private Vector3 GetModelScale( GameObject tempModel )
		{
			float width = tempModel.collider.bounds.size.x;
			float height = tempModel.collider.bounds.size.y;
			
			float scaleF			= 50.0f;
			
			if (height > width)
			{
				if( height > 0)  scaleF = 82.0f / height;
			}
			else
			{
				if( width > 0)  scaleF = 82.0f / width;
			}
			
			return scaleF * tempModel.transform.localScale;
		}
		
		public bool IsShopAnimating()
		{
			return ShopPanelState == ShopPanelStateEnum.OPENING || ShopPanelState == ShopPanelStateEnum.CLOSING;
		}

		public bool IsOpen()
		{
			return ShopPanelState == ShopPanelStateEnum.OPEN;
		}

		/// <summary>
		/// The screen point becomes a world point at distToCamera from the UI camera.
		/// </summary>
		public void MoveBuildMenu( Vector2 pos )
		{
			Vector3 newPos		= MainGameFacade.Instance.UICamera.ScreenToWorldPoint( new Vector3( pos.x, pos.y, distToCamera ) );
			MainGameFacade.Instance.BuildMenuController.transform.position = newPos;
		}

		/// <summary>
		/// Reports the dragged element as built, then forces a reload. The reload must be forced
		/// because the puzzle-id comparison would skip the rebuild whenever only elements changed.
		/// </summary>
		public void OnBuild()
		{
			PuzzleManager puzzleManager = InsideDataController.Instance.PuzzleManager;
			puzzleManager.OnPuzzleElementBuilt( DraggedPuzzleSetId, DraggedPuzzleElementId );

			LoadShopItemsData(true);
		}

		#region Shop animate

		public void OpenShop()
		{
			// An item handed over before the shop closed belongs to BuildModeController now.
			shopObjectOnField = false;
			draggedItemName = string.Empty;
            // Rebuilding before the state change means OpenShopToItem's immediate lookups see the
            // fresh itemList.
            LoadShopItemsData(); // try to reload shop items data: compares the list of PuzzlesIDs 
							// that are already in the shop list with new one. if they are identical - method finishes.

			ShopPanelState = ShopPanelStateEnum.OPENING;
		}

		public void CloseShop()
		{
			// Calling this while already CLOSING does nothing. From CLOSE it still runs a slide to
			// the closed x and ends at CLOSE.
			ShopPanelState = ShopPanelStateEnum.CLOSING;
		}

		/// <summary>
		/// OPENING and CLOSING start the slide. OPEN and CLOSE, assigned by the slide's callback or
		/// by Start, run the finishing steps.
		/// </summary>
		private void OnShopStateChanged()
		{
			switch(ShopPanelState)
			{
			case ShopPanelStateEnum.CLOSING:
				{
					AnimateShopPanel(false);
				}
				break;

			case ShopPanelStateEnum.OPENING:
				{
					AnimateShopPanel(true);
				}
				break;

			case ShopPanelStateEnum.CLOSE:
			case ShopPanelStateEnum.OPEN:
				{
					OnShopOpenedClosed();
				}
				break;
			}
		}

		/// <summary>
		/// On OPEN, this scrolls to ObjectGoTO by name if a target is set. On CLOSE, it stops the
		/// pulse, frees unused assets, snaps the layout to the closed x (which also covers Start,
		/// where no slide ran) and leaves the SHOP GUI state if that state is still current.
		/// </summary>
		private void OnShopOpenedClosed()
		{
			if(ShopPanelState == ShopPanelStateEnum.OPEN)
			{
				if(ObjectGoTO != "") GoToElement(ObjectGoTO);
			}
			else if(ShopPanelState == ShopPanelStateEnum.CLOSE)
			{
				ShopPanelState = ShopPanelStateEnum.CLOSE;
				if(currentPulseAnimation != null) currentPulseAnimation.Kill();
				Resources.UnloadUnusedAssets();
				
				Vector3 tmpPos = _view.layout.transform.localPosition;
				tmpPos.x = SHOP_POSITION_CLOSED;
				_view.layout.transform.localPosition = tmpPos;
				
				if( MainGameFacade.Instance.InputLogic.GetGUIState() == InputLogic.GUIStateEnum.SHOP )
				{
					MainGameFacade.Instance.InputLogic.ReturnGUIState();
				}
			}
		}

		/// <summary>
		/// Kills any running slide. When opening, it sets the SHOP GUI state and delays the open
		/// music by 0.3 s. It then tweens only the layout's local x over 1 second. The sequence's
		/// callback sets OPEN or CLOSE afterwards, so the finishing logic runs only once the panel
		/// arrives.
		/// </summary>
		private void AnimateShopPanel(bool open = true)
		{
			if(MoveShopPlateSeq != null)
			{
				MoveShopPlateSeq.Pause();
				MoveShopPlateSeq.Kill();
				MoveShopPlateSeq = null;
			}

			if(open)
			{
                MainGameFacade.Instance.InputLogic.SetGUIState(InputLogic.GUIStateEnum.SHOP);
                StartCoroutine(GameUtils.Waiting( 0.3f, delegate {
                    MainGameFacade.Instance.MainGameController.MusicManager.PlayOnOpenShop();
                } ));
			}
            else
            {
                MainGameFacade.Instance.MainGameController.MusicManager.PlayOnCloseShop();
            }

			Transform shopPlate			= _view.layout.transform;
			float desiredXPos			= (open) ? SHOP_POSITION_OPENED : SHOP_POSITION_CLOSED;
			
			MoveShopPlateSeq			= new Sequence();
			MoveShopPlateSeq.Append(
				HOTween.To(shopPlate, 1.0f, new TweenParms().Prop("localPosition", new PlugVector3X(desiredXPos) ))
			);
			MoveShopPlateSeq.AppendCallback(
				delegate
				{
					ShopPanelState		= (open) ? ShopPanelStateEnum.OPEN : ShopPanelStateEnum.CLOSE;
				}
			);

			MoveShopPlateSeq.Play();
		}
		#endregion
		#region Tutorial

		/// <summary>
		/// Hides only the arrow ShowArrow last found.
		/// </summary>
		public void HideArrow()
		{
			if( arrowT != null )
				arrowT.gameObject.SetActive( false );
		}

		/// <summary>
		/// Looks up the 'TutorialArrow' child of the item's plate and sets its active state. If the
		/// item or plate is missing, arrowT keeps the previous arrow. When shown, the arrow tweens
		/// linearly 200 world units left, one second per loop.
		/// </summary>
		public void ShowArrow( ShopItem tempItem, bool state )
		{
			// find item's arrow and set its state.
			if( tempItem != null )
			{
				GameObject tempItemShopPlate = tempItem.shopPlateGO;
				
				if(tempItemShopPlate != null)
				{	
					arrowT = tempItemShopPlate.transform.FindChild("TutorialArrow");
					
					if(arrowT != null)
					{
						arrowT.gameObject.SetActive(state);
					}
				}
			}
			
			// show arrow.
			if( state && arrowT != null )
			{
				Vector3 xOffset		= arrowT.position - new Vector3( 200.0f, 0.0f, 0.0f);
				TweenParms parms	= new TweenParms().Prop( "position", xOffset ).Ease( EaseType.Linear ).Loops( 100000 );

				HOTween.To( arrowT, 1.0f, parms );

				if ( !showedArrow )
					oldArrowPos = arrowT.position;

				parms.OnComplete( ArrowMoveComplete );
				showedArrow = true;
			}
		}

	    private void ArrowMoveComplete()
		{
			arrowT.position = oldArrowPos;
		}

		/// <summary>
		/// Entering tutorial while a target is set shows its arrow at once. Leaving tutorial
		/// re-enables the scrolling that a tutorial scroll-to turned off.
		/// </summary>
		public void SetTutorialState( bool state )
		{
			isTutorial = state;
			Debug.Log("SetTutorialState " + state );

			if ( isTutorial )
			{
				// if shop is open and tutorial state was changed behind - show tutorial arrow.
				if ( string.IsNullOrEmpty( ObjectGoTO ) == false )
				{
					int position = GetElementPositionForName( ObjectGoTO );
					if ( position > -1 )
					{
						ShowArrow(itemList[position], true);
					}
				}
			}
			// reactivate
			else
			{
				ActivateScrollView( true );
			}
		}

		/// <summary>
		/// Decides whether to rebuild, and toggles the shop button. A null or empty puzzle list
		/// hides the button and returns false. Otherwise it caches the id set and asks for a
		/// rebuild when forced, on first use, or when the set differs. Order and duplicates don't
		/// matter: a cached {3,5} against a new {5,3} skips, while {3,5,7} rebuilds.
		/// </summary>
		bool CheckNeedLoadItemsData(List<PuzzleController> puzzles, bool forceUpdate)
		{
			if (puzzles == null || puzzles.Count < 1)
			{
				Debug.Log("Shop :: LoadShopItemsData has no content yet.");
				MainGameFacade.Instance.GuiMainController._view.ShowShopButton(false);
				return false;
			}

			MainGameFacade.Instance.GuiMainController._view.ShowShopButton(true);

			HashSet<int> newActivePuzzles = new HashSet<int>();
			puzzles.ForEach(p => newActivePuzzles.Add(p.Id));

			if (forceUpdate || cachedActivePuzzles == null || cachedActivePuzzles.Count < 1)
			{
				cachedActivePuzzles = newActivePuzzles;
			}
			else
			{
				bool puzzlesAreEqual = cachedActivePuzzles.SetEquals(newActivePuzzles);
				if (puzzlesAreEqual)
				{
					Debug.Log("Shop :: LoadShopItemsData passed, puzzles list are equal");
					return false;
				}
				else
				{
					cachedActivePuzzles = newActivePuzzles;
				}
			}
			return true;
		}

		/// <summary>
		/// When no rebuild is needed, only the plate scales are reset. Otherwise every old model
		/// and plate is destroyed. Then, for each active element, the catalogue ShopItem matching
		/// its DecorId is cloned, named from the 'build' key plus a 3-digit id (id 7 gives
		/// 'build007'), given puzzle info and added to both lists. Elements without a catalogue
		/// match are skipped with a warning, and FillScrollView creates the plates.
		/// </summary>
		public void LoadShopItemsData(bool forceUpdate = false)
		{
			var puzzleManager = InsideDataController.Instance.PuzzleManager;
			var puzzles = puzzleManager.GetActivePuzzlesList();

			if (!CheckNeedLoadItemsData(puzzles, forceUpdate))
			{
				if (itemList != null)
				{
					itemList.ForEach(
						item =>
						{
							// workaround to make item look gray is shop.
							item.shopPlateGO.transform.localScale = Vector3.one;
						});
				}
				return;
			}

			if ( itemList != null && itemList.Count > 0 )
			{
				foreach ( ShopItem tempItem in itemList )
				{
					// Destroyed at once rather than at the end of the frame, so old plates are
					// gone before FillScrollView adds new ones under Content.
					GameObject.DestroyImmediate( tempItem.item );
					GameObject.DestroyImmediate( tempItem.shopPlateGO );
				}
				itemList.Clear();
			}

			List< ShopItem > shopItemList = ShopDataController.Instance.GetItems();
			// One slot per active puzzle, in the same order as puzzles. A puzzle with no matched
			// items gets an empty list, which FillScrollView skips.
			itemsPuzzleLists = new List<ShopItem>[puzzles.Count];
			itemList = new List<ShopItem>();
			Localization localizationInstance = Localization.Instance;

			int index = 0;
			foreach ( PuzzleController puzzle in puzzles ) // Уже только активные элементы
			{
				List< PuzzleElement > puzzleElements = puzzle.ActiveElements;
				itemsPuzzleLists[index] = new List< ShopItem >( puzzleElements.Count );
				foreach(PuzzleElement element in puzzleElements)
				{
					int decorId	= element.DecorId;
					ShopItem foundItem = shopItemList.Find( shopItem => { return shopItem.id == decorId; } );
					ShopItem tempItem = foundItem != null ? ( ShopItem )foundItem.Clone() : null;
					if(tempItem == null)
					{
						Debug.LogWarning( "WARN! Shop :: LoadShopItemsData couldn't find ShopItem for puzzle " + element.id + ", decorId = " + decorId );
						continue;
					}

					tempItem.itemName					= localizationInstance.GetValueByKey("build" + tempItem.id.ToString("000"));
					tempItem.AddPuzzleInfo( element, puzzle.Id, puzzle.Level );
					
					itemsPuzzleLists[index].Add( tempItem );
					itemList.Add ( tempItem );
				}
				index++;
			}
			
			FillScrollView();
		}
		
		// Packs change.
		public void ChangeTab( int i)
		{
			// The tab index is ignored. The list refills only when the shop is OPEN and not in
			// tutorial.
			if( ShopPanelState == ShopPanelStateEnum.OPEN && !isTutorial ) FillScrollView();
		}
		
		/// <summary>
		/// Numbers the plates across all puzzle lists in order. LoadObject puts plate k at local y
		/// 100*(1.3-k), so k=0 sits at 130 and k=2 at -70. ContentLength is (count-5)*100+1, so 12
		/// plates give 701.
		/// </summary>
		private void FillScrollView()
		{
			int shopPlateCounter = 0;
			for ( int i = 0, li = itemsPuzzleLists.Length; i < li; ++i )
			{
				List< ShopItem > puzzleItems = itemsPuzzleLists[ i ];
				if ( puzzleItems == null || puzzleItems.Count < 1 ) continue;
				foreach ( ShopItem shopItem in puzzleItems )
				{
					LoadObject( shopItem, shopPlateCounter );
					shopPlateCounter++;
				}
			}
			_view.shopPanel1.ContentLength =  ( shopPlateCounter - 5 ) * 100 + 1;
		}

		/// <summary>
		/// Reuses an existing plate, leaving its position as it is, or instantiates the prefab
		/// under Content. Negative ids make category plates with placeholder text. All other items
		/// get a lock state from the player level, plus price, name, icon, and a hidden model
		/// tagged 'Build' on the GUI layer, and are registered in itemsIDDict by imageName.
		/// </summary>
		private void LoadObject(ShopItem currentShopItemData, int pos)
		{
			// temp while old shop is still need to TRZ buildMode controller,
			// category definition is temporary, in new version there will be some
			// other category identifiers (mb there will be no categories at all).
			bool isCategory = currentShopItemData.id < 0;
			GameObject shopItemCell;
			GUIBuildShopItem shopItemView;
			
			if ( currentShopItemData.shopPlateGO != null )
			{
				shopItemCell = currentShopItemData.shopPlateGO;
				shopItemView = currentShopItemData.shopPlateView;
			}
			else
			{
				UnityEngine.Object shopItemPrefab		= ShopItemPrefab;
				if(shopItemPrefab == null) 
				{
					Debug.LogWarning("EXEPTION! Shop :: itemPrefab is null, isCategory = " + isCategory);
					return;
				}
				
				shopItemCell = (GameObject)Instantiate( shopItemPrefab ); 
				shopItemCell.transform.parent = ContentScrollView;
				shopItemCell.transform.localPosition           = new Vector3(0.0f, 100.0f * ( 1.3f - pos ), 1.0f );
				shopItemView = shopItemCell.GetComponent< GUIBuildShopItem >();
				
				currentShopItemData.shopPlateGO = shopItemCell;
				currentShopItemData.shopPlateView = shopItemView;
			}
			
			shopItemCell.transform.localScale = Vector3.one; // { workaround to make shop appear with transparency.

			if ( isCategory )
			{
				shopItemView.SetText( "Category name" );
			}
			else
			{
				// The pad is locked while the player's level is below UnlockLevel and unlocked at
				// an equal level, matching the >= test in TryGetShopObject.
				LockShopPad( shopItemView, PlayerDataController.Instance.playerDataModel.GetPlayerLevel() < currentShopItemData.UnlockLevel );

				shopItemView.SetPrice( currentShopItemData.price.ToString() );
				shopItemView.SetText( currentShopItemData.itemName );
				shopItemView.SetIconById( currentShopItemData.id );

				string currentShoItemDataImageName = currentShopItemData.imageName;
				MapDecor decorInfo = MainGameFacade.Instance.BuildModeController.InstantiateMapItem(currentShopItemData.imageName).GetComponent< MapDecor >();
				if ( decorInfo != null )
				{
					GameObject itemObject = decorInfo.gameObject;
					itemObject.transform.parent			= shopItemCell.transform;
					itemObject.transform.localScale		= 100.0f * GetModelScaleByScript( decorInfo, 40.0f, 82.0f );
					// The model sits 50 units left of and 30 below the plate origin, and 20 units
					// toward -z.
					itemObject.transform.localPosition = new Vector3(-0.5f, -0.3f, 0.0f) * 100.0f + Vector3.back * 20.0f;

					itemObject.layer					= LayerMask.NameToLayer("GUI");
					itemObject.tag						= "Build";
					currentShopItemData.item			= itemObject;
					
					// Kept inactive. CreateDraggedGO only reads this model's name and transform.
					itemObject.SetActive( false );
				}

				if ( !itemsIDDict.ContainsKey( currentShoItemDataImageName ) )
				{
					itemsIDDict.Add( currentShoItemDataImageName, currentShopItemData );
				}
			}
		}
		
		/// <summary>
		/// Destroys only item k's model and leaves its plate in place.
		/// </summary>
		private void UnloadObject(int k)
		{
			if(itemList[k].item != null)
			{
				UnityEngine.Object.DestroyImmediate(itemList[k].item);
			}
		}

		#endregion

		/// <summary>
		/// Restarts the delayed reload, so several calls in one frame collapse into a single reload
		/// at the end of the frame. The level is only logged. Stopping by name works because the
		/// coroutine is started by name.
		/// </summary>
		public void ActivateItemFromLevel(int level)
		{
			Debug.Log("Shop :: ActivateItemFromLevel level " + level);
			StopCoroutine("LoadShopItemsDataDelayed");
			StartCoroutine("LoadShopItemsDataDelayed");
		}

		private IEnumerator LoadShopItemsDataDelayed()
		{
			Debug.Log("Shop :: LoadShopItemsDataDelayed");
			// Unforced, so after waiting for the end of the frame it rebuilds only if the active
			// puzzle set changed.
			yield return new WaitForEndOfFrame();
			LoadShopItemsData(false);
		}

		/// <summary>
		/// Collects MapItems prefab paths of catalogue items whose UnlockLevel is exactly one below
		/// level, so level 4 picks UnlockLevel 3. Returns null rather than an empty list when
		/// nothing matches.
		/// </summary>
		public List<string> GetItemFromLevel(int level)
		{
			List<string> result = new List<string>();

			List<ShopItem> shopItemList = ShopDataController.Instance.GetItems();
			foreach(ShopItem si in shopItemList)
			{
				if(si != null && (si.UnlockLevel + 1 == level))
				{
					result.Add("Prefabs/MainGame/MapItems/" + si.imageName);
				}
			}

			if(result.Count > 0) return result;
			return null;
		}
	}
}
