/*
 * Where a map decoration stands: its world position and rotation.
 */
using System;
using UnityEngine;

namespace Zendanor.Data
{
	[Serializable]
	public class DecorationData
	{
		public Vector3 position;
		public Quaternion rotation;

		public DecorationData()
		{
			position = Vector3.zero;
			rotation = Quaternion.identity;
		}
	}
}
