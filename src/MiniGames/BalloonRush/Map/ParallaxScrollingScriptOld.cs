/*
 * Moves a background layer in a fixed direction on each unpaused frame and, when looping, moves
 * child pieces that have left the screen to the far end of the row. Unlike the part-based version,
 * it recycles plain child transforms with no artwork switching and no zone events. Awake stretches
 * the children to the screen aspect, Start collects the children with a renderer and measures the
 * span, and a coroutine drives the movement.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using MiniGames.BalloonRush;

using CytaVan.Core;
using PathologicalGames;

namespace MiniGames.BalloonRush.Map
{
	/// <summary>
	/// Parallax scrolling script should be attached to each bg object.
	/// Scrolling can happen in both ‘Vertical’ and ‘Horizontal’
	/// direction at the same time or in any combination.
	/// </summary>
	public class ParallaxScrollingScriptOld  : MonoBehaviour
	{
		private const float THRESHOLD = 0.005f;
		
		[SerializeField]
		private Transform LimitLeft;
		[SerializeField]
		private Transform LimitRight;
		
		public Camera camera;
		
		public bool isLinkedToCamera = false;
		
		public bool isLooping = false;

		/// <summary>
		/// Scrolling speed along X and Y axes.
		/// </summary>
		public Vector2 speed = new Vector2(5, 5);

		/// <summary>
		/// Scrolling direction.
		/// </summary>
		public Vector2 direction = new Vector2(-1, 0);

		List<Transform> backgroundPart;

		[SerializeField]
		private Vector2 repeatableSize;

		private bool _isPaused=true;
		public bool IsPaused
		{
			get{ return _isPaused; }
			set{	_isPaused = value; }
		}

		/// <summary>
		/// Counts recycles for CheckStayInBorders; the next recycle happens once the layer has
		/// moved repeatableSize times this value.
		/// </summary>
		private int cycle = 1;

		// awake methods
		void Awake ()
		{
			ScreenUtils su = MonoSingleton<ScreenUtils>.Instance;
			float sizeFactor = su.scaleX;
			// The width and x position of each child are multiplied by the ScreenUtils ratio
			// scaleX/scaleY.
			sizeFactor = sizeFactor / su.scaleY;
			
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform tr = transform.GetChild(i);
				Vector3 scale = tr.localScale;
				scale.x *= sizeFactor;
				tr.localScale = scale;
				
				Vector3 pos = tr.localPosition;
				pos.x *= sizeFactor;
				tr.localPosition = pos;
			}
		}

		void Start ()
		{
			if (camera == null)
			{
				camera = Camera.main;
			}

			if (isLooping)
			{
				backgroundPart = new List<Transform>();
				for (int i = 0; i < transform.childCount; ++i)
				{
					Transform child = transform.GetChild(i);
					if (child.renderer != null)
					{
						backgroundPart.Add(child);
					}
				}

				if (backgroundPart.Count == 0)
				{
					Debug.LogError("Nothing to scroll!");
				}
				
				// Get constant value size
				Transform first = backgroundPart.First();
				Transform last = backgroundPart.Last();
				// Distance between the first and last renderer children; a recycled child moves by
				// this amount plus its own size.
				repeatableSize = new Vector2(
					Mathf.Abs(last.position.x - first.position.x),
					Mathf.Abs(last.position.y - first.position.y)
				);
			}
			
			StartCoroutine(OnMoveAsync());
		}

		private float deltaTime;
		private IEnumerator OnMoveAsync()
		{
			while(true)	{
				if (IsPaused)
				{
					yield return 0;
					continue;
				}
				deltaTime = Time.deltaTime;
				// Frames of 0.005 s or less do not move the layer, and their time is not carried
				// over.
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
			// Calculate length we should shift point to this frame
			Vector3 shift = new Vector3(speed.x * direction.x, speed.y * direction.y, 0);
			
			Vector3 currPosition = transform.localPosition;
			// Half of speed times direction per second: speed 5 with direction -1 moves 2.5 units
			// a second.
			transform.localPosition = Vector3.Lerp(currPosition, currPosition + shift, 0.5f * deltaTime );

			if (isLooping)
			{
				CheckStayInCameraBorders();
			}
		}

		private void CheckStayInBorders()
		{
			// Position-based variant: with a span of 40 it fires when x reaches -40, then -80, and
			// so on, each time moving the leading child to the end.
			if (-transform.position.x >= repeatableSize.x * cycle)
			{
				cycle++;

				// Shift first item to the end
				Transform t = backgroundPart.FirstOrDefault();

				t.position = new Vector3(
					t.position.x + (repeatableSize.x + t.renderer.bounds.size.x) * -1 * direction.x,
					t.position.y + (repeatableSize.y + t.renderer.bounds.size.y) * -1 * direction.y,
					t.position.z);

				backgroundPart.Remove(t);
				backgroundPart.Add(t);
			}
		}

		private void CheckStayInCameraBorders()
		{
			// Depth from the camera, so the viewport-to-world conversion lands on the layer's
			// plane.
			float zDistanceInWU = (transform.position - camera.transform.position).z;
			
			Vector3 boundLeft = Vector3.zero;
			Vector3 boundRight = Vector3.zero;
			
			if (direction.x != 0)
			{
				float minX = camera.ViewportToWorldPoint(new Vector3(0, 0, zDistanceInWU)).x;
				float maxX = camera.ViewportToWorldPoint(new Vector3(1, 0, zDistanceInWU)).x;
				if (direction.x < 0)
				{
					boundLeft.x = minX;
					boundRight.x = maxX;
				}
				else if (direction.x > 0)
				{
					boundLeft.x = maxX;
					boundRight.x = minX;
				}
			}
			
			Transform first = backgroundPart.FirstOrDefault();
			if (first!=null)
			{
				bool isGoingToReset = false;
				if (direction.x!=0)
				{
					if ((direction.x<0 && first.position.x < boundLeft.x) ||
						(direction.x>0 && first.position.x > boundLeft.x))
					{
						isGoingToReset = true;
					}
				}
				
				// Moves the leading child behind the last one, but only once it is past the
				// leading screen edge and the IsVisibleFrom check reports it hidden.
				if (isGoingToReset && !first.renderer.IsVisibleFrom(camera) )
				{
					first.position = new Vector3(
						first.position.x + (repeatableSize.x + first.renderer.bounds.size.x) * -1 * direction.x,
						first.position.y + (repeatableSize.y + first.renderer.bounds.size.y) * -1 * direction.y,
						first.position.z);
					
					// List order follows screen order: the moved child goes last, and the next one
					// becomes the leading child.
					backgroundPart.Remove(first);
					backgroundPart.Add(first);
				}
			}
		}
	}
}
