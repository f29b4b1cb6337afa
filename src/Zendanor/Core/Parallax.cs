/*
 * Scrolls background layers along x by the change in this object's x position each frame.
 */
using System.Diagnostics;
using UnityEngine;

using Debug = UnityEngine.Debug;

namespace Zendanor.Core
{
	public class Parallax : MonoBehaviour
	{
		public Transform[] backGrounds;

		public float parallaxScale;

		public float parallaxReductionFactor;

		public float smoothing;

		private Vector3 _lastPosition;

		public bool isParallel = true;

		private void Start()
		{
			_lastPosition = base.transform.position;
		}

		private void Update()
		{
			for (int i = 0; i < backGrounds.Length; i++)
			{
				float num = 0f;
				float num2 = 0f;
				// The last layer moves by the full change at once, with no parallaxScale and no
				// smoothing.
				if (i == backGrounds.Length - 1)
				{
					num2 = _lastPosition.x - base.transform.position.x;
					if (isParallel)
					{
						num = backGrounds[i].position.x - num2;
					}
					else
					{
						num = backGrounds[i].position.x + num2;
					}
					backGrounds[i].position = new Vector3(num, backGrounds[i].position.y, backGrounds[i].position.z);
				}
				else
				{
					// Other layers move by the change times parallaxScale times (i ×
					// parallaxReductionFactor + 1). With isParallel set, they move the same way as
					// this object. Example: a scale of 0.5, a factor of 0.2, i = 2 and a move of
					// +1 give a target of +0.7. That target is then approached by smoothing ×
					// deltaTime each frame.
					num2 = (_lastPosition.x - base.transform.position.x) * parallaxScale;
					if (isParallel)
					{
						num = backGrounds[i].position.x - num2 * ((float)i * parallaxReductionFactor + 1f);
					}
					else
					{
						num = backGrounds[i].position.x + num2 * ((float)i * parallaxReductionFactor + 1f);
					}
					backGrounds[i].position = Vector3.Lerp(backGrounds[i].position, new Vector3(num, backGrounds[i].position.y, backGrounds[i].position.z), smoothing * Time.deltaTime);
				}
			}
			_lastPosition = base.transform.position;
		}
	}
}
