/*
 * Plays the scene for a newly bought doll. First the map is cleared, and input, GUI and saving are
 * locked. The camera glides to the shop spot, the doll appears and runs a timed string of
 * animations, then walks to a second spot while the camera follows. Only after that is the
 * purchase recorded, the tasks built, the data saved and control handed back. Execute runs the
 * first half and ends by calling ExecutePart2, which relies on the doll, pet and camera pose that
 * Execute stored in fields. Each step is chained through nested timed callbacks, so every delay is
 * counted from the step before it.
 */
using UnityEngine;
using CytaVan.Core;
using System;
using Holoville.HOTween;
using Zendanor.Core;
using Zendanor.Constants;
using Holoville.HOTween.Core;

namespace Zendanor {
/// <summary> 
/// Анимация покупки объекта
/// </summary>
public class CutSceneBuyDoll : MonoBehaviour
{
	
	#region Variables
	
	/// <summary>
	/// Camera pose for the first shot; the camera tweens to both its position and its rotation over
	/// 5 seconds.
	/// </summary>
	[SerializeField]
	private Transform _cameraTransformDollShop;
	
	/// <summary>
	/// Only its rotation is used, for a 2 second turn in ExecutePart2 while the camera stays in
	/// place.
	/// </summary>
	[SerializeField]
	private Transform _cameraTransformDollShop2;
	
	[SerializeField]
	private Transform _cameraTransformShowRoom;
	
	/// <summary>
	/// Camera pose reached over 8 seconds while the doll walks to the second spot.
	/// </summary>
	[SerializeField]
	private Transform _cameraTransformShowRoom2;
	
	/// <summary>
	/// Serves both as the point MapCameraController.MoveTo heads to and as the spawn point of the
	/// doll.
	/// </summary>
	[SerializeField]
	private Transform _posDollTransformDollShop;
	
	/// <summary>
	/// Walk target of the doll; its rotation is passed along with its position.
	/// </summary>
	[SerializeField]
	private Transform _posDollTransformShowRoom;
	/// <summary>
	/// Set in Execute and read throughout ExecutePart2, so ExecutePart2 must not run before Execute
	/// has reached the MoveTo callback.
	/// </summary>
	private DollMapController _mapDoll;
	private PetMapController _mapPet;
	/// <summary>
	/// Camera pose saved once MoveTo has finished, so the closing tween returns to that spot and
	/// not to where the camera was when Execute was called.
	/// </summary>
	private Vector3 _camBasePosition = Vector3.zero;
	private Quaternion _camBaseRotation = new Quaternion();
	#endregion

    #region CutSceneBuyDoll

	public void Execute( int dollId, Action _callBack )
	{	
		// Raised for the whole scene and lowered only in the last step, just before the callback.
		MainGameFacade.Instance.CutScenesManager.IsCutScenePlayed = true;
				
		// Прерываем процесс передвижения кукол по карте
		MainGameFacade.Instance.MapDollsController.StopMoveDollsOnMap();
		MainGameFacade.Instance.MapController.RemoveAllMapDolls();
				
		// Saving through the tutorial flag stays off until the closing step, which turns it back
		// on before the explicit saves.
		InsideDataController.Instance.TutorialController.isEnableSaveData = false;
		
		InsideDataController.Instance.InputLogic.LockAllGUI( true );
		InsideDataController.Instance.InputLogic.LockAllTouches( true );
		
		MainGameFacade.Instance.GUICommonController.HideAllGUI( true );
			
		MainGameFacade.Instance.MapController.ShowBadges( false );
		
		MainGameFacade.Instance.MapController.HideMarkers();
					
		MainGameFacade.Instance.MapCameraController.MoveTo( _posDollTransformDollShop.position, 4.0f, delegate () {
		
			// The map camera is locked for the whole scene and unlocked only in the final step.
			MainGameFacade.Instance.MapCameraController.SetLock( true );
			
			_camBasePosition = Camera.main.gameObject.transform.position;
			_camBaseRotation = Camera.main.gameObject.transform.rotation;
			
			_mapDoll = MainGameFacade.Instance.MapDollsController.ComposeAndSetDoll( dollId, _posDollTransformDollShop.position );
			_mapPet = MainGameFacade.Instance.MapDollsController.ComposeAndSetPet( _mapDoll );
						
			_mapDoll.ShowBagde( null );
			_mapDoll.DisableEffectTargeting();
			
			// Doll and pet are built now but kept hidden, and are shown only after the camera shot
			// has settled.
			_mapDoll.gameObject.SetActive( false );
			_mapPet.gameObject.SetActive( false );
							
			TweenParms rotationParms = new TweenParms()
				.Prop("rotation", _cameraTransformDollShop.gameObject.transform.rotation )
				.Ease( EaseType.EaseInOutSine );
	
			TweenParms movementParms = new TweenParms()
				.Prop( "position", _cameraTransformDollShop.gameObject.transform.position )
				.Ease( EaseType.EaseInOutSine );
			
			// Only the movement tween carries the completion callback; both tweens last 5 seconds,
			// so the rotation ends at the same time. From here the delays add up: the doll is
			// shown at 2 s, WIN plays at 4 s, BOW at 6.5 s, LOOKAROUND at 10 s, and ExecutePart2
			// runs at 13 s after the camera stops.
			movementParms.OnComplete( delegate() {
				
				StartCoroutine( GameUtils.Waiting( 2.0f, delegate() {
				
					_mapDoll.gameObject.SetActive( true );
					_mapPet.gameObject.SetActive( true );
					
					_mapDoll.ShowEffectSpawnDoll();
					
					_mapDoll.AnimatorDoll.PlayAnimation( AnimationDoll.LOOKAROUND );
										
					StartCoroutine( GameUtils.Waiting( 2.0f, delegate() {
						
						_mapDoll.AnimatorDoll.PlayAnimation( AnimationDoll.WIN );
					
						StartCoroutine( GameUtils.Waiting( 2.5f, delegate() {
						
							_mapDoll.AnimatorDoll.PlayAnimation( AnimationDoll.BOW );
						
							StartCoroutine( GameUtils.Waiting( 3.5f, delegate() {
							
								_mapDoll.AnimatorDoll.PlayAnimation( AnimationDoll.LOOKAROUND );
							
								StartCoroutine( GameUtils.Waiting( 3.0f, delegate() {
																	
									ExecutePart2( dollId, _callBack );
									
								}));																
							}));							
						}));
					}));
				}));
			});
			
			// Both tweens start in the same frame on the same transform, one per property, so they
			// run side by side.
			HOTween.To( Camera.main.gameObject.transform, 5.0f, rotationParms );      
			HOTween.To( Camera.main.gameObject.transform, 5.0f, movementParms );
		});
	}

    #endregion
	
	/// <summary>
	/// Second half of the purchase scene, continuing from Execute with the same doll id and
	/// callback: LOOKDRESS plays at once, SAD at 4 s, and a 2 s camera turn starts at 8 s.
	/// </summary>
	private void ExecutePart2( int dollId, Action _callBack )
	{
		_mapDoll.AnimatorDoll.PlayAnimation( AnimationDoll.LOOKDRESS );
		
		StartCoroutine( GameUtils.Waiting( 4.0f, delegate() {
							
			_mapDoll.AnimatorDoll.PlayAnimation( AnimationDoll.SAD );
							
			StartCoroutine( GameUtils.Waiting( 4.0f, delegate() {
				
				TweenParms rotationParms = new TweenParms()
					.Prop("rotation", _cameraTransformDollShop2.gameObject.transform.rotation )
					.Ease( EaseType.EaseInOutSine );
					
				// Everything else waits for the 2 second turn to end: the exclamation appears at 1
				// s, WAVEHAND plays at 1.5 s, CALL at 3 s, and the walk starts at 4.25 s after the
				// turn.
				rotationParms.OnComplete( delegate() {
				
					StartCoroutine( GameUtils.Waiting( 1.0f, delegate() {
							
						_mapDoll.ShowExclamation( true );
		
						StartCoroutine( GameUtils.Waiting( 0.5f, delegate() {

							_mapDoll.AnimatorDoll.PlayAnimation( AnimationDoll.WAVEHAND );
							
							StartCoroutine( GameUtils.Waiting( 1.5f, delegate() {
									
								_mapDoll.AnimatorDoll.PlayAnimation( AnimationDoll.CALL );
								
								StartCoroutine( GameUtils.Waiting( 1.25f, delegate() {																			
																	
									// Устанавливаем путь движения до нового объекта
									_mapDoll.SetDestination( _posDollTransformShowRoom.position, _posDollTransformShowRoom.rotation );
									
									// The camera follows the walk over 8 seconds toward the second
									// show room pose.
									TweenParms rotationParms1 = new TweenParms()
										.Prop("rotation", _cameraTransformShowRoom2.gameObject.transform.rotation )
										.Ease( EaseType.EaseInOutSine );
						
									TweenParms movementParms1 = new TweenParms()
										.Prop( "position", _cameraTransformShowRoom2.gameObject.transform.position )
										.Ease( EaseType.EaseInOutSine );
 		
									HOTween.To( Camera.main.gameObject.transform, 8.0f, rotationParms1 );      
									HOTween.To( Camera.main.gameObject.transform, 8.0f, movementParms1 );
									
									// After the 8 second follow, three timers start in the same
									// frame and run in parallel, not in sequence: FLIRT at 3 s,
									// the data commit at 3.75 s and the camera return at 7 s, all
									// counted from this point.
									StartCoroutine( GameUtils.Waiting( 8.0f, delegate() {
										
										StartCoroutine( GameUtils.Waiting( 3.0f, delegate() {
											_mapDoll.AnimatorDoll.PlayAnimation( AnimationDoll.FLIRT );									
										}));
										
										StartCoroutine( GameUtils.Waiting( 3.75f, delegate() {
											
											_mapDoll.ShowExclamation( false );
											
											// Order matters here. The purchase and the doll's task
											// series are created, the doll is made active and the
											// active series chosen, all before the badge line
											// reads GetTasksSeriesActive().ActiveTask.
											PlayerDataController.Instance.playerDataModel.AddPurchasedDoll( dollId );
											
											GameTaskController.Instance.CreateTasksSeriesForDoll( dollId );
											
											InsideDataController.Instance.insideDataModel.SetActiveDollId( dollId );
											
											GameTaskController.Instance.ChooseActiveTasksSeries( true ); 
 											
											_mapDoll.DisableEffectTargeting();
											
											_mapDoll.ShowBagde( GameTaskController.Instance.GetTasksSeriesActive().ActiveTask );
											
										}));
										
										// The camera goes back to the pose saved in Execute over 4
										// seconds. The closing step waits 5 seconds, so it runs
										// one second after the tween ends. Counted from the start
										// of the walk, that is 8 + 7 + 5 = 20 seconds before
										// control returns.
										StartCoroutine( GameUtils.Waiting( 7.0f, delegate() {
                                            									
											TweenParms rotationParms2 = new TweenParms()
												.Prop( "rotation", _camBaseRotation )
												.Ease( EaseType.EaseInOutSine );
					
											TweenParms movementParms2 = new TweenParms()
												.Prop( "position", _camBasePosition )
												.Ease( EaseType.EaseInOutSine );
			
											HOTween.To( Camera.main.gameObject.transform, 4.0f, rotationParms2 );      
											HOTween.To( Camera.main.gameObject.transform, 4.0f, movementParms2 );
											
											StartCoroutine( GameUtils.Waiting( 5.0f, delegate() {
												
												InsideDataController.Instance.TutorialController.isEnableSaveData = true;
												
												// Task series for every doll are built only on the
												// first doll; the flag is then set, so later
												// purchases skip this.
												if ( !MotivationSystem.Instance.IsShowFirstDoll )
												{
													GameTaskController.Instance.CreateTasksSeriesForAllDolls();
												}
												
												MotivationSystem.Instance.IsShowFirstDoll = true;
												MotivationSystem.Instance.LastAddDollsId.Clear();
													
												InsideDataController.Instance.insideDataModel.SetActiveDollId( dollId );
																								
												// Both stores are saved only after the save flag is
												// back on and all data changes of the scene are
												// done.
												InsideDataController.Instance.SaveData();
												
												PlayerDataController.Instance.SaveData();
												
												// Unlocking follows the saves, so input returns only
												// once progress is stored.
												MainGameFacade.Instance.MapCameraController.SetLock( false );
	
												InsideDataController.Instance.InputLogic.LockAllGUI( false );
												InsideDataController.Instance.InputLogic.LockAllTouches( false );
												
												MainGameFacade.Instance.GUICommonController.HideAllGUI( false );
				
												MainGameFacade.Instance.MiniGamesController.CheckAndSetStateBadgeTask();
												
												MainGameFacade.Instance.MapController.ShowBadges( true );
												
												InsideDataController.Instance.PuzzleManager.CheckAndSetStateBadgeTask();
	
												MainGameFacade.Instance.GuiMainController.UpdateTasks();
												
												// Find returns null when no active object has this
												// name, and the next line would then throw. Invoke
												// calls CheckAndSetBadgeTask by name with no delay,
												// so a rename is not caught at compile time.
												GameObject stage = GameObject.Find( "prf_Stage" );
												stage.GetComponent<BuildingActiveItemController>().Invoke( "CheckAndSetBadgeTask", 0 );
												
												MainGameFacade.Instance.CutScenesManager.IsCutScenePlayed = false;
												
												// The callback is optional and fires last, after
												// every flag and lock has been restored.
												if ( _callBack != null ) _callBack();
												
											}));
											
										}));

									}));									
								}));
							}));							
						}));
					}));				
				});
				
				HOTween.To( Camera.main.gameObject.transform, 2.0f, rotationParms );
			}));
		}));
	}
}

}
