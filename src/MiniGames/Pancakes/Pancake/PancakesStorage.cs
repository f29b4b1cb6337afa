/*
 * Builds the pancake tower and reports its height. AddCakes stacks pooled copies above the current
 * top and shifts the tower and spring down by the same amount, so the top stays in place on
 * screen. Every change to CakesHeight goes through its private setter, which updates the floating
 * +N splash, the result text, the score manager and the ruler. Reset despawns every stacked cake
 * and restores the saved start positions. SetScoreManager and SetMusicManager must be called
 * before the first cake is added.
 */
using UnityEngine;
using PathologicalGames;

using Zendanor;
using CytaVan.Core;


using Zendanor.UICommon;

namespace MiniGames.Pancakes.Pancake
{
	public class PancakesStorage : MonoBehaviour {	
		
		/// <summary>
		/// Local vertical spacing per unit of height.
		/// </summary>
		private const float CAKE_HEIGHT = 1.59f;
		
		[SerializeField]
		private Transform PancakesHome;
		
		[SerializeField]
		private Transform Ruler;
		[SerializeField]
		private RulerScript RulerScript;
		[SerializeField]
		private Transform PancakesSpring;
		
		private ScoreProgressAwardsManager ScoreManager;
		
		[SerializeField]
		private tk2dTextMesh TextResultHeight;
		[SerializeField]
		private tk2dTextMesh[] NewHeightSplashes;
		int numNewHeightSplash = 1;
		
		
		private string HEIGHT_TEXT_MASK = "{0} sm";
		
		[SerializeField]
		Transform _posNewHeightSplash;
		Vector3 _posBaseNewHeightSplash;
		
		[SerializeField]
		BonusSpawnerGUI _bonusSpawnerGUI;
		
		private SpawnPool cakesPool;
		
		private	Vector3 SpringOrigin;
		private	Vector3 RulerOrigin;
		private	Vector3 PancakesHomeOrigin;
		
		public int HeightToSwitchToAllIngredients = 10;
		
		private int CakesCount;
		
		private int _cakesHeight;
		
		private MG1MusicManager MusicManager;
		
		public void SetMusicManager(MG1MusicManager mm)
		{
			MusicManager = mm;
		}
		
		public int CakesHeight
		{
			get
			{
				return _cakesHeight;
			}
			
			private set
			{
				
				int oldHeight = _cakesHeight;
				int newHeight = value;
				_cakesHeight = value;
				
				int heightDiff = (newHeight - oldHeight);
				if(heightDiff > 0)
				{
					NewHeightSplashes[numNewHeightSplash-1].text = "+" 
																 + string.Format(HEIGHT_TEXT_MASK, heightDiff);
					// Toggles between splash 1 and 2 (2/1 = 2, 2/2 = 1), so NewHeightSplashes
					// needs at least two entries.
					numNewHeightSplash = 2/numNewHeightSplash;
				}
				
				OnHeightChanged(heightDiff > 0, heightDiff);
			}
		}
		
		void Start (){
			
			// The localized mask replaces the default before the first text is formatted below.
			HEIGHT_TEXT_MASK = MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey("length_cm");
			
			PoolManager.Pools.TryGetValue("pool_ingredients", out cakesPool);
			
			CakesCount = 0;
			CakesHeight = 0;
			
			SpringOrigin = PancakesSpring.localPosition;
			RulerOrigin = Ruler.localPosition;
			
			for(int i = 0; i < NewHeightSplashes.Length; ++i)
			{
				NewHeightSplashes[i].gameObject.SetActive(false);
			}
			
			PancakesHomeOrigin = PancakesHome.localPosition;
			
			_posBaseNewHeightSplash = NewHeightSplashes[0].gameObject.transform.localPosition;
		}
		
		
		
		public void AddCakes(Transform cake, PancakeEnum cakeType, bool hasMixer, int count = 1)
		{
			// CakeHeight is always 1, so each cake counts 1, or 2 with the mixer.
			int height = PancakeEnumUtils.CakeHeight(cakeType) * (hasMixer ? 2 : 1);
			
			Transform prefab = cake;
			
			for(int i = 0; i < count; ++i)
			{
				cake = cakesPool.Spawn(prefab, prefab.parent);
				cake.parent = PancakesHome;
				// E.g. at height 4 with one mixer cake: y = (4 + 2) × 1.59 = 9.54; z steps 0.01
				// per cake so each lies at its own depth.
				cake.localPosition = new Vector3(0, (CakesHeight + (height*(i+1))) * CAKE_HEIGHT, (CakesCount+(i+1) )* 0.01f);
				PancakesHome.localPosition -= Vector3.up * (float)height * CAKE_HEIGHT;
				PancakesSpring.localPosition -= Vector3.up * (float)height * CAKE_HEIGHT;
			}
			
			CakesCount += count;
			CakesHeight += height * count;
			
			Debug.Log("PancakesStorage :: AddCakes. CakesHeight = " + CakesHeight +", CakesCount = "+ CakesCount+", count = "+count);
			// The passed cake only serves as a template and goes back to the pool.
			cakesPool.Despawn(prefab);
			MusicManager.PlayOnPancake();
		}
		
		private void OnHeightChanged(bool animateSplash, int diff)
		{
			if(animateSplash)
			{
				_bonusSpawnerGUI.SpawnBonus(AwardEnum.TEXT, "+"+string.Format(HEIGHT_TEXT_MASK, diff));
			}
			
			TextResultHeight.text = string.Format(HEIGHT_TEXT_MASK, CakesHeight);
			
			// Zero height (from Start or Reset) skips scoring and the ruler, so the ruler keeps
			// its last length until the next cake.
			if(CakesHeight == 0 )
			{
				return;
			}
			
			ScoreManager.ProcessScore(CakesHeight);
			
			RulerScript.SetLength(CakesHeight);
					
			if(CakesHeight > HeightToSwitchToAllIngredients) {
				MiniGames.Pancakes.Box.BoxAreaModel.MAX_INGREDIENT = 5;
				// Raising the threshold to 9999 makes the switch to five ingredients happen only
				// once.
				HeightToSwitchToAllIngredients = 9999;
			}
		}
		
		public void Reset() {
			CakesHeight = 0;
			CakesCount = 0;
			
			for(int i = PancakesHome.childCount - 1; i >= 0; --i)
				cakesPool.Despawn(PancakesHome.GetChild(i));
			
			PancakesSpring.localPosition = SpringOrigin;
			Ruler.localPosition = RulerOrigin;
			PancakesHome.localPosition = PancakesHomeOrigin;
		}
		
		public void SetScoreManager(ScoreProgressAwardsManager am)
		{
			ScoreManager = am;
		}
	}
}
