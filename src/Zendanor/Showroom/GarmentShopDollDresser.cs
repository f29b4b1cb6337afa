/*
 * Places the selected doll's 3D model on a stand and dresses it. Each garment is written both to
 * the model and to the saved player data, then the task bubble is told about it. ChangeDoll looks
 * the doll up, and CreateDoll loads its prefab from Resources, parents it to the stand and caches
 * DollController and the animator. ChangeDoll must succeed before DressUp or Equipment are used,
 * since both read DollController. DressUp and OnPurchase both ask _cloud.OnDressUp whether the
 * task garment is now owned and worn; if so, OnTaskEquipComplete opens the completion popup
 * anchored on the bubble.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CytaVan.Core;
using Zendanor.Debugging;
using Zendanor.Core;
using Zendanor.Data;

namespace Zendanor.Showroom
{
	public class GarmentShopDollDresser : MonoBehaviour
	{

		[SerializeField] Transform _standDoll;
		[SerializeField] Transform _standPet;
		[SerializeField] GUIShowroomCloudController _cloud;

		GameObject dollImg3D;
		GameObject petImg3D;
		private DollController DollController;
		private AnimationDollControllerExpansion DollAnimator;


		public GameObject Doll3D{
			get{ return _standDoll.gameObject; }
		}

		void Awake(){
			// When the screen ratio is above 0.9, the bubble is shrunk to 0.73 and moved 20 units
			// up and 70 left.
			if( MonoSingleton<ScreenUtils>.Instance.ratio > 0.9f ){
				_cloud.transform.localScale = CommonGUIUtils.ScaleVector3(0.73f);
				_cloud.transform.localPosition += Vector3.up * 20 + Vector3.left * 70;
			}
		}

		public void OnStart(){

		}

		public void ChangeDoll(int dollId){

			var doll = MonoSingleton<DollManager>.Instance.GetDoll( dollId );

			// An unknown id only logs, so the previous doll and controller stay in place.
			if( doll == null ){
				Debug.LogError( "GarmentShopDollDresser :: ChangeDoll failed, doll id = " + dollId );
				return;
			}
			// Doll
			CreateDoll(doll.prefabName);

			// The controller is read from the root of the new instance, while the animator is
			// searched for among its children.
			this.DollController = dollImg3D.GetComponent<DollController>();

			Debug.Log("GarmentShopDollDresser Start, dollId = " + dollId + ", doll = " + doll + ", DollController = " + DollController);
		}

		void CreateDoll(string name){
			if (dollImg3D != null) {
				// DestroyImmediate removes the old doll at once, so only one model is ever
				// parented to the stand.
				DestroyImmediate(dollImg3D);
			}
			
			dollImg3D = null;
			
			string path = "Prefabs/Factory/";
			
			// For a prefab name "X", this loads "Prefabs/Factory/Dolls/X".
			Object prefDoll = Resources.Load(path + "Dolls/" + name);
			
			if (prefDoll != null) {
				dollImg3D = Instantiate (prefDoll) as GameObject;
				if (dollImg3D != null){
					ConfigureLoadedModel( dollImg3D, _standDoll );
					DollAnimator = dollImg3D.GetComponentInChildren<AnimationDollControllerExpansion>();
					if (DollAnimator != null){
						DollAnimator.SetAnimationMode(AnimationControllerMode.SR);
					}
					else{
						MonoLog.LogError(MonoLog.Channel.All, "CollectionDoll3D : Doll not contain AnimationPetController");
					}
				}
			}
		}

		/// <summary>
		/// Loads a pet model from the Pets folder onto the pet stand and starts its ground idle
		/// pattern.
		/// </summary>
		void CreatePet(string name){
			string path = "Prefabs/Factory/";

			Object prefPet = Resources.Load(path + "Pets/" + name);

			if (prefPet != null) {
				petImg3D = Instantiate (prefPet) as GameObject;
				if (petImg3D != null){
					ConfigureLoadedModel( petImg3D, _standPet );
					AnimationPetController animPet = petImg3D.GetComponentInChildren<AnimationPetController>();
					if( animPet != null ){
						animPet.IsFlying = false;
						animPet.PlayPatternIdle();
					}else{
						MonoLog.LogError(MonoLog.Channel.All, "CreatePet : Pet not contain AnimationPetController");
					}
				}
			}
		}

		void ConfigureLoadedModel(GameObject model3d, Transform parent){
			model3d.transform.parent = parent;
			model3d.transform.localPosition = Vector3.zero;
			model3d.transform.localRotation = Quaternion.identity;
			model3d.transform.localScale = Vector3.one;
			// Setting world euler angles after the identity local rotation turns the model 180
			// degrees about Y, whatever the stand's own rotation is.
			model3d.transform.eulerAngles = new Vector3(0, 180, 0);
			// Moved to the "GUI" layer so the model renders with the shop interface.
			CommonGUIUtils.MoveModelToLayer(model3d, "GUI");
		}
		
		public List<Garment> DressUp(Garment newGarment, bool isGarmentPurchased, bool isTask)
		{
			DollController.EquipGarment(newGarment);
			MonoSingleton<PlayerDataController>.Instance.playerDataModel.EquipGarment(newGarment);
			
			bool isTaskGarment = _cloud.OnDressUp(newGarment, isGarmentPurchased);
			// Only a task garment that is already bought completes the task; a task garment that
			// is only tried on gets the happy animation but no popup.
			bool isDressUpTaskGarment = isTaskGarment && isGarmentPurchased;
			// animation body
			if(DollAnimator != null){
                // In task mode the doll reacts happy or unhappy. Otherwise the slot number is cast
                // straight to an animation, so slot values must match AnimationDollSR values.
                if (isTask){
                    if (isTaskGarment)
                    {
                        DollAnimator.PlaySRAnimation(AnimationDollSR.Happy);
                    }
                    else
                    {
                        DollAnimator.PlaySRAnimation(AnimationDollSR.Unhappy);
                    }
                }else
                    DollAnimator.PlaySRAnimation((AnimationDollSR)newGarment.slot);
			}
			
			if (isDressUpTaskGarment)
			{
				OnTaskEquipComplete();
			}
			
			return Equipment;
		}

		public void OnPurchase(Garment equipment){
			// The default purchased=true applies, so buying the task garment completes the task
			// immediately.
			bool isTaskGarment = _cloud.OnDressUp(equipment);
			if (isTaskGarment) {
				OnTaskEquipComplete();
			}
			MonoSingleton<InsideDataController>.Instance.IsBuyNewGarment = true;
		}

		public List<Garment> Equipment {
			get {return DollController.Equipment; }
		}

		public void OnTaskEquipComplete(){
        	// open cloud popup
            MonoSingleton<PopUpManager>.Instance.ShowPopUp<TaskCloudCompletePopupController>( _cloud.transform );
		}
	
	}
}
