/*
 * Map building that opens its own scene when tapped and shows its task marker only while the
 * active task asks for equipping a garment. On start it runs the base setup and then sets the
 * marker. On tap it stores a camera position derived from its own world position and loads the
 * scene in _nameOpeningScene. GetNameScene returns the same name, so the map can find the building
 * by scene name.
 */
using Zendanor.Constants;
using Zendanor.Core;
 
namespace Zendanor
{
	using UnityEngine;

	public class BuildingActiveItemController : ActiveItemController
    {
        public enum BuildingActiveType
        {
            NONE,
            DOLL_SHOP,
            SHOW_ROOM,
        }
		[SerializeField] private BuildingActiveType _type;
        public string _nameOpeningScene = "MiniGame1";

		public override void OnStart()
		{
			base.OnStart();

            CheckAndSetBadgeTask();
        }

		protected override void OnTapEvent()
		{
			InsideDataController.Instance.SetPosCamNext(MainGameFacade.Instance.MapCameraController.CamPositionFromObjectPosition(transform.position));
            Loader.LoadScene(_nameOpeningScene);
		}

		public override string GetNameScene()
        {
            return _nameOpeningScene;
        }

        private void CheckAndSetBadgeTask()
        {
            // The marker test ignores _type, so every building of this class shows it for an
            // unfinished EQUIP_GARMENT task. It is hidden in every other case, including when no
            // series or active task exists.
            if(GameTaskController.Instance.GetTasksSeriesActive() != null && GameTaskController.Instance.GetTasksSeriesActive().ActiveTask != null
               && GameTaskController.Instance.GetTasksSeriesActive().ActiveTask.State == GameTaskState.NOT_COMPLITED
               && GameTaskController.Instance.GetTasksSeriesActive().ActiveTask.Condition.keyNameEnum == GameTaskKeys.EQUIP_GARMENT)
            {
                ShowMarker();
            }
			else
			{
                ShowMarker(false);
			}
        }
    }
}
