/*
 * Drives play on the box grid. It takes clicks and swipes, swaps two neighbouring cells, asks the
 * model which cells now form lines, collapses them, and then checks the cells the view reports as
 * arrived so cascades chain. Input stays closed from the start of a swap until a cascade settles
 * in OnCollapseFinished, and the hint hand returns a few seconds after each settle. When no move
 * is left it raises OnGameFinished; combos of five or more cells raise OnBonusGained.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using CytaVan.Core;
using CytaVan.Core.MVC;
using MiniGames.Pancakes.Box;

namespace MiniGames.Pancakes.Box {
public class BoxAreaController : BaseController< BoxAreaView, BoxAreaModel >
{
	public delegate void OnGameFinishedEvent(bool win);
	public delegate void OnPetReleasedEvent(int id);
	public delegate void OnBonusGainedEvent(AwardEnum bonus, int count = 1);

	/// <summary>
	/// Set in OnStart from the screen ratio: 10 below 0.8, 9 below 0.9, otherwise 8.
	/// </summary>
	[HideInInspector] public int WidthInBoxes    = 8;
	/// <summary>
	/// Passed to the model as the selection height and used as the bound for swipe targets;
	/// HeightMaxInBoxes becomes the model's limit for upward line scans.
	/// </summary>
	public                   int HeightGameFieldInBoxes   = 8;
	public                   int HeightMaxInBoxes = 10;

	public bool HasMixerPowerup;

    private bool isPaused = false;
	private bool _clickEnabled = false;
	/// <summary>
	/// Reads false while paused, so input stops without losing the stored flag.
	/// </summary>
	private bool clickEnabled
	{
		get
		{
			return _clickEnabled && !isPaused;
		}
		set
		{
			_clickEnabled = value;
		}
	}
	
	private bool  isWaitingForSecondClick = false;
	private Point SelectedPoint;

    public OnGameFinishedEvent OnGameFinished;
	public OnPetReleasedEvent  OnPetReleased;
	public OnBonusGainedEvent  OnBonusGained;

	private MG1MusicManager MusicManager;
	private ParticlesController ParticlesController;

	/// <summary>
	/// Set to the number of cells about to collapse and counted down by OnCellCollapsed;
	/// CollapseBoxes waits for it to reach zero.
	/// </summary>
	private int CollapsingCellsCount = 0;
	/// <summary>
	/// Reset on each player swap and raised on each arrival of new cells, counting cascades for the
	/// current move.
	/// </summary>
	private int AutoCollapseCount    = 0;

	public void SetMusicManager(MG1MusicManager mm)
	{
		MusicManager = mm;
	}

	public void SetParticlesController(ParticlesController particlesController)
	{
		this.ParticlesController = particlesController;
	}

    public IEnumerator OnLevelStart(List<List<CellModel>> boxColumns, LevelScore _LevelScore)
    {
        _view.Width = WidthInBoxes;
		
		BoxAreaModel model = new BoxAreaModel(boxColumns, HeightGameFieldInBoxes, HeightMaxInBoxes);
		SetModel(model, true);
		
		isPaused   = false;
        clickEnabled = true;

		yield return 0;
		
		ShowTutorHand();
	}

	public void ResetGame()
	{
		StopCoroutine("ShowTutorHandDelayed");
		_view.HideTutorHand();

		clickEnabled = false;
		StopCoroutine("CollapseBoxes");
		StopCoroutine("OnNewCellsArrivedAsync");
		StopCoroutine("ProcessSecondClick");

		_model = null;
		_view.ApplyModel(null);
	}

	public void PauseGame(bool pause = true)
	{
		isPaused = pause;
		_view.Pause (pause);
	}

	public void OnCellCollapsed(CellModel cell)
	{
		CollapsingCellsCount--;
		this.ParticlesController.ShowEffect(MG1EffectStorage.Instance.Effect_OnCollect, cell.Transform.position);
        if (cell is BoxModel)
        {
            _view.AnimateIngredientHome((BoxModel)cell);
        }
	}
	
	/// <summary>
	/// A click orthogonally next to the selected cell starts the swap; any other click, including
	/// the same cell or a diagonal one, moves the selection there. With (2,3) selected, (3,3) swaps
	/// and (3,4) reselects.
	/// </summary>
	public void OnBoxClick(int column, int row)
	{
		if (!clickEnabled || _model == null)
		{
			return;
		}
		
		StopCoroutine("ShowTutorHandDelayed");
		_view.HideTutorHand();
		
		if (isWaitingForSecondClick
			&& ((Mathf.Abs(column - SelectedPoint.x) == 1 && (row - SelectedPoint.y) == 0)
				|| (Mathf.Abs(row - SelectedPoint.y) == 1 && (column - SelectedPoint.x) == 0)))
		{
			clickEnabled             = false;
			isWaitingForSecondClick  = false;

			_view.HideSelector();
			StartCoroutine("ProcessSecondClick", new Point(column, row));
			MusicManager.PlaySwap();
		}
		else
		{
			isWaitingForSecondClick 		= true;
			
			_view.ShowSelectorAt(column, row);
			SelectedPoint = new Point(column, row);

			MusicManager.PlayOnClick();
		}
	}

	/// <summary>
	/// Acts only while a cell is selected. The direction's components are truncated to ints and
	/// added to it, and a target outside the field is ignored while keeping the selection.
	/// </summary>
	public void ProcessSwipe(Vector2 direction)
	{
		if (!clickEnabled || _model == null)
		{
			return;
		}		
		if (isWaitingForSecondClick)
		{
			int clickedColumn = SelectedPoint.x + (int)direction.x;
			int clickedRow    = SelectedPoint.y + (int)direction.y;

			if (clickedColumn < 0 || clickedColumn >= _view.Width 
				|| clickedRow < 0 || clickedRow >= HeightGameFieldInBoxes)
			{
				return;
			}

            clickEnabled             = false;
			isWaitingForSecondClick  = false;

			_view.HideSelector();

			MusicManager.PlaySwap();

			StartCoroutine("ProcessSecondClick", new Point(clickedColumn, clickedRow));
		}
	}

	/// <summary>
	/// The view animation runs before the model swap. Three or more matched cells from both swapped
	/// positions collapse, and four or more also go to the bonus check. Fewer animate the swap
	/// back, restore the model and reopen input. After a match, input stays closed until
	/// OnNewCellsArrivedAsync reaches OnCollapseFinished.
	/// </summary>
	private IEnumerator ProcessSecondClick(Point ClickedCell)
	{
		CellModel cellSelected                 = _model.GetCell(SelectedPoint.x, SelectedPoint.y);

		yield return StartCoroutine(_view.ReplaceTwoItems(cellSelected.Transform, _model.GetCell(ClickedCell.x, ClickedCell.y).Transform));
		_model.SwapCells(SelectedPoint, ClickedCell);


		CollapsingCellsCount = 0;
		int affected = 0;
		affected += _model.CheckCellForSimilarNeighbours(ClickedCell);

		affected += _model.CheckCellForSimilarNeighbours(SelectedPoint);

		AutoCollapseCount = 0;

		if (affected > 2)
		{
			if (affected > 3)
			{
				BonusOnMultikill(affected);
			}

			CollapsingCellsCount = affected;
			yield return StartCoroutine("CollapseBoxes");
		}
		else
		{
			MusicManager.PlaySwapUndo();
			yield return StartCoroutine(_view.ReplaceTwoItems(_model.GetCell(SelectedPoint.x, SelectedPoint.y).Transform, _model.GetCell(ClickedCell.x, ClickedCell.y).Transform));
			_model.SwapCells(SelectedPoint, ClickedCell);

			OnCollapseFinished();
		}
	}

	private void OnNewCellsArrived(List<Point> ArrivedCells)
	{
		AutoCollapseCount++;
		StartCoroutine("OnNewCellsArrivedAsync", ArrivedCells);
	}

	/// <summary>
	/// Each arrived cell is checked for new lines, and a match collapses again, chaining cascades.
	/// With no match, input reopens only if a move is still left; otherwise IsGameFinished has
	/// raised OnGameFinished and input stays closed.
	/// </summary>
	private IEnumerator OnNewCellsArrivedAsync(List<Point> ArrivedCells)
	{
		CollapsingCellsCount = 0;
		int affected = 0;

		foreach(Point cell in ArrivedCells)
		{
			int newAffected = _model.CheckCellForSimilarNeighbours(cell);
			affected += newAffected;
		}

		if (affected > 2)
		{
			if (affected > 3)
			{
				BonusOnMultikill(affected);
			}

			CollapsingCellsCount = affected;
			yield return StartCoroutine("CollapseBoxes");
        }
		else if (!IsGameFinished())
		{
				OnCollapseFinished();
		}
	}
	
	/// <summary>
	/// Flags the selected cells, then waits at most 100 frames for their fade to finish. On timeout
	/// a warning is logged; either way the boxes are then removed and a 0.4-second pause follows.
	/// </summary>
	private IEnumerator CollapseBoxes()
	{
		List<BoxModel> boxesToRemove = _model.OnCollapseSelected();

		MusicManager.PlayCollapse();

		int timeout = 100;
		// Ждем окончания фейдинга коробок
		while (CollapsingCellsCount > 0 && timeout-- > 0)
		{
			yield return 0;
		}
		
		if (CollapsingCellsCount > 0)
		{
			Debug.LogWarning("CollapseBoxes failed to wait all collapsing boxes to finish, remaining = " + CollapsingCellsCount);
		}
		_model.RemoveCollapsed(boxesToRemove);

		yield return new WaitForSeconds(0.4f);
	}

	private void OnCollapseFinished()
	{
		if (_model == null)
		{
			return;
		}
		
		_model.CleanSelection();
		CollapsingCellsCount = 0;
		clickEnabled = true;
		
		StartCoroutine("ShowTutorHandDelayed");
    }

    private bool IsGameFinished()
    {
        bool isGameOver = _model.IsGameOver();
		if (isGameOver)
		{
			if (OnGameFinished != null)
			{
				OnGameFinished(false);
            }

            StopCoroutine("ShowTutorHandDelayed");
            _view.HideTutorHand();
		}

		return isGameOver;
	}
	
	/// <summary>
	/// Waits three seconds, then polls every two seconds while paused, so the hint never appears
	/// over a paused game. Clicks and resets stop it by name.
	/// </summary>
	private IEnumerator ShowTutorHandDelayed()
	{
		yield return new WaitForSeconds(3.0f);
        while (isPaused)
        {
            yield return new WaitForSeconds(2.0f);
        }
		ShowTutorHand();
	}

	/// <summary>
	/// Shows the first move FindClue returns; with none, nothing is shown.
	/// </summary>
	private void ShowTutorHand()
	{
		Point[] pts = _model.FindClue();
		if (pts != null)
		{
			_view.ShowTutorHand(pts[0], pts[1]);
		}
	}
	
	/// <summary>
	/// Seven or more hits give COOKIE 2×factor and TIME 5×factor, five or six give COOKIE 1×factor,
	/// and four give nothing; awards are raised only once the bonus animation calls back.
	/// </summary>
	void BonusOnMultikill(int hits, int factor = 1)
	{
		Debug.Log("Pancakes :: BonusOnMultikill, hits = " + hits + ", factor = " + factor);

		MGBonusGainedAnimation bonusAnimation = FindObjectOfType<MGBonusGainedAnimation>();

		if (hits >= 7)
		{
			bonusAnimation.OnBonusGainedAnimation(new AwardEnum[] { AwardEnum.COOKIE, AwardEnum.TIME }, q =>
			{
				if (OnBonusGained != null)
				{
					OnBonusGained(AwardEnum.COOKIE, 2 * factor);
					OnBonusGained(AwardEnum.TIME  , 5 * factor);
				}
			}, null);
		}
		else if (hits >= 5)
		{
			bonusAnimation.OnBonusGainedAnimation(new AwardEnum[1], q =>
			{
				if (OnBonusGained != null)
				{
					OnBonusGained(AwardEnum.COOKIE, 1 * factor);
				}
			}, null);
		}
	}
	
	public void PulseAllIngredients(IngredientEnum i)
	{
	}

	protected override void OnStart()
	{
		base.OnStart();

		_view.OnNewCellsArrived += OnNewCellsArrived;

		var ratio = MonoSingleton<ScreenUtils>.Instance.ratio;
		if (ratio < 0.8f)
		{
			WidthInBoxes = 10;
		}
		else if (ratio < 0.9f)
		{
			WidthInBoxes = 9;
		}
	}
	
	private void OnDisabled()
	{
		_view.OnNewCellsArrived -= OnNewCellsArrived;
	}
}

} // namespace MiniGames.Pancakes.Box
