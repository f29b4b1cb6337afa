/*
 * Plays a short scene after an outfit is bought. The map is cleared and input, GUI and saving are
 * locked. The camera jumps straight to the show room shot, where the doll is placed and cheers.
 * The camera then eases back to where it was before the scene, and every lock is released. No
 * player data is changed or saved here, and timing runs on two timers started together in Execute.
 */
using UnityEngine;
using Zendanor.Core;
using CytaVan.Core;
using Holoville.HOTween.Core;
using System;
using Holoville.HOTween;
using Zendanor.Constants;

namespace Zendanor {
public class CutSceneBuyNewGarment : MonoBehaviour
{
	private DollMapController _mapDoll;
	private PetMapController _mapPet;
	/// <summary>
	/// Entry of CutScenesManager.BuildingInfo for the show room, found in Execute; the camera and
	/// the doll use its third transforms.
	/// </summary>
	CutScenesManager.CutSceneBuildingInfo _buildingInfo;
	private Vector3 _camBasePosition = Vector3.zero;
    private Quaternion _camBaseRotation = new Quaternion();
	
	public void Execute( int dollId, Action _callBack )
	{
		MainGameFacade.Instance.CutScenesManager.IsCutScenePlayed = true;
		
		// Прерываем процесс передвижения кукол по карте
		MainGameFacade.Instance.MapDollsController.StopMoveDollsOnMap();
		MainGameFacade.Instance.MapController.RemoveAllMapDolls();
		
		// Saved before the camera is moved, so the closing tween returns to the view the player
		// had.
		_camBasePosition = Camera.main.gameObject.transform.position;
		_camBaseRotation = Camera.main.gameObject.transform.rotation;
		
		CutScenesManager.MapBuildingsForCutScene building = CutScenesManager.MapBuildingsForCutScene.SHOWROOM;
		
		// There is no break, so if several entries name the show room, the last one wins.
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
		
		// Закрываем от пользователя GUI и прерываем любое вмешательство в игровой процесс
		InsideDataController.Instance.InputLogic.LockAllGUI( true );
		InsideDataController.Instance.InputLogic.LockAllTouches( true );
		
		MainGameFacade.Instance.GUICommonController.HideAllGUI( true );
			
		MainGameFacade.Instance.MapController.ShowBadges( false );
		
		MainGameFacade.Instance.MapController.HideMarkers();
			
		// Переведем на тот объект, на котором будет проходить анимация
		
		MainGameFacade.Instance.MapCameraController.SetLock( true );
		
		// A direct set rather than a tween, so the cut is instant.
		Camera.main.gameObject.transform.position = _buildingInfo.CameraTransform3.position;
		Camera.main.gameObject.transform.rotation = _buildingInfo.CameraTransform3.rotation;
		
		_mapDoll = MainGameFacade.Instance.MapDollsController.ComposeAndSetDoll( dollId, _buildingInfo.PosDollTransform3.position );
		_mapPet = MainGameFacade.Instance.MapDollsController.ComposeAndSetPet( _mapDoll );
		
		_mapDoll.SetRotation( _buildingInfo.PosDollTransform3.rotation );
		_mapDoll.DisableEffectTargeting();
		
		_mapDoll.gameObject.SetActive( false );
		_mapPet.gameObject.SetActive( false );
		
		_mapDoll.ShowBagde( null );
		
		_mapDoll.gameObject.SetActive( true );
		_mapPet.gameObject.SetActive( true );

		// Both timers start in the same frame and are counted from Execute, not from each other:
		// WIN plays at 1 s and the camera return begins at 3 s.
		StartCoroutine( GameUtils.Waiting( 1.0f, delegate() {
			
			_mapDoll.AnimatorDoll.PlayAnimation( AnimationDoll.WIN );
		}));
			
		StartCoroutine( GameUtils.Waiting( 3.0f, delegate() {
			
			TweenParms rotationParms1 = new TweenParms()
				.Prop("rotation", _camBaseRotation )
				.Ease( EaseType.EaseInOutSine );
					
			TweenParms movementParms1 = new TweenParms()
				.Prop( "position", _camBasePosition )
				.Ease( EaseType.EaseInOutSine );
			
			// Restoration runs only when the 1.5 second return ends, 4.5 seconds after Execute.
			movementParms1.OnComplete( delegate() {
								
				if ( InsideDataController.Instance.TutorialController != null )
				{
					InsideDataController.Instance.TutorialController.isEnableSaveData = true;
				}
					
				MainGameFacade.Instance.MapCameraController.SetLock( false );
				
				InsideDataController.Instance.InputLogic.LockAllGUI( false );
				InsideDataController.Instance.InputLogic.LockAllTouches( false );	
					
				MainGameFacade.Instance.GUICommonController.HideAllGUI( false );
			
				MainGameFacade.Instance.MiniGamesController.CheckAndSetStateBadgeTask();
				
				MainGameFacade.Instance.MapController.ShowBadges( true );
				
				// The targeting effect, turned off at placement, is turned back on once the player
				// can act again.
				_mapDoll.EnableEffectTargeting();
				
				InsideDataController.Instance.PuzzleManager.CheckAndSetStateBadgeTask();

				MainGameFacade.Instance.GuiMainController.UpdateTasks();
				
				GameObject stage = GameObject.Find( "prf_Stage" );
				stage.GetComponent<BuildingActiveItemController>().Invoke( "CheckAndSetBadgeTask", 0 );
					
				MainGameFacade.Instance.CutScenesManager.IsCutScenePlayed = false;
					
				// The callback is optional and is called last.
				if ( _callBack != null ) _callBack();
			});

			HOTween.To( Camera.main.gameObject.transform, 1.5f, rotationParms1 );      
			HOTween.To( Camera.main.gameObject.transform, 1.5f, movementParms1 );
		}));				
	}
	
	private void OnGUI()
	{
	}	
}

}
