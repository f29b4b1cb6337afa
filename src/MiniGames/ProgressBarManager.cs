/*
 * Drives a timer bar from TimerController events. Tick fractions scale the tiled sprite's width,
 * and second ticks update the time text. Low-time events pulse the bar, and finishing or stopping
 * resets it. The TimerController field must be set by other code before Start, because Start
 * subscribes to it.
 */
using UnityEngine;
using Holoville.HOTween;

namespace MiniGames 
{
public class ProgressBarManager : MonoBehaviour 
{
	[SerializeField] tk2dTiledSprite ProgressBar;
	[SerializeField] tk2dTextMesh ProgressText;
	[HideInInspector] public TimerController TimerController;

	public string ProgressTime { set { ProgressText.text = value;} }

	/// <summary>
	/// Full width of the bar, read from the sprite in Start.
	/// </summary>
	float MaxProgress = 1f;

	public float Progress
	{
		set
		{
			Vector2 dim = ProgressBar.dimensions;
			// Width is the full width times the fraction; for example, a full width of 200 at 0.25
			// gives 50.
			dim.x = MaxProgress * value;
			ProgressBar.dimensions = dim;
		}
	}

	void Start()
	{
        // The width captured here must be the full bar, so the sprite has to start full.
        MaxProgress = ProgressBar.dimensions.x;
        
        // Stored so that a stopped pulse can restore the exact starting scale.
        originScale = transform.localScale;

		TimerController.OnTimerFinished += OnTimerFinished;
		TimerController.OnTimerTick		+= OnTimerTick;
		TimerController.OnSecondsTick	+= OnSecondsTick;
		TimerController.OnTimerStoped	+= OnTimerStoped;
		TimerController.OnRunOutOfTime	+= OnRunOutOfTime;
    }

	void OnDisabled ()
	{
		TimerController.OnTimerFinished -= OnTimerFinished;
		TimerController.OnTimerTick		-= OnTimerTick;
		TimerController.OnSecondsTick	-= OnSecondsTick;
		TimerController.OnTimerStoped	-= OnTimerStoped;
		TimerController.OnRunOutOfTime	-= OnRunOutOfTime;
	}

    Vector3 originScale;

	public void Reset()
    {
        Progress = 1;
        ProgressTime = string.Empty;
        
        // Only when a pulse was running is it killed and the scale restored.
        if (pulseAnimation != null)
        {
            pulseAnimation.Kill();
            pulseAnimation = null;
            transform.localScale = originScale;
        }
    }
	
	// events from TimerController //////////////////////////////////////////////////
	void OnTimerFinished ()
    {
        Reset();
	}

	void OnTimerStoped ()
    {
        Reset();
	}

	Tweener pulseAnimation;
	void OnRunOutOfTime (bool animate)
	{
		// The current tween is handed in and the returned one kept, so later calls and Reset act
		// on the latest pulse.
		pulseAnimation = Zendanor.CommonGUIUtils.PulseTransform(transform, pulseAnimation, animate);
		if (!animate)
		{
			transform.localScale = originScale;
		}
    }

	void OnTimerTick (float percent)
    {
        Progress = percent;
	}

	void OnSecondsTick (int secondsLast, string prettyFormat)
	{
        ProgressTime = prettyFormat;
	}
	// events from TimerController //////////////////////////////////////////////////
}
}
