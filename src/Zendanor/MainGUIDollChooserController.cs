/*
 * Builds and handles the scrollable list of dolls the player can switch to. On first use, Start
 * sorts the non-coming-soon dolls with purchased ones first and cheaper ones first within each
 * group. InitList then lays out one tile per doll except the active one. Taps are hit-tested
 * against the tiles' screen positions between two border lines. An unpurchased doll opens a
 * purchase popup, while a purchased one becomes the active doll and the camera moves to it. When
 * DontHideList is set, outside the main game scene, the list stays open and is rebuilt after every
 * change.
 */
using UnityEngine;
using System.Collections.Generic;

using CytaVan.Core;
using Zendanor.Core;

using Zendanor.Data;
using Zendanor.Utils;

using Holoville.HOTween.Core;


namespace Zendanor
{
public class MainGUIDollChooserController : MonoBehaviour, IObserverGeneric<InsidePlayerData>
{
	public delegate void OnChooseDollShownEvent(bool shown);
	public delegate bool OnDollSelectedEvent(int id);
	
	private const bool SHOW_INACTIVE = true;
	private const float CLICK_TILE_AREA_SIZE = 45.0f;
	
	#region Inspector Variables
	
	[SerializeField]
	private GameObject DollChooseItemPrefab;
	[SerializeField]
	private tk2dSprite ActiveDollAvatar;
	[SerializeField]
	private tk2dUIScrollableArea Scroll;
	[SerializeField]
	private Transform Content;
	[SerializeField]
	private GameObject ChooserGO;
	
	[SerializeField]
	private Transform UpperBorder;
	[SerializeField]
	private Transform LowerBorder;
	private float UpperBorderValue;
	private float LowerBorderValue;

	private List<int> dollIDs;
	private List<int> ShownDollIDs;
	private List<Transform> dollsTransform;

	private Camera UICamera;
	private float ScreenScaleX;
	private float ScreenScaleY;
	
	public OnChooseDollShownEvent OnChooseDollShown;
	/// <summary>
	/// A false result stops the change before the active doll is set, so neither the avatar nor the
	/// tasks are touched.
	/// </summary>
	public OnDollSelectedEvent OnDollSelected;  // Возвращает true, если нужно закрыть окно, или false, если не закрывать
	
	#endregion

	public int DollsCount {
		get {
			return dollIDs.Count;
		}
	}

	public void Init(Camera _UICamera){
		UICamera = _UICamera;
	}

	private bool dontHideList = false;

	/// <summary>
	/// Reading this property runs Start first, because the flag is only known once the scene has
	/// been checked.
	/// </summary>
	public bool DontHideList
	{
		get {
			if(!started) {
				Start();
			}
			return dontHideList;
		}
	}
	
	private bool started = false;
	
	/// <summary>
	/// The started guard lets DontHideList and OnShown call Start early, and stops Unity's own
	/// later call from building the list a second time.
	/// </summary>
	private void Start(){
		if (started)
			return;
		started = true;
		
		ScreenUtils scrUtil = ScreenUtils.Instance;
		
		ScreenScaleX = scrUtil.scaleX;
		ScreenScaleY = scrUtil.scaleY;
		float deltaShift = scrUtil.height / 2.0f;
		
		// The border lines are turned into screen-space y values for CheckTapObject by scaling
		// with the screen's x scale and adding half the screen height. In the main game scene, a
		// fixed offset of 2000 is added to each border before scaling.
		if (Application.loadedLevelName == "MainGame")
		{
			UpperBorderValue = UpperBorder.position.y + 2000;
			LowerBorderValue = LowerBorder.position.y + 2000;
			
			float commonScaleX = ScreenUtils.Instance.scaleX;
			
			UpperBorderValue = UpperBorderValue * commonScaleX + deltaShift;
			LowerBorderValue = LowerBorderValue * commonScaleX + deltaShift;
		}
		else
		{
			dontHideList = true;
			float scrScaleFixer = ScreenUtils.Instance.scaleX;
			UpperBorderValue = UpperBorder.position.y * scrScaleFixer + deltaShift;
			LowerBorderValue = LowerBorder.position.y * scrScaleFixer + deltaShift;
		}

		List<Doll> dolls = DollManager.Instance.GetActiveDolls();
		
		// Стираем всю комингсуунную фигню
		dolls.RemoveAll(doll => doll.isComingSoon == true);
				
		{
			List<int> purchased = PlayerDataController.Instance.playerDataModel.GetPurchasedDollsId();
			dolls.Sort(
			  	delegate (Doll d1, Doll d2)
				{
					bool i1 = purchased.Contains(d1.id);
					bool i2 = purchased.Contains(d2.id);
				
					// Purchased dolls sort before unpurchased ones, and ties are ordered by
					// ascending price. For example, an owned doll priced 500 comes before an
					// unowned doll priced 100.
					return i1 == i2 ? d1.price.CompareTo(d2.price) : (i1 ? -1 : 1);
				}
			);
		}
		
		
		dollIDs = new List<int>();
		dolls.ForEach((Doll doll) => {
			dollIDs.Add(doll.id);
		});
		dollsTransform = new List<Transform>();
		ShownDollIDs = new List<int>();
		
		int currentDoll = InsideDataController.Instance.insideDataModel.GetActiveDollId();
		InitAvatar(currentDoll);
		InitList(currentDoll);
		SubscribeToInsidePlayerData();

		if (dontHideList) {
			OnShown(true);
			ChooserGO.SetActive(true);
		}
	}

	#region Methods

	private void InitAvatar(int currentDoll){

		SetDollSprite(currentDoll);
	}

	/// <summary>
	/// The list is always rebuilt from scratch. Earlier tiles are destroyed and both index lists
	/// are cleared, so dollsTransform[i] and ShownDollIDs[i] keep describing the same tile.
	/// </summary>
	private void InitList(int currentDoll){

		

		// очищаем content
		for(int i = Content.childCount-1; i >= 0; i--) {
			MainGUIDollChooseItem item = Content.GetChild(i).GetComponent<MainGUIDollChooseItem>();
			Destroy(Content.GetChild(i).gameObject);
		}
		dollsTransform.Clear();
		ShownDollIDs.Clear();

		List<int> purchased = PlayerDataController.Instance.playerDataModel.GetPurchasedDollsId();
		int count = 0;
		foreach (int id in dollIDs) {
			// The active doll gets no tile. Switching dolls therefore needs a rebuild to swap
			// which doll is left out.
			if( id == currentDoll )
				continue;
			GameObject item = Instantiate(DollChooseItemPrefab) as GameObject;
			MainGUIDollChooseItem doll = item.GetComponent<MainGUIDollChooseItem>();
			bool purchase = false;
			if(!purchased.Contains(id))
			{
				purchase = true;
			}
			doll.Init(id, purchase, DontHideList);
			
			ShownDollIDs.Add(id);

			item.transform.parent = Content;
			// Tiles are stacked 90 units apart going down. With 5 tiles, they sit at y 0, -90,
			// -180, -270 and -360, and ContentLength becomes 90 × 3 = 270.
			item.transform.localPosition = Vector3.down * 90 * count;
			dollsTransform.Add(item.transform);

			count++;
		}

		this.Scroll.ContentLength = 90 * (count - 2);
	}


	public bool TapEvent(GameObject obj, Vector3 pos)
	{

		int closestTileId = CheckTapObject(pos);
		
		if(closestTileId >= 0) {
			OnDollClick(ShownDollIDs[closestTileId]);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the index of the first tile whose screen centre is within 45 scaled units of the tap
	/// on both axes. It returns -1 when the tap is outside the borders or misses every tile. The
	/// counter n always equals i at the break.
	/// </summary>
	public int CheckTapObject(Vector2 pos) {
		int closestTileId = -1;
		if(pos.y <= UpperBorderValue && pos.y >= LowerBorderValue) {
			int sizeDolls = dollsTransform.Count;
			int n = 0;
			for(int i = 0; i < sizeDolls; i++) {
				Vector2 doll =  UICamera.WorldToScreenPoint( dollsTransform[i].position );
				if(Mathf.Abs(doll.x - pos.x) < CLICK_TILE_AREA_SIZE * ScreenScaleX
				   && Mathf.Abs(doll.y - pos.y) < CLICK_TILE_AREA_SIZE * ScreenScaleY ) 
				{
					closestTileId = n;
					break;
				}
				n++;
			}
		}
		return closestTileId;
	}

	private void OnDollClick(int newDollId) {

		// The chooser closes before the selection is processed, even when the same doll was
		// tapped.
		Hide();
		int oldDollId = InsideDataController.Instance.insideDataModel.GetActiveDollId();

		if(oldDollId != newDollId) {
			MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClickGUIButton();
			OnDollChangeByClick(newDollId);
		}
		else {
			Debug.LogWarning("DollChooser :: failed to select doll #" + newDollId + ", selected = " + oldDollId);
		}
	}

	public void OnDollChangeByClick(int newDollId) {

		// For a doll the player does not own, the popup gets a callback that, on the map, creates
		// the doll's map object and then calls this method again. The retry goes on past this
		// check only if the doll is now in the purchased list.
		if (!PlayerDataController.Instance.playerDataModel.GetPurchasedDollsId().Contains(newDollId))
		{
			// Нету куклы,  покажем что можно ее купить
			PopUpManager.Instance.ShowPopUp<BuyDollController>(new object[] { newDollId, (System.Action)(() => { 
				if (!dontHideList) {
					MainGameFacade.Instance.MapDollsController.InitMapDoll(newDollId);
				}
				OnDollChangeByClick(newDollId); 
			}) });
			return;
		}



		if(OnDollSelected != null && !OnDollSelected.Invoke(newDollId))
			return;

		InsideDataController.Instance.insideDataModel.SetActiveDollId(newDollId);
		// Показываем актуальный аватар
		SetDollSprite(newDollId);

		// Задания...
		GameTaskController.Instance.OnChangeDoll();
		if(!DontHideList) {
			// двигаем камеру к доллке

			InsideDataController.Instance.InputLogic.LockAllGUI(true);
			InsideDataController.Instance.TutorialController.LockInput(true);
			// Input is locked during the camera move to the new doll and unlocked in the
			// completion callback, which is the same pattern MainGUIController uses for avatar
			// clicks.
			MainGameFacade.Instance.MapCameraController.MoveTo(MainGameFacade.Instance.MapController.dollsMapDict[newDollId].transform.position, 1.0f, delegate()
			{
				InsideDataController.Instance.InputLogic.LockAllGUI(false);
				InsideDataController.Instance.TutorialController.LockInput(false);
				MainGameFacade.Instance.MapController.dollsMapDict[newDollId].ShowEffectSpawnDoll();
			});
		}

		if(dontHideList) {
			InitList(newDollId);
		}

	}
	
	private void Hide() {
		if(dontHideList)
			return;
		OnChooseDollShown(false);
	}
	
	
	/// <summary>
	/// In always-shown mode, the show argument is ignored and the list is rebuilt and kept visible.
	/// Otherwise, the list is rebuilt only when opening.
	/// </summary>
	public void OnShown(bool show = true)
	{
		if(!started) {
			Start();
		}

		if (dontHideList)
		{
			int currentDoll = InsideDataController.Instance.insideDataModel.GetActiveDollId();
			InitList(currentDoll);
			ChooserGO.SetActive(true);
		}
		else
		{
			ChooserGO.SetActive(show);
			if (show)
			{
				int currentDoll = InsideDataController.Instance.insideDataModel.GetActiveDollId();
				InitList(currentDoll);
			}
		}
	}
	
	private void SetDollSprite(int id)
	{
		if(ActiveDollAvatar != null && ActiveDollAvatar.gameObject != null)
			DollFaceCollectionUtils.SetIconById(ActiveDollAvatar, id);
	}

	#endregion

	private void OnDisable()
	{
		UnsubscribeToInsidePlayerData();
	}
	
	/// <summary>
	/// Updates the doll.
	/// </summary>
	/// <param name='insidePlayerData'>
	/// Inside player data.
	/// </param>
	public void Notify(InsidePlayerData insidePlayerData)
	{
		SetDollSprite(insidePlayerData.activeDollId);
	}
	
	private void SubscribeToInsidePlayerData()
	{
		InsideDataController.Instance.insideDataModel.AddObserverToInsidePlayerData(this);
	}
	
	private void UnsubscribeToInsidePlayerData()
	{
		InsideDataController.Instance.insideDataModel.RemoveObserverToInsidePlayerData(this);
	}
}
}
