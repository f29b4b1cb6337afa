/*
 * Pickup that, when triggered after a pool spawn, reports a collected assistant to the game
 * controller and despawns itself.
 */
using UnityEngine;
using MiniGames;
using CytaVan.Core;
using MiniGames.BalloonRush.Map;

namespace MiniGames.BalloonRush.Map
{
	public class MapBonusAssistant : MapBonusAbstractItemBR 
	{
		public MapBonusAssistant() {
			
		}
		public override void OnTrigger () {
			
			if(isDespawned) return;
			
			OnCollected ();
		}
		
		private void OnCollected() {
			
			GameController.OnAssistantCollected();
			
			DespawnItem();
		}

	}
}
