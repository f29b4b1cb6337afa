/*
 * Awards bonuses when a score reaches configured targets. The MonoBehaviour wrapper builds an
 * AwardsManager once SetGameController supplies the game controller. Each
 * ScoreProgressAwardsManager.ProcessScore forwards the score to the controller, then lets the
 * AwardsManager mark each reached, unused target as used and play its awards. Each award is
 * applied through the controller after its animation. A sequence can extend itself past its last
 * target by repeating that award at fixed score steps, unchanged, doubled or incremented.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace MiniGames
{
#region AwardsManager

public class ScoreProgressAwardsManager : MonoBehaviour
{
	AwardsManager AwardsManager;
	
	// bonus gained visuals		
	MGBonusGainedAnimation bonusAnimator;

	// visual things	
	AbstractGameController gameController;
	
	public ScoreAwardsSequence[] GameAwardsPacks;

	/// <summary>
	/// Must be called before ProcessScore, ResetBonuses or AnimateBonus, because it creates the
	/// AwardsManager they use.
	/// </summary>
	public void SetGameController(AbstractGameController gc)
	{
		gameController = gc;
		OnStart();
	}
	
	void OnStart()
	{
		// Takes the first MGBonusGainedAnimation in the scene.
		bonusAnimator = GameObject.FindObjectOfType<MGBonusGainedAnimation>();

		this.AwardsManager = new AwardsManager(bonusAnimator, gameController, GameAwardsPacks);
	}
	
	public bool ProcessScore(int score)
	{
        gameController.OnScore(score);

		return this.AwardsManager.OnScore(score);
	}
	
	public void ResetBonuses()
	{
		this.AwardsManager.ResetBonuses();
	}

	public void AnimateBonus(AwardItem[] awards)
	{
		this.AwardsManager.AnimateBonus(awards);
	}
}

public class AwardsManager
{
	MGBonusGainedAnimation bonusAnimator;
	AbstractGameController gameController;
	
	ScoreAwardsSequence[] scoresSequences;
	
	public AwardsManager(MGBonusGainedAnimation _bonusAnimator, AbstractGameController _gameController, ScoreAwardsSequence[] gameAwardsPacks)
	{
		this.bonusAnimator = _bonusAnimator;
		this.gameController = _gameController;
		this.scoresSequences = gameAwardsPacks;
	}
	
	public void ResetBonuses()
	{
		// Items appended by repeats stay in the lists and are reset too.
		foreach (ScoreAwardsSequence scoreSequence in scoresSequences) {
			List<ScoreAwardItem> bonus = scoreSequence.Sequence;
			foreach (ScoreAwardItem item in bonus) {
				item.Used = false;
			}
		}
	}

	public void AnimateBonus(AwardItem[] awards)
	{
		if(awards == null || awards.Length < 1)
			return;

		int cnt = awards.Length;
		AwardEnum[] bonuses = new AwardEnum[cnt];
		int[] count = new int[cnt];

		for (int i = 0; i < cnt; ++i)
		{
			AwardItem awardItem = awards[i];
			bonuses[i] = awardItem.Bonus;
			// Splits award items into parallel type and amount arrays for the animator.
			count[i] = awardItem.value;
		}

		AnimateBonus(bonuses, count);
	}
	
	// animate Bonus from BIG LIST 
	public void AnimateBonus(AwardEnum[] bonuses, int[] count)
	{
		bonusAnimator.OnBonusGainedAnimation(bonuses, 
		q => {
				
				int ind = 0;
				foreach (var bonus in bonuses) {
					gameController.ProcessGainedBonus(bonus, count[ind++]);
				} 
				}, 
            count);
	}
	
	// throw this on any event from game /////////////////////////
	public bool OnScore(int score)
	{
		bool anyChanges = false;

		foreach (ScoreAwardsSequence scoreSequencePart in scoresSequences) 
		{
			bool atLeastOneBonusUsedAndAnimated = false;
			
			List<ScoreAwardItem> scoreSequence = scoreSequencePart.Sequence;
			foreach(ScoreAwardItem scoreAward in scoreSequence)
			{
				// Every unused target at or below the score fires in one call; for example,
				// targets 10 and 20 with score 22 both fire.
				if(scoreAward.Used)
					continue;
				
				if(scoreAward.ScoreTarget > score)
					continue;
			
				AnimateBonus(scoreAward.awards);
				scoreAward.Used = true;
				atLeastOneBonusUsedAndAnimated = true;
			}

			// Extends only when this call awarded something and the last target is now used;
			// short-circuiting skips the index when the list is empty.
			if(atLeastOneBonusUsedAndAnimated && scoreSequencePart.RepeatLast != RepeatAwardAfterMax.NOACTION && scoreSequencePart.RepeatIn > 0 && scoreSequence[scoreSequence.Count - 1].Used)
			{
				// make a copy of last one for repeating
				ScoreAwardItem scoreAwardLast = scoreSequence[scoreSequence.Count - 1];
				ScoreAwardItem scoreAwardNew = new ScoreAwardItem();

				// The new target is the last one plus RepeatIn; for example, 20 with RepeatIn 15
				// gives 35.
				scoreAwardNew.ScoreTarget = scoreAwardLast.ScoreTarget + scoreSequencePart.RepeatIn;

				if(scoreSequencePart.RepeatLast == RepeatAwardAfterMax.KEEP_SAME)
					scoreAwardNew.awards = scoreAwardLast.awards;
				else
				if(scoreSequencePart.RepeatLast == RepeatAwardAfterMax.X_2)
				{
					int cnt = scoreAwardLast.awards.Length;
					AwardItem[] awardsNew = new AwardItem[cnt];
					for (int i = 0; i < cnt; ++i) 
					{
						AwardItem item = scoreAwardLast.awards[i];
						// X_2 doubles every amount; for example, 3 becomes 6, then 12 on the next
						// repeat.
						item.value = item.value * 2;
						awardsNew[i] = item;
					}
					
					scoreAwardNew.awards = awardsNew;
				}
				else
				if(scoreSequencePart.RepeatLast == RepeatAwardAfterMax.INCREASE_BY_1)
				{
					int cnt = scoreAwardLast.awards.Length;
					AwardItem[] awardsNew = new AwardItem[cnt];
					for (int i = 0; i < cnt; ++i) 
					{
						AwardItem item = scoreAwardLast.awards[i];
						item.value = item.value + 1;
						awardsNew[i] = item;
					}
					
					scoreAwardNew.awards = awardsNew;
				}
				
				scoreAwardNew.Used = false;
				// Added after the loop ends, so the new target is checked only from the next
				// OnScore call, and at most one is added per sequence per call.
				scoreSequence.Add(scoreAwardNew);
			}

			anyChanges = anyChanges || atLeastOneBonusUsedAndAnimated;
		}
		
		return anyChanges;
	}
	// throw this on any event from game /////////////////////////
}
#endregion AwardsManager

[Serializable]
public class ScoreAwardItem
{
	public int ScoreTarget;
	public AwardItem[] awards;

	/// <summary>
	/// A private field without SerializeField is not saved by Unity, so every item starts unused
	/// when loaded.
	/// </summary>
	private bool used = false;
	public bool Used
	{
		get { return used; }
		set { used = value; }
	}
}

[Serializable]
public class ScoreAwardsSequence
{
	/// <summary>
	/// Targets are checked in list order, and the repeat rule reads only the last entry.
	/// </summary>
	public List<ScoreAwardItem> Sequence;
	public RepeatAwardAfterMax RepeatLast;
	public int RepeatIn;
}

public class AwardEnumUtils
{	
	public static BonusType AwardToBonus(AwardEnum award)
	{
		// Converts by numeric value, so AwardEnum and BonusType members must line up numerically.
		return (BonusType)(award);
	}

	public static AwardEnum BonusToAward(BonusType bonus)
	{
		return (AwardEnum)(bonus);
	}
	
	public static string BonusToString (AwardEnum b)
	{
		switch (b)
		{
		case AwardEnum.EXP:
		case AwardEnum.POWERUP:
		case AwardEnum.TEXT:
			// These award kinds have no bonus text.
			return string.Empty;
		default:
			return BonusTypeUtils.BonusToString(AwardToBonus(b));		
		}
	}

	public static AwardEnum RandomBonus ()
	{
		return BonusToAward(BonusTypeUtils.RandomBonus());
	}
}
}
