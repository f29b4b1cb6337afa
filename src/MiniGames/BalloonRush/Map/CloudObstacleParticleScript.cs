/*
 * Makes a pooled cloud obstacle flash lightning at random intervals. Spawning starts a looping
 * coroutine, despawning or pausing stops it, and unpausing starts it again.
 */
using System;
using UnityEngine;
using System.Collections;
using CytaVan.Core;
using MiniGames.BalloonRush.Map;

namespace MiniGames.BalloonRush.Map
{
	public class CloudObstacleParticleScript : MonoBehaviour 
	{
		
		/// <summary>
		/// This field is static and filled only once, so every cloud reuses the first controller
		/// found.
		/// </summary>
		public static ParticlesController ParticlesController;
		public static MG3MusicManager _musicManager;
		
		private void Start() 
		{
			if(ParticlesController == null)
			{
				ParticlesController = FindObjectOfType<AbstractGameController>().getParticlesController();
			}
			
			_musicManager = (MG3MusicManager)FindObjectOfType<AbstractGameController>().GetAbstractMusicManager();
		}
		
		private void OnSpawned() {
			StartCoroutine("DelayParticle");
		}
		
		private void OnDespawned() {
			StopCoroutine("DelayParticle");
		}
		
		public void OnPauseMessage(bool isPause) 
		{
			if(isPause)
			{
				StopCoroutine("DelayParticle");
			}
			else
			{
				StartCoroutine("DelayParticle");
			}
		}
		
		private IEnumerator DelayParticle() 
		{
			while (true) 
			{
				// Each flash waits a random 0.5 to 1.5 seconds.
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.5f));
				
				if(MGBREffectStorage.Instance != null && MGBREffectStorage.Instance.EffectCloudLightning!= null && transform != null) 
				{
					GameObject particles = ParticlesController.ShowEffect(MGBREffectStorage.Instance.EffectCloudLightning, transform.position);
					
					// Parenting keeps the effect moving with the scrolling cloud.
					if(particles != null) particles.transform.parent = transform;
				}
			}
		}
	}
}
