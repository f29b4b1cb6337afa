/*
 * Builds the scrolling garment list for the current doll, with one tab per garment slot, and turns
 * screen taps into equip events. ChangeDoll calls OnDataSetChanged, which rebuilds itemList and
 * the per-tab index lists. ChangeTab then destroys the old tab's plates and instantiates sorted
 * plates for the new one. TapEvent hit-tests the tap against the projected plate positions and
 * raises OnGarmentEquip with the garment id. The first time a tab is shown it scrolls to the first
 * unpurchased garment, unless pulsing is locked. OnStart must run first, since it loads the plate
 * prefab, creates the icon dictionary and computes the tap band.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using CytaVan.Core;
using Zendanor.Data;
using Zendanor.Core;
using Zendanor.Constants;
using Zendanor.Award;

namespace Zendanor.Showroom
{
	public class GarmentsShopController : MonoBehaviour
	{

		private const int DragOffsetDeltaY = 15;
		private const int DragOffsetMinY = 50;


		public GarmentsShopView _view;
		[SerializeField] private Camera UICamera;
		[SerializeField] private Transform UpperBorder;
		[SerializeField] private Transform LowerBorder;

		/// <summary>
		/// -1 means no tab is shown yet.
		/// </summary>
		private int currentTab = -1;
		/// <summary>
		/// Counts the plates instantiated per tab; the count sets each new plate's position and the
		/// panel's content length.
		/// </summary>
		private int[] tabItemCount;
		/// <summary>
		/// Used as the vertical spacing between plates and as the size of the tap hit box.
		/// </summary>
		private float ShopItemHeight = 155;
		
		private float UpperBorderValue;
		private float LowerBorderValue;
		
		private List<GarmentsShopItem> itemList;
		private Dictionary<string, GarmentsShopItem> itemsDict;
		/// <summary>
		/// When not -1, taps are accepted only for this garment id.
		/// </summary>
		public int UnlockedGarmentId = -1;
		/// <summary>
		/// For each slot, the indexes into itemList of the items shown on that tab.
		/// </summary>
		private List<int>[] tabItemsIndexes;
		/// <summary>
		/// Tabs already shown once; these skip the automatic scroll to the first unpurchased
		/// garment.
		/// </summary>
		private HashSet<int> usedTabs = new HashSet<int>();

		private int currentDollId = -1;

		private bool IsDragging;
		private int DraggedGarmentId = -1;
		private Transform DraggedGarment;
	
		private Object shopItemPrefab;
		private string tutorialPrefab;

		private float sizeColliderX;
		private float sizeColliderY;
		private float modelScale;

		private bool isTutorial;

		bool showedArrow = false;
		Transform arrowT;
		Vector3 oldArrowPos;

		public delegate void OnGarmentEquipEvent(int garment);
		public OnGarmentEquipEvent OnGarmentEquip;

        private bool pulseLocked;

		public GarmentsShopController ()
		{
		}


		public void OnStart() {
			_view = GetComponent<GarmentsShopView>();
			
			float offset = MonoSingleton<ScreenUtils>.Instance.height/2;
			float scale = MonoSingleton<ScreenUtils>.Instance.scaleX;
			// Border world Y is scaled and offset by half the screen height so it can be compared
			// with tap Y. For example, y = 1, scale = 300 and height = 768 gives 684.
			UpperBorderValue = UpperBorder.position.y*scale + offset;
			LowerBorderValue = LowerBorder.position.y*scale + offset;
			Debug.Log("GarmentsShopController :: init bounds ["+LowerBorderValue+", "+UpperBorderValue+"]. offset = " + offset);
			
			isTutorial = false;
			showedArrow = false;
			shopItemPrefab = Resources.Load("Prefabs/GUI/prf_GarmentsShopItem");
			itemsDict = new Dictionary<string, GarmentsShopItem>();
			tutorialPrefab = string.Empty;

		}

		/// <summary>
		/// Switching doll forgets which tabs were shown, so every tab scrolls to its first
		/// unpurchased garment again.
		/// </summary>
		public void ChangeDoll(int dollId){
			currentDollId = dollId;
			ResetUsedTabs();
			OnDataSetChanged();
		}

		private void ResetUsedTabs ()
		{
			usedTabs.Clear();
		}

        /// <summary>
        /// Unlike ResetUsedTabs, this also unlocks the pulse.
        /// </summary>
        public void CleanUsedTabs()
        {
            pulseLocked = false;
            usedTabs.Clear();
        }
        
        public void LockPulseInTabs()
        {
            pulseLocked = true;
        }

		public void OnDataSetChanged ()
		{
			LoadGarmentsItemsData ();
			int oldTab = currentTab;
			// Setting the tab to -1 stops ChangeTab from returning early when the same tab is
			// reloaded. On the first call the shop opens on tab 0.
			currentTab = -1;
			if (oldTab < 0) {
				oldTab = 0;
			} else {
				UnloadTabContent (oldTab);
			}
			ChangeTab (oldTab, false);
		}

		private int taskTabId = -1;

		public void SetTaskGarmentSlot (int slot){
			taskTabId = slot;
		}

		private Tweener taskTabPulseTweener;

        private void ScanTask () {
        }
	
        public void ChangeTab(int newTab, bool keepScrollPosition = false) {
            if (newTab == currentTab) return;

			// Task garment tab headline
			if (taskTabId > -1) {
				GetTabTransform(taskTabId).localScale = Vector3.one;
				// The task tab header pulses while another tab is selected, and stops once the
				// task tab itself is chosen.
				taskTabPulseTweener = CommonGUIUtils.PulseTransform(GetTabTransform(taskTabId), taskTabPulseTweener, !(newTab == taskTabId), 1.5f, 0.4f, true);
			}

			float offset = -1;
            if (keepScrollPosition) {
                // The scroll value is read before the tab is unloaded and restored only when the
                // tab is not auto-scrolled.
                offset = _view.Panels[newTab].Value;
            }
            if (currentTab >= 0) {
                UnloadTabContent(currentTab);
            }
            currentTab = newTab;
            List<int> activeItemsIndexes = tabItemsIndexes[currentTab];

            // Purchased items sort first, then unpurchased ones by rising price (see
            // GarmentsShopItem.CompareTo). Plates created below follow this order.
            activeItemsIndexes.Sort(delegate(int ind1, int ind2)
            {
                return itemList[ind1].CompareTo(itemList[ind2]);
            });

            foreach (int k in activeItemsIndexes) {
                LoadGameObject(k);
            }
            // For example, 6 plates give (6 - 3.4) * 155 - 1 = 402.
            _view.Panels[currentTab].ContentLength = (tabItemCount[currentTab] - 3.4f) * ShopItemHeight - 1;
            _view.ShowPanel(currentTab);
			Debug.Log(string.Format("----------- ChangeTab, tab{0}, items = {1}, pulseLocked = {2}, tab is used = {3}", currentTab, tabItemCount[currentTab], pulseLocked, usedTabs.Contains(currentTab)));
            // Scroll to first unpurchased item first time tab has been shoun
            if (!pulseLocked && !usedTabs.Contains(currentTab)) {
                usedTabs.Add(currentTab);
                ScrollToFirstUnpurchasedGarment();
            }
            else if (offset != -1) {
                _view.Panels[newTab].Value = offset;
            }
			if (MonoSingleton<InsideDataController>.Instance.TutorialController != null)
			{
				// Tabs 0 to 2 each advance a matching tutorial step.
				switch (newTab)
				{
				case 0:
					MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitTapDress);
					break;
				case 1:
					MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitTapHeadDress);
					break;
				case 2:
					MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitTapShoes);
					break;
				}
			}
		}

		/// <summary>
		/// Returns the garment id in id, not the itemList index. It fails outside the shop area, in
		/// tutorial mode for any plate but the tutorial one, and for any garment other than
		/// UnlockedGarmentId when that is set.
		/// </summary>
		private bool TryGetClickedObject (Vector3 clickPosition, out int id, out GameObject clickedShopItem)
		{
			id = -1;
			int garmentItemId = -1;
			clickedShopItem = null;
			if( IsOutsideOfShop(clickPosition) == false ){
				garmentItemId = CheckShopObject(clickPosition, out clickedShopItem);

				if(garmentItemId >= 0 &&  isTutorial == true  && itemList[garmentItemId].iconName != tutorialPrefab){
					clickedShopItem = null;
				}

				if(clickedShopItem != null){
					id = itemList[garmentItemId].id;
					if(UnlockedGarmentId != -1 && UnlockedGarmentId != id){
						return false;
					}
					return true;
				}
			}
			return false;
		}

		public void TapEvent(Vector3 pos){
			int garmentItemId = -1;
			GameObject clickedShopItem = null;

			if( TryGetClickedObject( pos, out garmentItemId, out clickedShopItem ) ){
				if(garmentItemId >= 0){
					OnEquippedInner(garmentItemId);
				}
			}
		}

		private GameObject CachedClickedItemOnStartDrag;
		private Vector2 DragPositionOffset;

		public bool OnDrag(InputData eventData){
			// do nothing
			return false;

		}

    private void DragGarmentItem (Vector2 pos) {

        DraggedGarment.localPosition = pos;
    }

    public void OnClickTab1 () {
        ChangeTab(0, false);
    }

    public void OnClickTab2 () {
        ChangeTab(1, false);
    }

    public void OnClickTab3 () {
        ChangeTab(2, false);
    }

    public void OnClickTab4 () {
        ChangeTab(3, false);
    }



    private GameObject IsClickInShopObject (Vector3 pos) {
        Ray ray = UICamera.ScreenPointToRay(pos);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit) && (hit.collider.gameObject.tag == "Build")) {
            return hit.collider.gameObject;
        }

        return null;
    }

    private bool IsOutsideOfShop (Vector2 pos) {
		// && binds tighter than ||. Outside the tutorial, only the right 30% of the screen counts
		// (x at least 716.8 on a 1024-wide screen). The Y band check always applies.
		bool isOutSideOfShop = (!isTutorial && pos.x < MonoSingleton<ScreenUtils>.Instance.width * 0.7f || (pos.y > UpperBorderValue || pos.y < LowerBorderValue));

        return isOutSideOfShop;
    }

    private void LockShopScrolling (bool toLock = true) {
        tk2dUIScrollableArea currentTabPanel = _view.Panels[currentTab];
        currentTabPanel.enabled = !toLock;
    }

    /// <summary>
    /// Only current-tab plates are tested. Each hit box is half ShopItemHeight either side, scaled
    /// from a 1024x768 reference, so it spans ±155 pixels across at 2048 width. The first match
    /// wins, and the itemList index is returned.
    /// </summary>
    public int CheckShopObject (Vector2 pos, out GameObject item) {

        Vector2 hitObjectPos;
        int hitObjectIndex = -1;

        item = null;

        for (int i = 0; i < itemList.Count; i++) {
			if(itemList[i].slot == currentTab){
	            hitObjectPos = UICamera.WorldToScreenPoint(itemList[i].ShopPlateGO.transform.position);
	
	            if (Mathf.Abs(hitObjectPos.x - pos.x) < ShopItemHeight / 2 * Screen.width / 1024 &&
	                Mathf.Abs(hitObjectPos.y - pos.y) < ShopItemHeight / 2 * Screen.height / 768) {
	                hitObjectIndex = i;
	                item = itemList[i].ShopPlateGO;
	                return hitObjectIndex;
	            }
	        }
        }
        return -1;
    }


		/// <summary>
		/// position is a zero-based rank among items of the slot, in the current tab's order.
		/// </summary>
		public void HighlightGarmentItem(int position, int slot, bool highlight = true, bool pulse = false) {
			HighlightGarmentItem(GetGarmentByPosition(position, slot).ShopPlateView, highlight, pulse);
		}

		private void HighlightGarmentItem (GarmentsShopItemView itemView, bool highlight = true, bool pulse = false)
		{
			Debug.Log("HighlightGarmentItem, itemView " + itemView);

			// reset old
			itemList.ForEach((item) => {
				if (item.ShopPlateView != null) item.ShopPlateView.HighlightItem(false);
			});


			if (itemView != null) {
				itemView.HighlightItem(highlight);
				itemView.PulseItem( pulse );
			}
		}

		public void ScrollToGarment (int garmentId)
		{
			var item = itemList.Find(item1 => item1.id == garmentId);
			if (item != null) {
				// The tab is marked used before ChangeTab, so ChangeTab does not start its own
				// auto-scroll.
				usedTabs.Add(item.slot);
				ChangeTab(item.slot, false);
				var tab = _view.Panels[currentTab];
				// position is 1-based, so the first plate scrolls to 0. For example, position 3
				// with content length 402 gives 310 / 402 ≈ 0.77.
				tab.Value = (ShopItemHeight * (item.position - 1)) / tab.ContentLength;
				if (item.ShopPlateView != null) {
					HighlightGarmentItem(item.ShopPlateView, false, true);
				}
			}
		}

		private void ScrollToFirstUnpurchasedGarment ()
		{
			// The list is already sorted with purchased items first, so the first unpurchased
			// match is the cheapest one not yet bought.
			List<int> purchasedGarments = MonoSingleton<GarmentSeller>.Instance.GetPurchasedGarmentsIdFromDollId(currentDollId);
			int slot = currentTab;
			foreach (int shopItemIndex in tabItemsIndexes[currentTab])
			{
				GarmentsShopItem item = itemList[shopItemIndex];
				if (item.slot == slot 
					&& !purchasedGarments.Contains(item.id))
				{
					ScrollToGarment(item.id);
					break;
				}
			}
		}

		public GarmentsShopItem GetGarmentByPosition (int position, int slot)
		{
			
			int ind = -1;
			// Walks the current tab's sorted indexes and counts only items of the given slot; the
			// first match is position 0.
			foreach (int shopItemIndex in tabItemsIndexes[currentTab]) {
				GarmentsShopItem item = itemList[shopItemIndex];
				if (item.slot == slot) ind++;
				if (ind == position) return item;
			}
			return null;
		}
		
		public tk2dUIItem GetTabUIItem(int pos){
			return GetTabTransform(pos).GetComponentInChildren<tk2dUIItem>();
		}
		
		public Transform GetTabTransform(int pos){
			// An index outside the header list returns null.
			if (pos < 0 || pos > _view.TabHeaders.Count - 1) return null;
			return _view.TabHeaders[pos];
		}

		public Transform GetTutorialHandForTab(int position)
		{
			return _view.GetTutorialHandForTab(position);
		}

		/// <summary>
		/// Receives a garment id. Listeners are notified first, then only this item stays
		/// highlighted within its slot.
		/// </summary>
		private void OnEquippedInner ( int garmentId)
		{
			if (this.OnGarmentEquip != null) {
				this.OnGarmentEquip(garmentId);
			}
			
			GarmentsShopItem equippedItem = itemList.Find(g1 => g1.id == garmentId);
			if (equippedItem != null) {
				itemList.FindAll(g2 => g2.slot == equippedItem.slot).ForEach(g3 => g3.IsHighlighted = false);
				equippedItem.IsHighlighted = true;
			}
		}



		private void LoadGarmentsItemsData ()
		{
			// Every plate is destroyed before itemList is replaced, so no instantiated plate loses
			// its owner.
			if (tabItemsIndexes != null && currentTab > -1) {
				UnloadTabContent(-1);
			}
			// Items are grouped by slot, which must be 0, 1 or 2 here.
			tabItemCount = new int[3];


			itemList = GetShopItems();

			tabItemsIndexes = new List<int>[tabItemCount.Length];
			for (int i = 0; i < tabItemCount.Length; ++i) {
				tabItemsIndexes[i] = new List<int>();
			}
			for (int i = 0; i < itemList.Count; ++i) {
				int slot = itemList[i].slot;
				tabItemsIndexes[slot].Add(i);
			}

			if (currentTab > -1) {
				_view.Panels[currentTab].Value = 0;
			}
            ScanTask();
		}

		private List<GarmentsShopItem> GetShopItems ()
		{
			List<Garment> garments = MonoSingleton<GarmentSeller>.Instance.GetGarmentsFromDollId(currentDollId);
            List<GarmentsShopItem> items = new List<GarmentsShopItem>();
            List<int> purchasedGarments = MonoSingleton<GarmentSeller>.Instance.GetPurchasedGarmentsIdFromDollId(currentDollId);

			Debug.Log("GetShopItems :: garment size = " + garments.Count + ", doll = " + currentDollId);

			foreach (Garment garment in garments){
				GarmentsShopItem item = new GarmentsShopItem(garment);
                item.IsPurchased = purchasedGarments.Contains(garment.id);
				items.Add(item);
			}
			return items;
		}

		/// <summary>
		/// Both references are cleared so LoadGameObject creates the plate again next time.
		/// </summary>
		private void UnloadObject(int k){
			if (itemList[k].ShopPlateGO != null) {
				DestroyImmediate(itemList[k].ShopPlateGO);
				itemList[k].ShopPlateGO = null;
                itemList[k].ShopPlateView = null;
			}
		}

		private void UnloadTabContent (int oldTab)
		{
			if (oldTab >= 0) {
				foreach (int k in tabItemsIndexes[oldTab]) {
				    UnloadObject(k);
				}
				// The counter resets so plates are numbered from 1 again when the tab reloads.
				tabItemCount[oldTab] = 0;
			} else {
				for (int k = 0; k < itemList.Count; ++k){
					UnloadObject(k);
				}
				tabItemCount = new int[4];
			}
		}
		
		private void LoadGameObject (int k)
		{
			GarmentsShopItem item = itemList[k];
			int id = item.id;
			GameObject ShopPlate;
            GarmentsShopItemView shopItemView;
			
			// A plate that already exists is reused; its position and the tab count stay
			// unchanged.
			if (itemList[k].ShopPlateGO != null) {
                ShopPlate = itemList[k].ShopPlateGO;
                shopItemView = itemList[k].ShopPlateView;
			} else {
	            ShopPlate = (GameObject) Object.Instantiate(shopItemPrefab);
				GameObject TabHead = _view.Panels[item.slot].gameObject;
				ShopPlate.transform.parent = TabHead.transform.FindChild("Content");
				
				tabItemCount[item.slot]++;
				// Plate n sits at 155 * (1.3 - n): the first at 46.5 and the second at -108.5,
				// stepping 155 down. Its 1-based n is stored as item.position.
				ShopPlate.transform.localPosition = new Vector3(0, ShopItemHeight * (1.3f -tabItemCount[item.slot]), 1.0f);
				item.position = tabItemCount[item.slot];
                shopItemView = ShopPlate.GetComponent<GarmentsShopItemView>();

				itemList[k].ShopPlateGO = ShopPlate;
                itemList[k].ShopPlateView = shopItemView;
            }

            // Price, icon, highlight and purchased state are refreshed on every load, new or
            // reused.
            shopItemView.SetPrice(itemList[k].price.ToString(), false);

            shopItemView.SetIconById(item.id, item.garment.idDoll);
			shopItemView.HighlightItem(item.IsHighlighted);

			if (item.IsPurchased ) {
                shopItemView.OnPurchased(true);
			}
			
			string iconSpriteName = item.iconName;
			// Only the first item with a given icon name is kept, and ShowArrow looks plates up by
			// that name.
			if (!itemsDict.ContainsKey(iconSpriteName)) {
				itemsDict.Add(iconSpriteName, itemList[k]);	
			}
		}

		public void HideArrow()
		{
			if(arrowT != null)
				arrowT.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Toggles the "TutorialArrow" child on the plate with this icon name. When shown, the
		/// arrow is tweened 200 units left over 1 s, looping. Its start position is remembered only
		/// on the first show.
		/// </summary>
		public void ShowArrow(string prfName, bool state)
		{
			if(itemsDict.ContainsKey(prfName))
			{
				GarmentsShopItem gsi = itemsDict[prfName];
				
				if(gsi != null)
				{
					GameObject go = gsi.ShopPlateGO;
					
					if(go != null)
					{
						arrowT = go.transform.FindChild("TutorialArrow");
						
						if(arrowT != null)
							arrowT.gameObject.SetActive(state);
					}
				}
			}
			
			if(state && arrowT != null)
			{
				Vector3 newPos = arrowT.position - new Vector3(200, 0, 0);
				
				TweenParms tw = new TweenParms().Prop("position", newPos)
												.Ease(EaseType.Linear)
												.Loops(100000);

				var tr = HOTween.To(arrowT, 1.0f, tw);
				
				if(!showedArrow)
					oldArrowPos = arrowT.position;

				tw.OnComplete(ArrowMoveComplete);
				
				showedArrow = true;
			}
		}
		
		private void ArrowMoveComplete()
		{
			// Puts the arrow back at the position remembered by the first ShowArrow.
			arrowT.position = oldArrowPos;
		}

	}
}
