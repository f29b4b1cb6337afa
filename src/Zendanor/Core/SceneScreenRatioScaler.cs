/*
 * Stretches or squeezes a scene horizontally to the screen ratio from ScreenUtils by multiplying
 * local x positions, and optionally local x scales, once in Awake.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Zendanor.Core
{
	public class SceneScreenRatioScaler : MonoBehaviour
	{
		public bool OnlyFirstLevelChildren;

		public bool ProcessLocalScale;

		public bool AntiScale;

		private void Awake()
		{
            var sc = CytaVan.Core.MonoSingleton<CytaVan.Core.ScreenUtils>.Instance;
            float ratio = CytaVan.Core.MonoSingleton<CytaVan.Core.ScreenUtils>.Instance.ratio;
			// The default factor is the inverse of the ratio, and AntiScale uses the ratio itself.
			// For example, a ratio of 1.25 gives 0.8, so a child at x = 10 moves to x = 8.
			float scaleX = 1f / ratio;
			if (AntiScale)
			{
				scaleX = ratio;
			}
			// With an exact factor of 1 nothing needs changing, so the method leaves early.
			if (scaleX.Equals(1f))
			{
				return;
			}
			if (OnlyFirstLevelChildren)
			{
				ProcessChildren(scaleX);
			}
			else if (ProcessLocalScale)
			{
				// A scale set on this object already carries every descendant's position and
				// scale, so scaling each level too would apply the factor once per depth.
				Perform(transform, scaleX);
			}
			else
			{
				// GetComponentsInChildren includes this object's own transform as well as every
				// descendant, and each one is scaled in its own local space.
				Transform[] componentsInChildren = GetComponentsInChildren<Transform>();
				foreach (Transform t in componentsInChildren)
				{
					Perform(t, scaleX);
				}
			}
		}

		private void ProcessChildren(float scaleX)
		{
			Transform transform = base.transform;
			int childCount = transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				Perform(transform.GetChild(i), scaleX);
			}
		}

		private void Perform(Transform t, float scale)
		{
			if (ProcessLocalScale)
			{
				Vector3 localScale = t.localScale;
				localScale.x *= scale;
				t.localScale = localScale;
			}
			Vector3 localPosition = t.localPosition;
			localPosition.x *= scale;
			t.localPosition = localPosition;
		}
	}
}
