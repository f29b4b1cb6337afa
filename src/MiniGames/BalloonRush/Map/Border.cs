/*
 * Empty component with no state or logic; only its presence on a GameObject matters.
 */
using UnityEngine;
using MiniGames.BalloonRush.Map;

namespace MiniGames.BalloonRush.Map 
{
	public class Border : MonoBehaviour 
	{
		public Border	() 
		{
		}
	}
}
