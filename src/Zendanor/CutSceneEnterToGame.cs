/*
 * Plays the entry scene for a doll at a building chosen by the caller. The doll is placed there,
 * made the active doll with its task series picked, and greets the player. It then walks to a
 * second spot with the camera following and shows its task badge, after which the camera returns
 * and control is restored. Execute runs the walk-in and calls ExecutePart2 at its end; both share
 * the doll, building info and saved camera pose through fields. Delays are chained, each counted
 * from the step before it.
 */
using UnityEngine;
using CytaVan.Core;
using Holoville.HOTween;
using System;
using Zendanor.Core;
using Zendanor.Constants;
using Holoville.HOTween.Core;

namespace Zendanor {
/// <summary> 
/// Анимация входа в игру
/// </summary>
public class CutSceneEnterToGame : MonoBehaviour
{
	#region Variables
	
	[SerializeField]
	private Transform _cameraTransformDollShop;
	
	[SerializeField]
	private Transform _cameraTransformShowRoom;
	
	[SerializeField]
	private Transform _cameraTransformShowRoom2;
	
	[SerializeField]
	private Transform _posDollTransformDollShop;
	
	[SerializeField]
	private Transform _posDollTransformShowRoom;
	private DollMapController _mapDoll;
	private PetMapController _mapPet;
	/// <summary>
	/// Entry of CutScenesManager.BuildingInfo that matches the building argument; its first and
	/// second transforms drive the camera and the doll.
	/// </summary>
	CutScenesManager.CutSceneBuildingInfo _buildingInfo;
	private Vector3 _camBasePosition = Vector3.zero;
	private Quaternion _camBaseRotation = new Quaternion();
	
	#endregion

	public void Execute( int dollId, CutScenesManager.MapBuildingsForCutScene building, Action _callBack )
	{	
		// Raised for the whole scene and lowered only in the last step of ExecutePart2.
		MainGameFacade.Instance.CutScenesManager.IsCutScenePlayed = true;
		
		// Прерываем процесс передвижения кукол по карте
		MainGameFacade.Instance.MapDollsController.StopMoveDollsOnMap();
		MainGameFacade.Instance.MapController.RemoveAllMapDolls();
		
		// There is no break, so if several entries match the building, the last one is kept.
		foreach( CutScenesManager.CutSceneBuildingInfo item in MainGameFacade.Instance.CutScenesManager.BuildingInfo )
		{
		    if ( item.Building == building )
			{
				_buildingInfo = item;
			}
		}
		
		if ( InsideDataController.Instance.TutorialController != null )
		{
		    InsideDataController.Instance.TutorialController.isEnableSaveData = false;
		}
		
		InsideDataController.Instance.InputLogic.LockAllGUI( true );
		InsideDataController.Instance.InputLogic.LockAllTouches( true );
		
		MainGameFacade.Instance.GUICommonController.HideAllGUI( true );
			
		MainGameFacade.Instance.MapController.ShowBadges( false );
		
		MainGameFacade.Instance.MapController.HideMarkers();
					
		// Doll and pet are placed at the first spot, and SetDestination below is given that same
		// spot.
		_mapDoll = MainGameFacade.Instance.MapDollsController.ComposeAndSetDoll( dollId, _buildingInfo.PosDollTransform1.position );
		_mapPet = MainGameFacade.Instance.MapDollsController.ComposeAndSetPet( _mapDoll );
						
		_mapDoll.ShowBagde( null );
				
		_mapDoll.SetDestination( _buildingInfo.PosDollTransform1.position, _buildingInfo.PosDollTransform1.rotation );
		
		_mapDoll.gameObject.SetActive( false );
		_mapPet.gameObject.SetActive( false );
						
		_mapDoll.gameObject.SetActive( true );
		_mapPet.gameObject.SetActive( true );
		
		_mapDoll.ShowEffectSpawnDoll();
		
		// The doll is made active and a series chosen now, before any waiting, so the badge shown
		// in ExecutePart2 reads this series.
		InsideDataController.Instance.insideDataModel.SetActiveDollId( dollId );
		
		GameTaskController.Instance.ChooseActiveTasksSeries( false ); 
																
		MainGameFacade.Instance.MapController.ShowBadges( false );
		
		_mapDoll.DisableEffectTargeting();
		
		// The camera moves over 2 s to the first shot. The pose saved inside the callback is where
		// the scene later returns, not the view from before Execute.
		MainGameFacade.Instance.MapCameraController.MoveTo( _buildingInfo.CameraTransform1.position, 2.0f, delegate() {
			
			MainGameFacade.Instance.MapCameraController.SetLock( true );
			
			_camBasePosition = Camera.main.gameObject.transform.position;
			_camBaseRotation = Camera.main.gameObject.transform.rotation;
			
			TweenParms rotationParms = new TweenParms()
				.Prop("rotation", _buildingInfo.CameraTransform1.rotation )
				.Ease( EaseType.EaseInOutSine );
	
			TweenParms movementParms = new TweenParms()
				.Prop( "position", _buildingInfo.CameraTransform1.position )
				.Ease( EaseType.EaseInOutSine );
			
			// Only the movement tween holds the callback; both tweens last 3 s. From here WAVEHAND
			// plays at once, CALL at 1.5 s, the walk and an 8 s camera follow begin at 2.5 s,
			// FLIRT plays at 12.5 s, and ExecutePart2 runs at 13.25 s.
			movementParms.OnComplete( delegate() {
				
				StartCoroutine( GameUtils.Waiting( 0.0f, delegate() {
				
					_mapDoll.AnimatorDoll.PlayAnimation( AnimationDoll.WAVEHAND );
										
					StartCoroutine( GameUtils.Waiting( 1.5f, delegate() {
						
						_mapDoll.AnimatorDoll.PlayAnimation( AnimationDoll.CALL );
											
						StartCoroutine( GameUtils.Waiting( 1.0f, delegate() {
							
							_mapDoll.SetDestination( _buildingInfo.PosDollTransform2.position, _buildingInfo.PosDollTransform2.rotation );
							
							TweenParms rotationParms1 = new TweenParms()
								.Prop("rotation", _buildingInfo.CameraTransform2.localRotation )
								.Ease( EaseType.EaseInOutSine );
	
							TweenParms movementParms1 = new TweenParms()
								.Prop( "position", _buildingInfo.CameraTransform2.position )
								.Ease( EaseType.EaseInOutSine );
 		
							HOTween.To( Camera.main.gameObject.transform, 8.0f, rotationParms1 );      
							HOTween.To( Camera.main.gameObject.transform, 8.0f, movementParms1 );
							
							// The 10 s wait outlasts the 8 s follow by 2 s, so FLIRT plays with
							// the camera already at rest.
							StartCoroutine( GameUtils.Waiting( 10.0f, delegate() {
								
								_mapDoll.AnimatorDoll.PlayAnimation( AnimationDoll.FLIRT );

								StartCoroutine( GameUtils.Waiting( 0.75f, delegate() {
																	
									ExecutePart2( dollId, _callBack );
									
								}));
							}));																					
						}));
					}));
				}));
			});
			
			HOTween.To( Camera.main.gameObject.transform, 3.0f, rotationParms );      
			HOTween.To( Camera.main.gameObject.transform, 3.0f, movementParms );
		});
	}
	
	/// <summary>
	/// Closing half: the badge shows at once, a 3 s return tween starts after 2 s, and restoration
	/// comes after a further 4 s, one second past the tween's end. Unlike the purchase scene,
	/// nothing is saved here.
	/// </summary>
	private void ExecutePart2( int dollId, Action _callBack )
	{	
		_mapDoll.ShowBagde( GameTaskController.Instance.GetTasksSeriesActive().ActiveTask );

		StartCoroutine( GameUtils.Waiting( 2.0f, delegate() {
			
			TweenParms rotationParms1 = new TweenParms()
				.Prop( "rotation", _camBaseRotation )
				.Ease( EaseType.EaseInOutSine );
	
			TweenParms movementParms1 = new TweenParms()
				.Prop( "position", _camBasePosition )
				.Ease( EaseType.EaseInOutSine );
			
			HOTween.To( Camera.main.gameObject.transform, 3.0f, rotationParms1 );      
			HOTween.To( Camera.main.gameObject.transform, 3.0f, movementParms1 ); 
		
			StartCoroutine( GameUtils.Waiting( 4.0f, delegate() {
				
				if ( InsideDataController.Instance.TutorialController != null )
				{
					InsideDataController.Instance.TutorialController.isEnableSaveData = true;
				}
				
				// The map camera, locked in the MoveTo callback of Execute, is released only here.
				MainGameFacade.Instance.MapCameraController.SetLock( false );

				InsideDataController.Instance.InputLogic.LockAllGUI( false );
				InsideDataController.Instance.InputLogic.LockAllTouches( false );
				
				MainGameFacade.Instance.GUICommonController.HideAllGUI( false );

				MainGameFacade.Instance.MiniGamesController.CheckAndSetStateBadgeTask();
				
				MainGameFacade.Instance.MapController.ShowBadges( true );
				
				InsideDataController.Instance.PuzzleManager.CheckAndSetStateBadgeTask();

				MainGameFacade.Instance.GuiMainController.UpdateTasks();
				
				// The targeting effect comes back only after the locks are released.
				_mapDoll.EnableEffectTargeting();
				
				// Invoke calls CheckAndSetBadgeTask by name with no delay. If no active object
				// named prf_Stage exists, Find returns null and the next line throws.
				GameObject stage = GameObject.Find( "prf_Stage" );
				stage.GetComponent<BuildingActiveItemController>().Invoke( "CheckAndSetBadgeTask", 0 );
					
				MainGameFacade.Instance.CutScenesManager.IsCutScenePlayed = false;
			
				// The callback is optional and is called after every lock is released.
				if ( _callBack != null ) _callBack();
				
			}));
		}));		
	}
	
	private void OnGUI()
	{
	}	
}

}
