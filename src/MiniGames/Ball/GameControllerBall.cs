/*
 * Hosts the ball mini-game within the shared controller flow. On start it sets a weaker gravity,
 * finds the ball and the doll, gives the ball its sound and particle services and listens for its
 * return events. Each return or drop updates the counter and asks the score manager whether a
 * prize is earned, which plays the doll's win animation. Pause goes to the ball and the doll, and
 * the final score is the longest streak the ball reports.
 */
using UnityEngine;
using Zendanor;
using Zendanor.Constants;

namespace MiniGames.Ball
{
public class GameControllerBall : AbstractGameController
{
    [SerializeField]
    private MGBallEffectStorage EffectStorage;
    private BallController BallController;
    private DollReflectScript DollReflectScript;
    private AnimationDollController DollAnimator;

    [SerializeField]
    private tk2dTextMesh HitsCounterText;

    [SerializeField]
    private MG5MusicManager MusicManager;

    /// <summary>
    /// Downward strength written into Physics.gravity; BallController reads it in its own Start for
    /// its trajectory maths.
    /// </summary>
    [SerializeField]
    private float Gravity = 4;

    protected override void OnStart()
    {
        Physics.gravity = new Vector3(0, -Gravity , 0);
        DollReflectScript = FindObjectOfType<DollReflectScript>();
        BallController = FindObjectOfType<BallController>();
        BallController.SetMusicManager(MusicManager);
        BallController.SetParticlesController(ParticlesController);

        DollAnimator = DollReflectScript.GetComponentInChildren<AnimationDollController>();

        BallController.OnBallKick += OnBallKick;

        EnableShop(false);
    }
        
    public override bool StartGame(float delay = 0.0f)
    {
        // The base is always started with no delay, whatever delay was requested.
        if (!base.StartGame(0))
            return false;

        BallController.OnStartLevel(); 
        IsLevelInProgress = true;
        TimerController.Launch(GameTime);
        return true;
    }

    protected override bool OnGamePause(bool pause)
    {
        BallController.IsPaused = pause;
        DollReflectScript.IsPaused = pause;
        return base.OnGamePause(pause);
    }
        
        
    public override bool OnExit(bool DollShop)
    {
        if (!base.OnExit(DollShop))
            return false;
        
        // When the exit popup is already on top, a second exit request finishes the exit and
        // returns false instead of opening another popup.
        IPopupController topPopup = PopupManager.TopPopup;
        if(topPopup != null && PopupManager.TopPopup is PopupOnExitController)
        {
            OnExited(DollShop);
            return false;
        }
        ShowExitPopup(DollShop);
        return true;
    }

    public override void StopGame(bool exit = false)
    {
        base.StopGame();
        OnGameFinish(exit);
    }

    protected override void OnGameFinish(bool exit = false)
    {
        base.OnGameFinish(exit);

        // удаляем таймер
        if(TimerController.IsActive)
        {
            TimerController.Stop();
        }
        OnGameFinished(exit);
    }

    protected override void OnGameFinished(bool exit)
    {
        base.OnGameFinished(exit);
        if (!exit)
            this.ParticlesController.ShowEffect(MGBallEffectStorage.Instance.Effect_RecordFinish, Vector3.zero);
    }
        
	protected override GameScore CalculateGameScores()
    {
        GameScore score = base.CalculateGameScores();
        // OnFinishLevel also deactivates the ball. Index 1 is the best streak, so a best run of 7
        // returns scores 7 points.
        int[] ballResults = BallController.OnFinishLevel();
        score.Points = ballResults[1];
        score.PointsBest = UpdateRecordScore(score.Points);
        return score;
    }
        
    protected override void OnFinish()
    {
        base.OnFinish();
        BallController.OnBallKick -= OnBallKick;
        // Unhooks the ball listener and restores gravity to -9.81 so later scenes do not inherit
        // the weaker value.
        Physics.gravity = new Vector3(0, -9.81f, 0);
    }

    bool OnBallKick(int count)
    {
        HitsCounterText.text = "x" + count.ToString();
        // ProcessScore runs for every report, including the zero sent on a drop, but the win
        // animation and prize need a count above zero. A true result makes the ball show its prize
        // effect.
        if (ScoreManager.ProcessScore(count) && count > 0)
        {
            DollAnimator.PlayAnimation(Zendanor.Constants.AnimationDoll.WIN);
            return true;
        }
        return false;
    }

    public override bool OnTaskComplete(GameTask task)
    {
        bool result =  base.OnTaskComplete(task);
        if (result)
            this.ParticlesController.ShowEffect(MGBallEffectStorage.Instance.Effect_Record, Vector3.zero);
        return result;
    }

	public override MiniGameEnum GetGameType ()
	{
		return MiniGameEnum.Ball;
	}

	public override MGMusicManager GetAbstractMusicManager ()
	{
		return MusicManager;
	}
}
}
