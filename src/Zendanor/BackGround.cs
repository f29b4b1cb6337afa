/*
 * Moves this object along z by however much the camera's orthographic size changed since the last
 * frame. For example, a size going from 5 to 4 adds 1 to z.
 */
using UnityEngine;

namespace Zendanor
{
	public class BackGround : MonoBehaviour
	{
		[SerializeField]
		private Camera _camera;

		private float _lastSizeOrt;

		private void Start()
		{
			_lastSizeOrt = _camera.orthographicSize;
		}

		private void Update()
		{
			float sizeChange = _lastSizeOrt - _camera.orthographicSize;
			base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, base.transform.position.z + sizeChange);
			_lastSizeOrt = _camera.orthographicSize;
		}
	}
}
