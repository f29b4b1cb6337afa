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
				float targetX = 0f;
				float deltaX = 0f;
				// The last layer moves by the full change at once, with no parallaxScale and no
				// smoothing.
				if (i == backGrounds.Length - 1)
				{
					deltaX = _lastPosition.x - base.transform.position.x;
					if (isParallel)
					{
						targetX = backGrounds[i].position.x - deltaX;
					}
					else
					{
						targetX = backGrounds[i].position.x + deltaX;
					}
					backGrounds[i].position = new Vector3(targetX, backGrounds[i].position.y, backGrounds[i].position.z);
				}
				else
				{
					// Other layers move by the change times parallaxScale times (i ×
					// parallaxReductionFactor + 1). With isParallel set, they move the same way as
					// this object. Example: a scale of 0.5, a factor of 0.2, i = 2 and a move of
					// +1 give a target of +0.7. That target is then approached by smoothing ×
					// deltaTime each frame.
					deltaX = (_lastPosition.x - base.transform.position.x) * parallaxScale;
					if (isParallel)
					{
						targetX = backGrounds[i].position.x - deltaX * (i * parallaxReductionFactor + 1f);
					}
					else
					{
						targetX = backGrounds[i].position.x + deltaX * (i * parallaxReductionFactor + 1f);
					}
					backGrounds[i].position = Vector3.Lerp(backGrounds[i].position, new Vector3(targetX, backGrounds[i].position.y, backGrounds[i].position.z), smoothing * Time.deltaTime);
				}
			}
			_lastPosition = base.transform.position;
		}
	}
}
