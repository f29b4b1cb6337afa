/*
 * Signpost whose Text setter writes its label; Start falls back to a child text mesh when none is
 * assigned.
 */
using UnityEngine;

namespace MiniGames.BalloonRush.Map
{
	public class MilestoneSign : MonoBehaviour 
	{
		[SerializeField]
		private tk2dTextMesh text;
		
		public string Text
		{
			set {
				text.text = value;
			}
		}
		

		private void Start()
		{
			if(text == null)
			{
				text = GetComponentInChildren<tk2dTextMesh>();
			}
		}
	}
}
