/*
 * Declares a MonoBehaviour with an empty parameterless constructor.
 */
using UnityEngine;

namespace Zendanor
{
	public class CutSceneController : MonoBehaviour
	{
		public CutSceneController ()
		{
		}
	}
}
