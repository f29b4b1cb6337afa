/*
 * Runs a timed pancake round on top of the shared game controller. It wires the grid's finish and
 * bonus events, builds boards five rows high with no ready-made line of three, and hands each
 * board to the grid. When the grid reports no move left while the timer is active, a fresh board
 * starts after one second, so one game spans many boards. Score is the pancake storage's stack
 * height. Level start and stop are coroutines started by name, so a pending one can be cancelled
 * before another begins.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using MiniGames.Pancakes.Box;
using MiniGames.Pancakes.UI;
using MiniGames.Pancakes.Pancake;


namespace MiniGames.Pancakes
{

public class GameControllerPancakes : AbstractGameController
{
	[SerializeField] private MG1MusicManager   MusicManager;
	[SerializeField] private BoxAreaController GameGridController;

	[SerializeField]
	private PancakesStorage PancakesStorage;
	[SerializeField]
	private PancakeFabric PancakeFabric;
	[SerializeField] private MG1EffectStorage EffectStorage;

	//Scores
	LevelScore             LevelScore;
    IngredientEnum         missingIngridient;

	public BoxAreaController getBoxAreaController()
	{
		return GameGridController;
	}

    /// <summary>
    /// Setting any value other than MIXER pulses the shop button; MIXER is stored without it.
    /// </summary>
    public IngredientEnum MissingIngridient
    {
        get { return missingIngridient; }
        set
        {
            missingIngridient = value;
            if (missingIngridient != IngredientEnum.MIXER)
            {
                AnimateShopButton();
            }
        }
    }

	public override MiniGameEnum GetGameType()
	{
		return MiniGameEnum.Pancakes;
	}

	protected override void OnStart()
	{
		GameGridController.OnGameFinished += OnLevelFinishedCallback;
		GameGridController.OnBonusGained += this.ProcessGainedBonus;
		GameGridController.SetMusicManager(MusicManager);
		GameGridController.SetParticlesController(this.ParticlesController);
		this.PancakeFabric.SetParticlesController(this.ParticlesController);
		this.PancakesStorage.SetScoreManager(this.ScoreManager);
		this.PancakesStorage.SetMusicManager(MusicManager);
	}

	protected override void OnFinish()
	{
		base.OnFinish();

		GameGridController.OnGameFinished -= OnLevelFinishedCallback;
		GameGridController.OnBonusGained -= this.ProcessGainedBonus;
	}

	override protected bool OnGamePause(bool pause)
	{
		PancakeFabric.IsPaused = pause;
		GameGridController.PauseGame(pause);
		return base.OnGamePause(pause);
	}

	/// <summary>
	/// The base check runs without the delay, which goes only to the level coroutine. Starting it
	/// by name lets StopCoroutine with the same string cancel a pending start first.
	/// </summary>
	public override bool StartGame(float delay = 0)
	{
		if (!base.StartGame())
		{
			return false;
		}
		
		StopCoroutine("StartLevelAsync");
		StartCoroutine("StartLevelAsync", delay);
		return true;
	}

	public void StartLevel(float delay = 0)
	{
		StopCoroutine("StartLevelAsync");

		if (delay > 0)
		{
			StartCoroutine("StartLevelAsync", delay);
		}
		else
		{
			StartCoroutine("StartLevelAsync", 0);
		}
	}

	public override void StopGame(bool exit = false)
	{
		base.StopGame(false);

		StopCoroutine("StopGameAsync");
		StartCoroutine("StopGameAsync");
	}

	public override void LockClicksGame(bool locked)
	{
		base.LockClicksGame(locked);
		BoxController.ClicksEnabled = !locked;
	}

	/// <summary>
	/// A level still in progress is finished before the next board is built. The timer is launched
	/// with GameTime only when inactive; later boards unpause the active timer that
	/// OnLevelFinishedCallback paused, so time carries over between boards.
	/// </summary>
	IEnumerator StartLevelAsync(float delay)
	{
		if (IsLevelInProgress)
		{
			yield return StartCoroutine("StopGameAsync");
		}

		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}

		LevelScore              = new LevelScore(0);

		yield return StartCoroutine(PrepareField());
		
		if (!TimerController.IsActive)
		{
			TimerController.Launch(GameTime);
		}
		else
		{
			TimerController.IsPaused = false;
		}

		IsLevelInProgress = true;
		lockUI = false;
		yield return 0;
	}

	

	/// <summary>
	/// Finishes only while a game is in progress, then waits 0.2 seconds so a caller yielding on
	/// this gets a short gap.
	/// </summary>
	IEnumerator StopGameAsync()
	{
		if (IsGameInProgress)
		{
			OnGameFinish();
		}
		
		yield return new WaitForSeconds(0.2f);
	}

	/// <summary>
	/// Raised by the grid when its board has no move left. With the timer active it is paused and a
	/// new board starts after one second; otherwise nothing restarts.
	/// </summary>
	void OnLevelFinishedCallback ( bool win)
	{
		Debug.Log("GameController, level finished! result\n" + LevelScore);
		
		IsLevelInProgress = false;
		lockUI = true;

		if (TimerController.IsActive)
		{
			TimerController.IsPaused = true;

			StartLevel(1.0f);
		}
	}
		
	/// <summary>
	/// With the ingredient shop on top, exit is refused. If the exit popup is already on top, a
	/// second request counts as confirmation and leaves at once. Otherwise the exit popup is shown
	/// and true returned.
	/// </summary>
	override public bool OnExit(bool DollShop)
	{
		if(!base.OnExit(DollShop))
		{
			return false;
		}
		
		IPopupController popupController = PopupManager.TopPopup;
		if (popupController != null)
		{
			if (popupController is ShopPopupIngredientsController)
			{
				return false;
			}
			else if (popupController is PopupOnExitController)
			{
				OnExited(DollShop);
				return false;
			}
		}

		ShowExitPopup(DollShop);

		return true;
	}

	/// <summary>
	/// Works as a toggle: a shop on top is closed, any other popup on top blocks opening, and with
	/// no popup the shop opens with the missing ingredient and whether the fabric has a mixer.
	/// </summary>
	override public void OpenShop()
	{
		base.OpenShop();

		IPopupController popupController = PopupManager.TopPopup;
		if (popupController != null)
		{
			if (popupController is ShopPopupIngredientsController)
			{
				popupController.Close();
			}
		}
		else
		{
			PopupManager.ShowPopup<ShopPopupIngredientsController>(new object[] { MissingIngridient, this.PancakeFabric.HasMixer });
		}
	}

	#region field

	IEnumerator PrepareField()
	{
		int WidthInBoxes     = GameGridController.WidthInBoxes;
		int LevelHeightInBoxes   = 5;

		int[,] matrix = PrepareNotCollapsingField (WidthInBoxes, LevelHeightInBoxes, BoxAreaModel.MAX_INGREDIENT);

		List<List<CellModel>> BoxColumns = new List<List<CellModel>>(WidthInBoxes);

		for(int i = 0; i < WidthInBoxes; ++i)
		{
			BoxColumns.Add(new List<CellModel>());
			
            for(int j = 0; j < LevelHeightInBoxes; ++j)
			{
                BoxColumns[i].Add(new BoxModel(matrix[i,j], i, j));
            }
		}

		yield return StartCoroutine(GameGridController.OnLevelStart(BoxColumns, LevelScore));
	}

    /// <summary>
    /// Prepares the unique level.
    /// </summary>
    /// <returns>The unique level.</returns>
    /// <param name="w">Width.</param>
    /// <param name="h">Height.</param>
    int[,] PrepareNotCollapsingField(int w, int h, int maxValue)
    {
        // Fills column by column, bottom row first, so the two cells below and the two to the left
        // are already set when a value is drawn. A draw is redrawn while it would complete a
        // vertical or horizontal three; with matrix[0,2] and matrix[1,2] both 3, a 3 drawn at
        // (2,2) is redrawn. At most two values are banned per cell, so the loop needs at least
        // three possible values to end.
        int[,] matrix = new int[w,h];

        for (int x = 0; x < w; x++)

        {
            for ( int y = 0; y < h; y++)
            {
                int rnd = IngredientEnumUtils.RandomIngredientInt(maxValue);

                //next algoritm check for similare elements symetrical
                while((y > 1 && rnd == matrix[x, y - 1] && rnd == matrix[x, y - 2])
                      || (x > 1 && rnd == matrix[x - 1, y] && rnd == matrix[x - 2, y]))
                {
                    rnd = IngredientEnumUtils.RandomIngredientInt(maxValue);
                }
                matrix[x, y] = rnd;
            }
        }


        return matrix;
    }


	#endregion

	/// <summary>
	/// With the timer active it is only stopped here; OnGameFinished is called directly only when
	/// no timer runs. The fabric is told the level finished in both cases.
	/// </summary>
	override protected void OnGameFinish(bool exit = false)
	{
		base.OnGameFinish(false);
		if (TimerController.IsActive)
		{
			TimerController.Stop();
		}
		else
		{
			OnGameFinished(exit);
		}
		
		this.PancakeFabric.OnLevelFinish();
	}


	override protected GameScore CalculateGameScores ()
	{
		GameScore gameScores = base.CalculateGameScores();

		gameScores.Points = PancakesStorage.CakesHeight;
		gameScores.PointsBest = UpdateRecordScore(gameScores.Points);

		return gameScores;
	}

	/// <summary>
	/// POWERUP never reaches the base handler and gives the fabric a mixer instead; every other
	/// award, such as the grid's COOKIE and TIME combo bonuses, goes to the base.
	/// </summary>
	public override void ProcessGainedBonus(AwardEnum bonus, int count)
	{
		if (bonus == AwardEnum.POWERUP)
		{
			this.PancakeFabric.OnMixerGained();
		}
		else
		{
			base.ProcessGainedBonus(bonus, count);
		}
	}

	public override void ResetGame()
	{
		base.ResetGame();

		GameGridController.ResetGame();
		this.ProgressBarManager.Reset();
		PancakesStorage.Reset();
		PancakeFabric.Reset();

		var shopPopup = (ShopPopupIngredientsController) PopupManager.FindPopup<ShopPopupIngredientsController>();
		shopPopup.ResetLockedItems();
	}

	private void AnimateShopButton()
	{
        this.MinigamesCommonMenu.PulseShopButton();
	}

	public override MGMusicManager GetAbstractMusicManager()
	{
		return MusicManager;
	}
}

/// <summary>
/// Sound set for this minigame; each method plays one configured clip through the base PlayFx, with
/// the collapse sound passed as a clip array.
/// </summary>
[Serializable]
public class MG1MusicManager : MGMusicManager
{
	[SerializeField]
	private AudioClip swap;
	[SerializeField]
	private AudioClip swapUndo;
	[SerializeField]
	private AudioClip [] collapse;
	[SerializeField]
	private AudioClip pancake;


	public void PlaySwap()
	{
		PlayFx (swap);
	}
	
	public void PlaySwapUndo()
	{
		PlayFx (swapUndo);
	}

	public void PlayCollapse()
	{
		PlayFx (collapse);
	}

	public void PlayOnPancake()
	{
		PlayFx(pancake);
	}
}

}
