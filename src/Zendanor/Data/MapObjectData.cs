/*
 * A static map object as saved; no fields are read or written yet.
 */
using System;

namespace Zendanor.Data
{
	[Serializable]
	public class MapObjectData
	{
		public MapObjectData()
		{
		}
	}
}
