/*
 * One shared instance, created when the class is first used, holds two game timers named for
 * double taps and for adding a life.
 */
using System;
using CytaVan.Core;
using Zendanor;
using Zendanor.Core;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Zendanor
{
	public class TimersController
	{
		private static readonly TimersController _instance = new TimersController ();

		public static TimersController Instance {
			get {
				return _instance;
			}
		}

		public GameTimer timerDoubleTap = new GameTimer ();
		public GameTimer timerAddLife = new GameTimer ();
	}
}
