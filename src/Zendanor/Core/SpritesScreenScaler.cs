/*
 * On Start, multiplies the local x scale and x position of every MeshRenderer transform under this
 * object by the inverse of the ScreenUtils ratio. For example, a ratio of 0.8 gives a factor of
 * 1.25, and nothing changes when the factor is exactly 1.
 */
using UnityEngine;

namespace Zendanor.Core
{
	public class SpritesScreenScaler : MonoBehaviour
	{
		private void Start()
		{
			float ratio = CytaVan.Core.MonoSingleton<CytaVan.Core.ScreenUtils>.Instance.ratio;
			float factor = 1f / ratio;
			if (!factor.Equals(1f))
			{
				foreach (MeshRenderer meshRenderer in GetComponentsInChildren<MeshRenderer>())
				{
					Transform transform = meshRenderer.transform;
					Vector3 localScale = transform.localScale;
					localScale.x *= factor;
					transform.localScale = localScale;
					Vector3 localPosition = transform.localPosition;
					localPosition.x *= factor;
					transform.localPosition = localPosition;
				}
			}
		}
	}
}
