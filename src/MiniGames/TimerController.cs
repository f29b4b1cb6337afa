/*
 * Counts down a launched duration each frame unless paused. About every tenth of a second it
 * raises a remaining-fraction tick and, when the rounded second changes, an "m:ss" text. It
 * reports crossing ten seconds left in either direction and fires a finish event when time drops
 * below zero. Time added while idle is stored and applied at the next Launch.
 */
using UnityEngine;
using System;

namespace MiniGames 
{
public class TimerController : MonoBehaviour
{
	public const float TIMER_TICK_PERIOD = 0.1f;

	public delegate void OnTimerFinishedEvent();
	public delegate void OnTimerStopedEvent();
	public delegate void OnTimerTickEvent(float percent);
	public delegate void OnRunOutOfTimeEvent(bool animate);
	public delegate void OnSecondsTickEvent(int secondsLast, string prettyFormat);
	
	public bool IsPaused = false;

	public OnTimerFinishedEvent OnTimerFinished;
	public OnTimerFinishedEvent OnTimerStoped;
	public OnTimerTickEvent OnTimerTick;
	public OnRunOutOfTimeEvent OnRunOutOfTime;
	public OnSecondsTickEvent OnSecondsTick;
	
	float OriginalTime =  0f;
	bool isActive = false;
	float timeLast = 0f;
	int secondsLast = 0;
	
	/// <summary>
	/// Extra seconds added while idle, consumed and zeroed by Launch.
	/// </summary>
	float OriginalTimeOffset	= 0f;
	
	bool isRunOutOfTime = false;
	
	/// <summary>
	/// Number of tick events raised since Launch, used to pace the next tick.
	/// </summary>
	int ticks = 1;

	string TIME_MASK = "{0}:{1:D2}";

	public void Launch (float seconds)
	{
		isActive = true;
		IsPaused = false;
		// Includes time added while idle; for example, AddTime(5) before Launch(30) gives 35
		// seconds, and the first tick reports 1.
		timeLast = seconds + OriginalTimeOffset;
		OriginalTime = timeLast;
		OriginalTimeOffset = 0f;
		ticks = 1;
		
		if(OnTimerTick != null)
			OnTimerTick(timeLast / OriginalTime);
	}

	public void Stop()
	{	
		// OnTimerStoped fires only when stopping a running timer.
		if(isActive && OnTimerStoped != null)
			OnTimerStoped();
		
		isActive = false;
	}
	
	public void AddTime (float add)
	{
		if(!isActive)
		{
			OriginalTimeOffset += add;
		}
		else
		{
			// Growing both values keeps the fraction at or below 1; for example, 10 left of 30
			// plus 10 becomes 20 of 40, or 0.5.
			timeLast += add;
			OriginalTime += add;
		}
	}
	
	void Update ()
	{
		if(!isActive || IsPaused)
			return;
		
		timeLast -= Time.deltaTime;
		
		if(timeLast < 0f)
		{
			// The finish event is raised without a final tick at zero.
			isActive = false;
			
			if(OnTimerFinished != null)
				OnTimerFinished();
		}
		else
		if(OnTimerTick != null && (OriginalTime - timeLast) / ticks > TIMER_TICK_PERIOD)
		{
			ticks++;
			OnTimerTick(timeLast / OriginalTime);
			
			// Adding 0.4 before flooring rounds up fractions of 0.6 and above; for example, 59.7
			// shows as 60, or "1:00".
			int newSecond = Mathf.FloorToInt(timeLast + 0.4f);
			if(newSecond != secondsLast && OnSecondsTick != null)
			{
				secondsLast = newSecond;				
				TimeSpan ts = TimeSpan.FromSeconds(secondsLast);
				// For example, 65 seconds gives minutes 1 and seconds 5, formatted "1:05".
				string prettyFormat = string.Format(TIME_MASK, ts.Minutes, ts.Seconds);
				OnSecondsTick(secondsLast, prettyFormat);
			}
			
			// run out of time event
			if(OnRunOutOfTime != null)
			{
				// At exactly 10 seconds neither branch fires; time added above 10 clears the
				// low-time state.
				if(timeLast > 10f && isRunOutOfTime)
				{
					isRunOutOfTime = false;
					OnRunOutOfTime(isRunOutOfTime);
				}
				else
				if(timeLast < 10f && !isRunOutOfTime)
				{
					isRunOutOfTime = true;
					OnRunOutOfTime(isRunOutOfTime);
				}
			}
		}
	}

	public bool IsActive
	{
		get { return isActive; }
	}

	public float TotalTime
	{
		get { return OriginalTime; }
	}

	public float GoneTime
	{
		get { return OriginalTime - timeLast; }
	}

	public float LastTime
	{
		get { return timeLast; }
	}
}
}
