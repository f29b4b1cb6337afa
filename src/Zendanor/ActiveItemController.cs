/*
 * Base for map buildings that open a scene: it declares GetNameScene for subclasses and holds a
 * doll respawn point. It forwards tap input to the parameterless OnTapEvent. It also makes
 * ShowBadge, ShowBadgeTask and ShowMarker switch the matching object on or off after the base
 * class has run.
 */
using CytaVan.Core;
 
using Zendanor.Constants;
using UnityEngine;


namespace Zendanor
{
    public abstract class ActiveItemController : MapItemController
    {
		[SerializeField] protected Transform _pointRespawnDoll;
		public Transform PointRespawnDoll { get { return _pointRespawnDoll; } }

        public abstract string GetNameScene();

		private string prefabName;

		override public void OnStart()
		{
			base.OnStart();
			
		}

		private void OnTapEvent(InputData e)
		{
			OnTapEvent();
		}

		override public void ShowBadge(bool show = true)
		{
			base.ShowBadge(show);
			if (Badge != null)
			{
				Badge.gameObject.SetActive(show);
			}
		}

        override public void ShowBadgeTask(bool show = true)
        {
            base.ShowBadgeTask(show);
            if (BadgeTask != null)
            {
                BadgeTask.gameObject.SetActive(show);
            }
        }

		public override void ShowMarker(bool show = true)
		{
			base.ShowMarker(show);
			if(marker != null)
							{
				marker.gameObject.SetActive(show);
			}
		}
	}
}
