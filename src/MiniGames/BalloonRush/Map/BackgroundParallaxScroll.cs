/*
 * Scrolls the main texture offset of a shared material while unpaused.
 */
using UnityEngine;

namespace MiniGames.BalloonRush.Map
{
	public class BackgroundParallaxScroll : MonoBehaviour {     
		public bool IsPaused = true;
		public float speedY;
		public float speedX = 0.1f;
		// Update is called once per frame
		void Update() {
			if(IsPaused) return;
			// The offset is Time.time times speed, wrapped into [0,1): speed 0.1 at 12 s gives
			// 0.2. A zero or negative speed holds that axis at 0.
			float offsetY = speedY > 0 ? Mathf.Repeat(Time.time * speedY, 1) : 0f;
			float offsetX = speedX > 0 ? Mathf.Repeat (Time.time * speedX, 1) : 0f;
			Vector2 offset = new Vector2 (offsetX, offsetY);
			renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
		}
	}
}
