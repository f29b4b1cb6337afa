/*
 * Holds the main screen's scene references and performs the visual changes requested by
 * MainGUIController. It loads the doll avatar, opens and closes the doll chooser and refreshes the
 * task clouds. It hides or shows the whole interface by moving its renderers between render
 * layers. Start fills in missing build references and points every camera anchor at the UI camera.
 */
using UnityEngine;


using Holoville.HOTween;
using Holoville.HOTween.Core;


using Zendanor;
using Zendanor.Core;
using Zendanor.BuildShop;
using Zendanor.Data;
using Zendanor.Utils;


namespace Zendanor
{
public class MainGUIView : MonoBehaviour 
{
	#region Publics

	public ShopController shopController;
	public BuildMenuController buildMenuController;
	public tk2dTextMesh levelNum;
	public GameObject ButtonSettings;
	
	public GameObject ArrowTask;

	#endregion
	
	#region Inspector Variables
	[SerializeField]
	private GameObject TasksGroup;
	
	[SerializeField]
	private tk2dUIItem BtnOpenTask; 
	
	[SerializeField]
	private tk2dUIItem BtnOpenShop;

	[SerializeField]
	private tk2dUIItem BtnOpenDailyTask;
	
	[SerializeField]
	private tk2dUIItem BtnGameCenter;

	[SerializeField]
	private MainGUIDollChooserController DollChooser;

	[SerializeField]
	private CharacterPrefabLoader dollLoader;
	
	[SerializeField]
	private CloudTasksControllerMainGUI cloudTasksController;

	[SerializeField]
	private ChestPrizePopup chestPrizePopup;

	#endregion

	#region Private Variables
	private bool isGUIHidden = false;
	#endregion
	
	#region Public Variables
	[HideInInspector]
	public BuildModeController buildController;

	#endregion
	
	#region Properties

	public CloudTasksControllerMainGUI CloudTasksController
	{
		get
		{
			return cloudTasksController;
		}
	}

	public ChestPrizePopup ChestPrizePopup
	{
		get
		{
			return chestPrizePopup;
		}
	}

	public bool IsGUIHidden
	{
		get { return isGUIHidden; }
	}
	#endregion

	private void Start()
	{
		if (buildController == null)
		{
			// Scene lookups run only when the inspector left these references empty.
			buildController = FindObjectOfType(typeof(BuildModeController)) as BuildModeController;
		}
		if (buildMenuController == null)
		{
			buildMenuController = FindObjectOfType(typeof(BuildMenuController)) as BuildMenuController;
		}

		Camera camera = MainGameFacade.Instance.UICamera;
		tk2dCameraAnchor[] anchors = GetComponentsInChildren<tk2dCameraAnchor>();
		foreach (tk2dCameraAnchor a in anchors)
		{
			a.AnchorCamera = camera;
		}
	}

	#region Methods
	
	public void HideDollAvatar(bool hide = true){
		// Acts on the object three parents above the doll loader, so the avatar's whole frame
		// hides along with the doll.
		dollLoader.transform.parent.parent.parent.gameObject.SetActive(!hide);
	}

	public void ShowTaskButton(bool show = true){
	}

	public void ShowTaskGroup(bool show = true)
	{
		// The group is hidden by scaling it to zero instead of deactivating it, so its objects
		// stay active.
		TasksGroup.transform.localScale = show ? Vector3.one : Vector3.zero;
	}
	
	
	public void ShowShopButton(bool show = true){
	}
	
	public void ShowGCButton(bool show = true){
		
		BtnGameCenter.gameObject.SetActive(show);
	}

	//сокрытие интерфейса
	public void HideAllGUI(bool hide)
	{
		isGUIHidden = hide;
		// Hiding puts the loaded doll and every child renderer on layer 0, and showing puts them
		// back on the layer named "GUI". The task clouds are told about the change separately.
		int layer = 0;
		if (!hide)
			layer = LayerMask.NameToLayer("GUI");

		// показываем/скрываем куколку
		GameObject loadedCostumeObject = dollLoader.LoadedItem;
		if (loadedCostumeObject != null)
		{
			DollController doll = loadedCostumeObject.GetComponent<DollController>();
			if (doll != null)
				doll.SetLayer(layer);
		}

		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0, length = renderers.Length; i < length; ++i)
		{
			renderers[i].gameObject.layer = layer;
		}

		CloudTasksController.OnGuiHide(hide);
	}

	public tk2dUIItem GetTaskButton()
	{
		return BtnOpenTask;
	}
	
	public tk2dUIItem GetDecorShopButton()
	{
		return BtnOpenShop;
	}

	public void ShowDollChoose(bool show = true)
	{
		DollChooser.OnShown(show);
	}

	public void LoadDoll(int id)
	{
		dollLoader.LoadDoll(id);
	}

	public void OnUpdateTasks() {
		cloudTasksController.OnUpdateTasks();
	}


	#endregion

}
}
