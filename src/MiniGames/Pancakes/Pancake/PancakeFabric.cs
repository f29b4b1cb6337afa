/*
 * Drives one pancake from batter to tower. StartBakeCake waits a delay, starts the cow, doll and
 * conveyor animations, and then Bake. Bake waits BAKE_TIME and any pause before MovePancake spawns
 * a pooled cake, tweens it along PancakePath and hands it to PancakesStorage. IsReadyToBake is
 * cleared at the start of each bake, and Reset or outside callers set it back. IsPaused fans out
 * to every animator and to the running tween. The buy button shows an ad popup; when the ad
 * finishes, a tower sprite flies to the drop point and ten common pancakes are added at once.
 */
using System;
using System.Collections;
using UnityEngine;
using PathologicalGames;

using Holoville.HOTween;

using CytaVan.Core;

using Zendanor;

using MiniGames.Pancakes.Box;

using Zendanor.UICommon;

namespace MiniGames.Pancakes.Pancake
{
	public class PancakeFabric : MonoBehaviour {

		[SerializeField]
		private tk2dSprite Mixer;
		
		[SerializeField]
		PancakesStorage PancakesStorage;
		[SerializeField]
		ConveyerScript ConveyerScript;
		[SerializeField]
		CowAnimatorController CowAnimatorController; 
		[SerializeField]
		DollAnimatorController DollAnimatorController;
		/// <summary>
		/// Needs at least four points: 0 is the spawn point, 1 and 2 are waypoints, and 3 is the
		/// drop point over the tower.
		/// </summary>
		[SerializeField]
		Transform[] PancakePath;
		[SerializeField]
		float BAKE_TIME = .5f;
		[SerializeField]
		float ANIMATION_TIME = .9f;
		
		[SerializeField()]
		private GUIButtonViewHolder btnBuyPancakes;
		
		[SerializeField]
		private Transform cakeTowerSprite;
		
		private const int PURCHASED_PANCAKES_COUNT = 10;
		
		public delegate void OnCakeBakedEvent();
		public OnCakeBakedEvent OnCakeBaked;
		
		//изменяется для блокировки выпечки при накладывании popup'ов
		private bool _isPaused = false;
		private bool _isReadyToBake = true;
		
		private bool isGUILocked = false;
		
		private int bakeGeneration = 0;
		
		private bool hasMixer;
		
		private SpawnPool cakesPool;
		private ParticlesController ParticlesController;
		
		/// <summary>
		/// Also shows or hides the mixer sprite; with a mixer, cakes use the x2 model and count
		/// double height in PancakesStorage.
		/// </summary>
		public bool HasMixer {
			get {
				return hasMixer;
			}
			set {
				hasMixer = value;
				Mixer.gameObject.SetActive(value);
			}
		}
		
		public void SetParticlesController(ParticlesController particlesController)
		{
			this.ParticlesController = particlesController;
		}
		
		public bool IsReadyToBake{ 
			get{
				return _isReadyToBake;
			}
			
			set{
				_isReadyToBake = value;
			}
		}
		
		public bool IsPaused {
			get {
				return _isPaused;
			}
			
			set {
				_isPaused = value;
				
				CowAnimatorController.Pause(value);
				DollAnimatorController.Pause(value);
				ConveyerScript.Pause(value);
				
				// The move tween is paused in place rather than killed, so resuming continues the
				// same flight; it is null between moves.
				if(pancakeTransitionTween != null)
				{
					if (value)
					{
						pancakeTransitionTween.Pause();
					}
					else
					{
						pancakeTransitionTween.Play();
					}
				}
			}
		}

		// Use this for initialization
		void Start () {
			PoolManager.Pools.TryGetValue("pool_ingredients", out cakesPool);
			
			btnBuyPancakes.OnClick += OnBuyButton;	
		}
		
		void OnDestory() {
			StopAllCoroutines();
		}
		
		public void StartBakeCake(PancakeEnum cakeType, float delay)
		{
			StartCoroutine( DelayBake(cakeType, delay));
		}
		
		public void Reset() {
			// A MovePancake that is already running is not stopped and still delivers its cake.
			StopCoroutine("Bake");
			bakeGeneration++;
			IsReadyToBake = true;
			HasMixer = false;
			ConveyerScript.Reset();
			
			Animate(false);
		}
		
		public void OnLevelFinish() {
			
			
			IsPaused = true;
		}
		
		public void OnMixerGained() {
			if (Debug.isDebugBuild)
				Debug.Log("Fabric :: OnMixerGained");
			HasMixer = true;
			
		}
		
#region ==================================Abstract functions====================================

		
		private Transform CreateCake(PancakeEnum cakeType)
		{
			bool mixer = HasMixer;
			
			// Pool names join the enum's int value with an x2 suffix for the mixer, e.g. value 1
			// with the mixer gives pancakeResult1x2.
			Transform cake = cakesPool.Spawn("pancakeResult" + ModelIdForType(cakeType) + (mixer ? "x2" : string.Empty));
			cake.parent = transform;
			cake.localPosition = PancakePath[0].localPosition;
			
			return cake;			
		}
		
		private int ModelIdForType(PancakeEnum type)
		{
			int modelID;
			
			modelID = (int)type;
			
			return modelID;
		}
		
#endregion Abstract functions

#region Pancake placement
		
		private void OnBuyButton()
		{
			// Set only during AddPurchasedPancakes and for one second after it, so a second
			// purchase can't start while the first is animating.
			if(isGUILocked)
			{
				return;
			}
			
			Action<AdsShowResult> del = delegate(AdsShowResult result){
				
				if(result == AdsShowResult.Finished){	
					StartCoroutine("AddPurchasedPancakes");
				}
				
			};
			
			FindObjectOfType<MiniGamePopupManager>().ShowPopup<WatchPopupController>(del, MiniGameEnum.Pancakes);
		}
		
		private IEnumerator AddPurchasedPancakes()
		{
			isGUILocked = true;
			InsideDataController.Instance.InputLogic.LockAll(true);
			
			PancakeEnum cakeType = PancakeEnum.COMMON;
			
			Vector3 origPos = cakeTowerSprite.localPosition;
			cakeTowerSprite.gameObject.SetActive(true);
			// The tower sprite flies to the drop point over 1 s, then it is hidden and moved back
			// so it can be shown again.
			Tweener t = HOTween.To(cakeTowerSprite, 1f, "position", PancakePath[3].position);
			
			yield return StartCoroutine(t.WaitForCompletion());
			cakeTowerSprite.gameObject.SetActive(false);
			cakeTowerSprite.localPosition = origPos;
			
			Transform cake = CreateCake(cakeType);
			
			InsideDataController.Instance.InputLogic.LockAll(false);
			
			// AddCakes spawns ten copies of this cake, despawns the cake itself, and adds 10 to
			// the height, or 20 with the mixer.
			PancakesStorage.AddCakes(cake,cakeType, HasMixer, PURCHASED_PANCAKES_COUNT);
			
			yield return new WaitForSeconds(1);
			isGUILocked = false;
		}
		
		private IEnumerator DelayBake(PancakeEnum cakeType, float delay)	
		{
			IsReadyToBake = false;
			int generation = bakeGeneration;
			
			yield return new WaitForSeconds(delay);
			
			if(generation != bakeGeneration)
			{
				yield break;
			}
			
			Animate();
			// Started by name so that Reset's StopCoroutine("Bake") can cancel it.
			StartCoroutine("Bake", cakeType);
		}
		
		private void Animate(bool start = true)
		{
			if(start)
			{
				CowAnimatorController.Run();
				DollAnimatorController.Bake();
			}
			else
			{
				CowAnimatorController.Idle();
				DollAnimatorController.Idle();
			}
			
			ConveyerScript.Animate(start);
		}
		
		private IEnumerator Bake(PancakeEnum cakeType)
		{
			yield return new WaitForSeconds(BAKE_TIME);
			
			// Delivery also waits out any pause that began during the bake time.
			while(IsPaused)
			{
				yield return 0;
			}
			
			StartCoroutine("MovePancake", cakeType);
		    
			// The animators stop here only if another caller has already marked the fabric ready
			// to bake again; otherwise they keep running.
			yield return new WaitForSeconds(ANIMATION_TIME/4);
			
			if(IsReadyToBake)
			{
				Animate(false);
			}
		}
		
		Sequence pancakeTransitionTween = null;
	
		private IEnumerator MovePancake(PancakeEnum cakeType)
		{
			Transform cake = CreateCake(cakeType);
			
			// The segments take 30%, 50% and 20% of ANIMATION_TIME, e.g. 0.27, 0.45 and 0.18 s at
			// the default 0.9 s.
			pancakeTransitionTween = new Sequence();
						
			pancakeTransitionTween.Append(HOTween.To(cake, ANIMATION_TIME*0.3f, "localPosition", PancakePath[1].localPosition));
			pancakeTransitionTween.Append(HOTween.To(cake, ANIMATION_TIME*0.5f, "localPosition", PancakePath[2].localPosition));
			pancakeTransitionTween.Append(HOTween.To(cake, ANIMATION_TIME*0.2f, "localPosition", PancakePath[3].localPosition));

			pancakeTransitionTween.Play();
			yield return StartCoroutine(pancakeTransitionTween.WaitForCompletion());
			pancakeTransitionTween = null;
			
			ParticlesController.ShowEffect(MG1EffectStorage.Instance.Effect_Pancake, PancakePath[3].position);
			
			PancakesStorage.AddCakes(cake,cakeType, HasMixer);
			
		}
		
#endregion Pancake placement
		
	}
}
