/*
 * Scrolls this object left at a fixed speed on each unpaused frame and reports the scroll distance
 * in whole cells. A coroutine started in Start moves the local position and raises OnCellPassed
 * whenever the cell index changes. The object starts paused until IsPaused is cleared. Start
 * stores the speed in the static ORIGINAL_SPPED so a reset can restore it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

namespace MiniGames.BalloonRush.Map
{
	public class MapFloatingScene : MonoBehaviour
	{
		private const float THRESHOLD = 0.005f;

		public static float ORIGINAL_SPPED = 0;

		[SerializeField]
		private float speed = 5.0f;
		public float Speed
		{
			set{
				speed=value;
				shiftDelta = Vector3.left*speed;
			}
		}

		bool isPaused=true;
		public bool IsPaused
		{
			set{
				isPaused = value;
			}
			get{
				return this.isPaused;
			}
		}
		#region movement
		public float CellWidth = 2;
		[HideInInspector]
		public BRDifficulty DifficultyZone = BRDifficulty.EASY;
		public delegate void OnCellPassedEvent(int distance);
		public OnCellPassedEvent OnCellPassed;

		private int DistanceCells=0;
		private Vector3 shiftDelta;


		private Transform mTransform;
		private Vector3 currPosition;
		private float deltaTime;

		#endregion

		// awake methods
		void Start()
		{
			mTransform = transform;

			currPosition = transform.localPosition;
			Speed = speed;
			ORIGINAL_SPPED = speed;
			StartCoroutine("OnMoveAsync");
		}

		public void OnReset()
		{
			if (!currPosition.x.Equals(0))
			{
				// Snaps to x=-2, then eases back to 0 over 0.3 seconds.
				currPosition.x = -2;
				transform.localPosition = currPosition;
				currPosition.x = 0;
				Holoville.HOTween.HOTween.To(transform, 0.3f, "localPosition", currPosition, false, Holoville.HOTween.EaseType.EaseInOutCubic, 0);

				this.Speed=ORIGINAL_SPPED;
				DifficultyZone = BRDifficulty.EASY;
			}
		}
		
		private IEnumerator OnMoveAsync()
		{
			while(true)	{
				if (IsPaused)
				{
					yield return 0;
					continue;
				}
				deltaTime = Time.deltaTime;
				// Frames of 0.005 s or less are skipped, and their time is not carried over.
				if (deltaTime > THRESHOLD)
				{
					DoMove(deltaTime);
					deltaTime = 0;
				}
				yield return 0;
			}
		}
		
		private void DoMove(float deltaTime)
		{
			currPosition = transform.localPosition;
			// Lerp with factor 0.5*deltaTime moves by half of shiftDelta per second, so speed 5
			// scrolls 2.5 units a second.
			mTransform.localPosition = Vector3.Lerp(currPosition, currPosition + shiftDelta, 0.5f * deltaTime );
			
			float curpos = currPosition.x;
			// Uses the position from before this frame's move; x -5 with CellWidth 2 gives cell 2.
			int distance=Mathf.FloorToInt((-curpos)/CellWidth);
			if (distance!=DistanceCells)
			{
				DistanceCells=distance;
				if (OnCellPassed!=null)OnCellPassed(DistanceCells);
			}
		}
	}
}
