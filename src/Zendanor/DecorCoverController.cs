/*
 * Drives the cover shown over an unbuilt decor piece. Its MapDecor spawns it and links itself
 * through SetMapDecor. A tap asks that decor to build only when the active quest task is to build
 * exactly this puzzle element, and the Show methods let the decor toggle the optional marker,
 * badge and effect children.
 */
using UnityEngine;
using CytaVan.Core;

namespace Zendanor
{
    /**
     * Component that handler cover on puzzle element obj
     */ 
    public class DecorCoverController : MonoBehaviour
    {
        /**
         * Original obj (puzzle element) 
         */ 
        private MapDecor _mapDecor;

        [SerializeField]
        private GameObject _badgeTask;

        [SerializeField]
        private GameObject _marker;

        [SerializeField]
        private GameObject _effect;

        /**
         * Call for init
         */ 
        public void SetMapDecor(MapDecor mapDecor)
        {
            _mapDecor = mapDecor;
        }

        /**
         * Call on tap decor
         */ 
        public void OnTapEvent()
        {
            // Task parameters are read as an int array holding puzzle id then element id; with no
            // active series or task, or a task for another element, the tap does nothing.
            if (MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive() != null && 
                MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask != null && 
                MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask.Condition.keyNameEnum == Constants.GameTaskKeys.BUILD_PUZZLE_ELEMENT &&
                ((int[])MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask.Condition.parameters)[0] == _mapDecor.IdPuzzle &&
                ((int[])MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask.Condition.parameters)[1] == _mapDecor.IdInPuzzle && _mapDecor != null)
            {
                // MapDecor itself ignores the request if the piece is already built.
                _mapDecor.ExecuteBuild();
            }
        }

        /// <summary>
        /// Each toggle is skipped when its child object is not assigned.
        /// </summary>
        public void ShowMarker(bool isEnable)
        {
            if (_marker != null)
            {
                _marker.SetActive(isEnable);
            }
        }

        public void ShowBadgeTask(bool isEnable)
        {
            if (_badgeTask != null)
            {
                _badgeTask.SetActive(isEnable);
            }
        }

        public void ShowEffect(bool isEnable)
        {
            if (_effect != null)
            {
                _effect.SetActive(isEnable);
            }
        }
    }
}
