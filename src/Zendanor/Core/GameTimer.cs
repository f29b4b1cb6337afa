/*
 * Measures a level countdown: a Stopwatch adds up play time across pauses and resumes, and the
 * remaining time is the benchmark minus that elapsed time.
 */
using UnityEngine;
using System.Diagnostics;
using System;


namespace Zendanor.Core
{
	public class GameTimer  
	{
		private TimeSpan	_timeBenchmark;
		Stopwatch			_levelStopwatch = new Stopwatch ();
		bool				_isStopped = true;
		
		public bool IsStopped 	{ get { return _isStopped; } }

		public TimeSpan TimeBenchmark {	get { return _timeBenchmark; } }
		
		public void StartTimer()
		{ 
			_levelStopwatch.Reset ();
			_levelStopwatch.Start ();
			_isStopped = false;
		}
		
		public void SetTimeBenchmark(TimeSpan timeBenchmark)
		{
			_timeBenchmark = timeBenchmark;
		}
		
		public void PauseTimer()
		{
			_levelStopwatch.Stop ();
			_isStopped = true;
		}
		
		public void ResumeTimer()
		{
			_levelStopwatch.Start ();
			_isStopped = false;
		}
		
		/// <summary>
		/// The result goes negative once play outruns the benchmark; for example, a 60 s benchmark
		/// after 75 s of play gives -15 s.
		/// </summary>
		public TimeSpan GetRemainingTime()
		{
			return _timeBenchmark.Subtract(_levelStopwatch.Elapsed);
		}
	}
}
