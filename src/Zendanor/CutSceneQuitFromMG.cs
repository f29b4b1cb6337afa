/*
 * Plays the short scene shown on return from a mini-game. Execute marks a cut scene as playing,
 * clears the map dolls, and locks input, the GUI and the map camera. It then jumps the camera to
 * the building that matches the task's condition and places a freshly composed doll and pet at
 * that building's third doll point. After a short wait the doll reacts according to the task
 * state, and a little later the camera tweens back to the pose it had before. Everything switched
 * off at the start is switched back on in the tween's completion handler, which ends by calling
 * the caller's callback.
 */
using UnityEngine;
using Zendanor.Core;
using Holoville.HOTween;
using System;
using Zendanor.Constants;
using CytaVan.Core;

namespace Zendanor {
    public class CutSceneQuitFromMG : MonoBehaviour {

        private DollMapController _mapDoll;
        private PetMapController _mapPet;
        /// <summary>
        /// Filled by Execute from CutScenesManager.BuildingInfo; only its third camera and doll
        /// transforms are used here.
        /// </summary>
        private CutScenesManager.CutSceneBuildingInfo _buildingInfo;
        /// <summary>
        /// Camera pose saved at the start of Execute and used as the target of the closing tweens,
        /// so the player ends up where they were.
        /// </summary>
        private Vector3 _camBasePosition = Vector3.zero;
        private Quaternion _camBaseRotation = new Quaternion();

        /// <summary>
        /// The callback may be null, and it runs only after the camera has finished returning and
        /// all locks are released.
        /// </summary>
        public void Execute(int dollId, GameTask task, Action _callBack) {
            MainGameFacade.Instance.CutScenesManager.IsCutScenePlayed = true;
            MainGameFacade.Instance.MapDollsController.StopMoveDollsOnMap();
            MainGameFacade.Instance.MapController.RemoveAllMapDolls();
            // Captured before the camera is moved below; reading it later would store the
            // cut-scene pose and the closing tween would not return to the map view.
            _camBasePosition = Camera.main.gameObject.transform.position;
            _camBaseRotation = Camera.main.gameObject.transform.rotation;

            // The state is read once here, so the reaction chosen a second later reflects the task
            // as it was when the scene began.
            GameTaskState taskState = task.State;
            CutScenesManager.MapBuildingsForCutScene tmpMBCS = MainGameFacade.Instance.CutScenesManager.GetCutSceneBuilding(task.Condition.keyNameEnum, task.Condition.parameters);
            // Every entry is checked and no loop break is used, so if several entries share the
            // same building, the last one wins.
            foreach (CutScenesManager.CutSceneBuildingInfo csi in MainGameFacade.Instance.CutScenesManager.BuildingInfo) {
                if (csi.Building == tmpMBCS) {
                    _buildingInfo = csi;
                }
            }

            // Data saving in the tutorial is paused for the whole scene and turned back on in the
            // tween's completion handler.
            if (InsideDataController.Instance.TutorialController != null) {
                InsideDataController.Instance.TutorialController.isEnableSaveData = false;
            }
            InsideDataController.Instance.InputLogic.LockAllGUI(true);
            InsideDataController.Instance.InputLogic.LockAllTouches(true);
            MainGameFacade.Instance.GUICommonController.HideAllGUI(true);
            MainGameFacade.Instance.MapController.ShowBadges(false);
            MainGameFacade.Instance.MapController.HideMarkers();
            MainGameFacade.Instance.MapCameraController.SetLock(true);

            // The camera jumps straight to the building view, with no tween on the way in.
            Camera.main.gameObject.transform.position = _buildingInfo.CameraTransform3.position;
            Camera.main.gameObject.transform.rotation = _buildingInfo.CameraTransform3.rotation;
            _mapDoll = MainGameFacade.Instance.MapDollsController.ComposeAndSetDoll(dollId, _buildingInfo.PosDollTransform3.position);
            _mapPet = MainGameFacade.Instance.MapDollsController.ComposeAndSetPet(_mapDoll);
            _mapDoll.SetRotation(_buildingInfo.PosDollTransform3.rotation);
            _mapDoll.DisableEffectTargeting();
            // Doll and pet are switched off while the doll's badge is cleared, then switched back
            // on together.
            _mapDoll.gameObject.SetActive(false);
            _mapPet.gameObject.SetActive(false);
            _mapDoll.ShowBagde(null);
            _mapDoll.gameObject.SetActive(true);
            _mapPet.gameObject.SetActive(true);

            // One second in, the doll reacts: SAD for an unfinished task, WIN for a finished but
            // unprocessed one, and nothing for any other state. SAD fires only if the doll's
            // current animator state is tagged Idle, while WIN always fires.
            StartCoroutine(GameUtils.Waiting(1, delegate() {
                switch (taskState) {
                    case GameTaskState.NOT_COMPLITED:
                        _mapDoll.AnimatorDoll.PlayAnimation(AnimationDoll.SAD);
                        break;
                    case GameTaskState.COMPLITE_AND_NOT_PROCESSED:
                        _mapDoll.AnimatorDoll.PlayAnimation(AnimationDoll.WIN);
                        break;
                }
            }));

            // Three seconds in, rotation and position are tweened back over the same 1.5 s with
            // the same ease, so both finish together. Only the position tween carries the
            // completion handler, so restoring the map waits for it, about 4.5 s after Execute
            // starts.
            StartCoroutine(GameUtils.Waiting(3, delegate() {
                TweenParms tmpRC = new TweenParms();
                tmpRC.Prop("rotation", _camBaseRotation).Ease(EaseType.EaseInOutQuad);
                TweenParms tmpPC = new TweenParms();
                // Undoes the setup in roughly reverse order, then refreshes task badges and the
                // task list so the result of the mini-game shows on the map.
                tmpPC.Prop("position", _camBasePosition).Ease(EaseType.EaseInOutQuad).OnComplete(delegate() {
                    if (InsideDataController.Instance.TutorialController != null) {
                        InsideDataController.Instance.TutorialController.isEnableSaveData = true;
                    }
                    MainGameFacade.Instance.MapCameraController.SetLock(false);
                    InsideDataController.Instance.InputLogic.LockAllGUI(false);
                    InsideDataController.Instance.InputLogic.LockAllTouches(false);
                    MainGameFacade.Instance.GUICommonController.HideAllGUI(false);
                    MainGameFacade.Instance.MiniGamesController.CheckAndSetStateBadgeTask();
                    MainGameFacade.Instance.MapController.ShowBadges(true);
                    _mapDoll.EnableEffectTargeting();
                    InsideDataController.Instance.PuzzleManager.CheckAndSetStateBadgeTask();
                    MainGameFacade.Instance.GuiMainController.UpdateTasks();
                    // Invoke with a delay of 0 schedules the method by its name on the stage's
                    // component rather than calling it directly.
                    GameObject.Find("prf_Stage").GetComponent<BuildingActiveItemController>().Invoke("CheckAndSetBadgeTask", 0);
                    // Cleared only here, so IsCutScenePlayed stays true for the whole scene,
                    // including the camera's return.
                    MainGameFacade.Instance.CutScenesManager.IsCutScenePlayed = false;
                    if (_callBack != null)
                        _callBack();
                });
                HOTween.To(Camera.main.gameObject.transform, 1.5f, tmpRC);
                HOTween.To(Camera.main.gameObject.transform, 1.5f, tmpPC);
            }));
        }

        void OnGUI() {
        }
    }
}
