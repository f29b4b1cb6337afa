/*
 * Shows effects through EffectsGUIController using the camera set through MainCamera or, when none
 * is set, Camera.main at the time of the call.
 */
using Zendanor;
using UnityEngine;

namespace MiniGames
{
	public class ParticlesController
	{
		private Camera mainCamera;
		private EffectsGUIController EffectsController;
		
		public ParticlesController(EffectsGUIController e)
		{
			EffectsController = e;
		}
		
		public Camera MainCamera {
			set {
				mainCamera = value;
			}
		}
		
		public GameObject ShowEffect(Object effect, Vector3 pos)
		{
			Camera cam;
			if (mainCamera == null)
			{
				cam = Camera.main;
			} else {
				cam = mainCamera;
			}
			return EffectsController.ShowEffect(effect, pos, cam);
		}
	}
}
