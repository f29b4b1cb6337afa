/*
 * Lays out the task popup's three stacked regions: build, dress and mini-games. The build region's
 * daily plate loads its tasks, and any empty region is hidden while the regions below it move up
 * into its place. Any upward shift of the mini-game region is then passed to the sibling
 * TaskPopupController's scroll area, so the list gains the freed height.
 */
using UnityEngine;
using Zendanor.Core;

namespace Zendanor
{
    public class TaskPopupContentManager : MonoBehaviour 
    {
        [SerializeField]
        private GameObject BuildRegion = null;
        [SerializeField]
        private GameObject DressRegion = null;
        [SerializeField]
        private GameObject MinigamesRegion = null;
        [SerializeField]
        private GUITaskItem DressTask = null;
        [SerializeField]
        private GUIDailyTaskPlate BuildingTasks = null;
        [SerializeField]
        private tk2dUIMask ScrollLowerMask = null;

        private bool AllDailyComplete = false;
        private int itemsCount = 0;
        /// <summary>
        /// Count of daily check animations started, which TaskPopupController uses to time its own
        /// animations. It is left unchanged when no build task is complete.
        /// </summary>
        public int DailyAnimationsCount = 0;

        public GUITaskItem InitTasks(GameTask dressTask)
        {
            float minigamesPosition = MinigamesRegion.transform.localPosition.y;
            int complTasksCount = BuildingTasks.LoadTasks();
            // With no build tasks the build region is hidden: mini-games take the dress slot and
            // dress takes the build slot.
            if (complTasksCount < 1)
            {
                BuildRegion.SetActive(false);
                MinigamesRegion.transform.localPosition = DressRegion.transform.localPosition;
                DressRegion.transform.localPosition = BuildRegion.transform.localPosition;
            }
            else
            {
                DailyAnimationsCount = BuildingTasks.AnimateChecked();
            }

            if (dressTask != null)
            {
                DressTask.SetModel(dressTask);
            }
            else
            {
                DressRegion.SetActive(false);
                // Taking the dress region's current position also covers the case above, where
                // dress has already moved into the build slot.
                MinigamesRegion.transform.localPosition = DressRegion.transform.localPosition;
            }

            // The shift is measured against the position read before any moves, so 0 means nothing
            // was hidden.
            float deltaY = Mathf.Abs(minigamesPosition - MinigamesRegion.transform.localPosition.y);
            if (!deltaY.Equals(0f))
            {
                var sa = GetComponent<TaskPopupController>().ScrollArea;
                var deltaPos = new Vector3(0, deltaY, 0);
                ScrollLowerMask.transform.localPosition -= deltaPos;
                // A shift of 120 adds 1.2 to the visible length and to the collider height, and
                // lowers the collider center by 0.6 so its top edge stays in place.
                sa.VisibleAreaLength += deltaY / 100f;
                var ss = sa.collider as BoxCollider;
                ss.size += deltaPos / 100f;
                ss.center -= deltaPos / 200f;
            }
            
            Debug.Log("TaskPopupContentManager :: SetTasks. Daily build tasks count = " + complTasksCount);
            // Returned even when the dress region is hidden, so the caller always gets an item to
            // animate.
            return DressTask;
        }
    }
}
