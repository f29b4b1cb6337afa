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
			CytaVan.Core.ScreenUtils instance = CytaVan.Core.MonoSingleton<CytaVan.Core.ScreenUtils>.Instance;
			float ratio = CytaVan.Core.MonoSingleton<CytaVan.Core.ScreenUtils>.Instance.ratio;
			float num = 1f / ratio;
			if (!num.Equals(1f))
			{
				MeshRenderer[] componentsInChildren = GetComponentsInChildren<MeshRenderer>();
				MeshRenderer[] array = componentsInChildren;
				foreach (MeshRenderer meshRenderer in array)
				{
					Transform transform = meshRenderer.transform;
					Vector3 localScale = transform.localScale;
					localScale.x *= num;
					transform.localScale = localScale;
					Vector3 localPosition = transform.localPosition;
					localPosition.x *= num;
					transform.localPosition = localPosition;
				}
			}
		}
	}
}
