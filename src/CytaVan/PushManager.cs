/*
 * Declares an empty MonoBehaviour, so attaching PushManager adds no behavior.
 */
using Zendanor.Debugging;
using UnityEngine;

namespace CytaVan
{
	public class PushManager : MonoBehaviour
	{
	}
}
