/*
 * Moves one background layer in a fixed direction on each unpaused frame and, when looping,
 * recycles its parts from the trailing edge to the leading one. Zone changes are staged:
 * PrepareZoneToChange switches the next artwork of every part and places a gradient sprite ahead
 * of the layer. The change is announced through OnDifficultyZoneChange only when the next part is
 * recycled and shows the new artwork. OnReset returns the parts and the zone to the start. The
 * part list exists only when isLooping is set, and OnReset and PrepareZoneToChange need it and
 * need Start to have run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using MiniGames.BalloonRush;

using CytaVan.Core;

using tk2dRuntime;

namespace MiniGames.BalloonRush.Map
{
	/// <summary>
	/// Parallax scrolling script should be attached to each bg object.
	/// Scrolling can happen in both ‘Vertical’ and ‘Horizontal’
	/// direction at the same time or in any combination.
	/// </summary>
	public class ParallaxScrollingScript  : MonoBehaviour
	{
		private const float THRESHOLD = 0.005f;
		
		public Camera mCamera;
		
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
		
		[SerializeField]
		private tk2dSprite[] gradients;
		
		private int currGradientId;
		/// <summary>
		/// Each read advances the index and returns the next sprite, so two reads give two
		/// different gradients; callers therefore read it once into a local.
		/// </summary>
		private tk2dSprite gradient
		{
			get{ 
				currGradientId = (currGradientId+1) % gradients.Length;
				return gradients[currGradientId];
			}
		}
		
		List<ParallaxScrollingPart> backgroundPart;
		
		[SerializeField]
		private Vector2 repeatableSize;
		
		bool waitingForNewZone;
		LevelDifficulty newDifficultyZone;
		
		public delegate void OnDifficultyZoneChangeEvent(LevelDifficulty newDifficultyZone);
		public OnDifficultyZoneChangeEvent OnDifficultyZoneChange;
		
		private float deltaTime;
		
		private bool _isPaused=true;
		public bool IsPaused
		{
			get{ return _isPaused; }
			set{	_isPaused = value; }
		}
		
		// awake methods
		void Awake ()
		{
			ScreenUtils su = MonoSingleton<ScreenUtils>.Instance;
			// Children are stretched horizontally by scaleX/scaleY: with 1.2 and 1.0, a child at x
			// 10 moves to 12 and its x scale grows by a factor of 1.2.
			float sizeFactor = su.scaleX;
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

			// Each read takes the next gradient, so three reads hide three of them; with three
			// sprites, the indexes are 1, 2 and 0.
			gradient.gameObject.SetActive(false);
			gradient.gameObject.SetActive(false);
			gradient.gameObject.SetActive(false);
		}
		
		void Start ()
		{
			if (mCamera == null)
			{
				mCamera = Camera.main;
			}
			
			if (isLooping)
			{
				backgroundPart = new List<ParallaxScrollingPart>();
				
				ParallaxScrollingPart[] PSPart = gameObject.GetComponentsInChildren<ParallaxScrollingPart>();
				foreach (ParallaxScrollingPart obj in PSPart)
				{
					if (obj.PSPRenderer != null)
					{
						backgroundPart.Add(obj);
					}
				}
				
				if (backgroundPart.Count == 0)
				{
					Debug.LogError("Nothing to scroll!");
				}
				
				// Get constant value size
				ParallaxScrollingPart firstPart = backgroundPart.First();
				ParallaxScrollingPart lastPart = backgroundPart.Last();
				// Span from the first part to the last, used to move a recycled part behind the
				// last one; parts at x 0, 20 and 40 give 40.
				repeatableSize = new Vector2(
					Mathf.Abs(lastPart.transform.position.x - firstPart.transform.position.x),
					Mathf.Abs(lastPart.transform.position.y - firstPart.transform.position.y)
					);

			}
			
			StartCoroutine(OnMoveAsync());
		}
		
		public void OnReset()
		{
			// Read before ResetParts, which would make every part report its first piece.
			bool isFirstLayerActive = backgroundPart.FirstOrDefault().IsFirstPart();
			
			newDifficultyZone = new LevelDifficulty();
			foreach (ParallaxScrollingPart psp in backgroundPart)
			{
				psp.ResetParts();
			}
			
			waitingForNewZone = false ;
			
			if (OnDifficultyZoneChange!=null)
			{
				// Announces an easy zone built from 0 and the scene's starting speed truncated to
				// int.
				OnDifficultyZoneChange(new LevelDifficulty(0, (int)MapFloatingScene.ORIGINAL_SPPED, BRDifficulty.EASY));
			}
			
			// If the leading part was showing other artwork, a gradient with x scale -1, the easy
			// orientation also used in PrepareZoneToChange, is placed ahead of the layer.
			if (!isFirstLayerActive)
			{
				tk2dSprite tSprite = gradient;
				ParallaxScrollingPart PSPFirst = backgroundPart.FirstOrDefault();
				
				Vector3 gradientPos = tSprite.transform.position;
				gradientPos.x = PSPFirst.transform.position.x + (repeatableSize.x/2 + PSPFirst.PSPRenderer.bounds.size.x) * -1 * direction.x;
				tSprite.transform.position =  gradientPos;
				
				Vector3 scale = tSprite.scale;
				scale.x = -1;
				tSprite.scale = scale;
				
				tSprite.gameObject.SetActive(true);
			}
		}
		
		public void PrepareZoneToChange(LevelDifficulty difficultyZone)
		{
			Debug.Log("ParallaxScrollingScript :: zone = "+this.newDifficultyZone+", new = "+difficultyZone);
			// Repeated requests for the pending zone are ignored, so the parts switch only once
			// per change.
			if (this.newDifficultyZone.zone == difficultyZone.zone)return;
			
			// switch part for which gameobject will be deactivated/respawned
			foreach (ParallaxScrollingPart psp in backgroundPart)
			{
				psp.SwitchPart();
			}
			
			waitingForNewZone = true;
			this.newDifficultyZone = difficultyZone;
			
			tk2dSprite tSprite = gradient;
			
			Vector3 scale = tSprite.scale;
			// An x scale of -1 for easy and 1 for hard mirrors the gradient; any other zone keeps
			// its current scale.
			if (difficultyZone.zone==BRDifficulty.EASY)scale.x=-1;
			else if (difficultyZone.zone==BRDifficulty.HARD)scale.x=1;
			tSprite.scale = scale;
			
			ParallaxScrollingPart PSPFirst = backgroundPart.FirstOrDefault();
			
			Vector3 gradientPos = tSprite.transform.position;
			// With direction.x -1, the gradient lands at the first part's x plus half the span
			// plus one part width: a first part at 0, span 40 and width 20 give 40.
			gradientPos.x = PSPFirst.transform.position.x + (repeatableSize.x/2 + PSPFirst.PSPRenderer.bounds.size.x) * -1 * direction.x;
			tSprite.transform.position =  gradientPos;
			
			tSprite.gameObject.SetActive(true);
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
			// Moves by half of speed times direction per second; speed 5 with direction -1 moves
			// 2.5 units a second.
			transform.localPosition = Vector3.Lerp(currPosition, currPosition + shift, 0.5f * deltaTime );
			
			if (isLooping)
			{
				CheckStayInCameraBorders();
			}
		}
		
		private void CheckStayInCameraBorders()
		{
			float zDistanceInWU = (transform.position - mCamera.transform.position).z;
			
			Vector3 boundLeft = Vector3.zero;
			Vector3 boundRight = Vector3.zero;
			
			if (direction.x != 0)
			{
				// Viewport x 0 and 1 at the layer's depth give the world X of the screen's left
				// and right edges.
				float minX = mCamera.ViewportToWorldPoint(new Vector3(0, 0, zDistanceInWU)).x;
				float maxX = mCamera.ViewportToWorldPoint(new Vector3(1, 0, zDistanceInWU)).x;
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
			
			ParallaxScrollingPart firstPart = backgroundPart.FirstOrDefault();
			if (firstPart!=null)
			{
				bool isGoingToReset = false;
				if (direction.x!=0)
				{
					// A part counts as passed once its position is beyond the edge it scrolls
					// toward; it is moved only when the IsVisibleFrom check also reports it off
					// camera.
					if ((direction.x<0 && firstPart.transform.position.x < boundLeft.x) ||
					   (direction.x>0 && firstPart.transform.position.x > boundLeft.x))
					{
						isGoingToReset = true;
					}
				}
				
				if (isGoingToReset && !firstPart.PSPRenderer.IsVisibleFrom(mCamera) )
				{
					// Moves the part by the span plus its own width, against the scroll direction:
					// with parts at 0, 20 and 40 and a width of 20, the part at 0 goes to 60,
					// right after the last one.
					firstPart.transform.position = new Vector3(
						firstPart.transform.position.x + (repeatableSize.x + firstPart.PSPRenderer.bounds.size.x) * -1 * direction.x,
						firstPart.transform.position.y + (repeatableSize.y + firstPart.PSPRenderer.bounds.size.y) * -1 * direction.y,
						firstPart.transform.position.z);
					
					backgroundPart.Remove(firstPart);
					// The recycled part shows its next artwork. A staged zone change is announced
					// at this moment and then cleared, so parts recycled later switch art without
					// an event.
					firstPart.OnRespawn();
					if (waitingForNewZone && OnDifficultyZoneChange!=null)
					{
						Debug.Log("ParallaxScrollingScript :: OnDifficultyZoneChange = "+newDifficultyZone);
						OnDifficultyZoneChange(newDifficultyZone);
					}
					waitingForNewZone = false;
					
					// Re-adding puts the part at the end of the list, which keeps the leading part
					// first.
					backgroundPart.Add(firstPart);
				}
			}
		}
	}
}
