/*
 * Static HOTween helpers for the shop and tutorial UI: bouncing arrows, scale pulses for
 * transforms and 2D Toolkit sprites, colour blinks, and moving 3D doll models to a render layer.
 * The pulse and blink helpers use a handle pattern. The caller keeps the returned Tweener or
 * Sequence and passes it back in. With start and a null handle a new tween is created, and with
 * start and a handle that tween is resumed. With start false the handle is paused, or, if there is
 * no handle, every tween on the target is killed.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;
using Object = UnityEngine.Object;
using CytaVan.Core;
using CytaVan.Utils;

namespace Zendanor
{
	public class CommonGUIUtils : MonoBehaviour
	{
		/// <summary>
		/// Default pulse size multiplier; each pulse grows to 1.2 times the scale the target had
		/// when its tween was created.
		/// </summary>
		private const float PULSE_SCALE = 1.2f;
		/// <summary>
		/// Default seconds per half-cycle of a pulse; the sprite blink also uses it for each colour
		/// step.
		/// </summary>
		private const float PULSE_PERIOD = 0.3f;
		
		public enum TutorialArrowDirection
		{
			LEFT = 0,
			RIGHT = 1,
			UP = 2,
			DOWN = 3,
		}

		/// <summary>
		/// Kills any tween already on the arrow first so repeated calls never stack bounces.
		/// Returns null when the arrow is null or is being deactivated.
		/// </summary>
		public static Tweener ActivateArrow(Transform Arrow, bool activate = true, TutorialArrowDirection direction = TutorialArrowDirection.UP, float distance = 20, float period = 0.4f)
        {
            Tweener TutorialArrowTweener = null;

            if (Arrow != null)
            {
                HOTween.Kill(Arrow);

                if (activate)
                {
                    Vector3 Direction;
                    // Stays zero for an integer cast outside the four enum values, so the arrow is
                    // shown but does not move.
                    Direction = new Vector3();

                    switch (direction)
                    {
                        case TutorialArrowDirection.UP: Direction = Vector3.up * distance;
                            break;
                        case TutorialArrowDirection.DOWN: Direction = Vector3.down * distance;
                            break;
                        case TutorialArrowDirection.LEFT: Direction = Vector3.left * distance;
                            break;
                        case TutorialArrowDirection.RIGHT: Direction = Vector3.right * distance;
                            break;
                    }

                    // The offset is relative to the current localPosition and yoyos forever; UP
                    // with distance 20 moves the arrow 20 units up and back every 0.4 s.
                    TutorialArrowTweener = HOTween.To(Arrow, period, 
						new TweenParms()
							.Prop("localPosition", Direction, true)
							.Loops(-1, LoopType.Yoyo)
							.Ease(EaseType.EaseInOutSine));
                }

				Arrow.gameObject.SetActive(activate);
            }

            return TutorialArrowTweener;
        }

		public static Tweener PulseTransform(Transform t)
		{
			return CommonGUIUtils.PulseTransform(t, null, true);
		}

		/// <summary>
		/// Runs on InsideDataController's coroutine runner because a static method has no
		/// MonoBehaviour of its own. The pulse starts only on the success callback. No handle is
		/// returned, so it can only be stopped by PulseTransform(t, null, false), which kills all
		/// tweens on t.
		/// </summary>
		public static void PulseTransformIfInternet(Transform t)
		{
			InsideDataController.Instance.StartCoroutine(
				NetworkService.CheckInternet(() => CommonGUIUtils.PulseTransform(t, null, true), null)
			);
		}

		/// <summary>
		/// One pulse to 1.44 times scale: two yoyo loops of 0.36 s each grow the target and shrink
		/// it back in 0.72 s.
		/// </summary>
		public static Tweener PulseTransformOnce(Transform t)
		{
			return CommonGUIUtils.PulseTransform(t, null, true, 1.44f, 0.36f, false);
		}

		public static Tweener PulseTransform(Transform t, Tweener s, bool start)
		{
			return CommonGUIUtils.PulseTransform(t, s, start, CommonGUIUtils.PULSE_SCALE, CommonGUIUtils.PULSE_PERIOD);
		}
		
		public static Tweener PulseTransform(Transform t, Tweener s, bool start, float magnitude, float period = PULSE_PERIOD, bool repeat = true)
		{
			if (t == null || t.gameObject == null)
			{
				return null;
			}
			
			if (start)
			{
				if (s == null)
				{
				    // The target scale is fixed at creation, e.g. a localScale of 1 with the
				    // default 1.2 tweens to 1.2.
				    Vector3 scale = t.localScale;
				    TweenParms tp = new TweenParms().Prop("localScale", scale*magnitude).Ease(EaseType.EaseInOutSine);
                    if (repeat)
					{
                        tp = tp.Loops(-1, LoopType.Yoyo);
                    }
                    else
					{
                        tp = tp.Loops(2, LoopType.Yoyo);
					}

					s = HOTween.To(t, period, tp);
				}
				else
				{
					s.Play();
				}
			}
			else
			{
				// Pausing keeps the tween alive so a later call with the same handle resumes it.
				if (s != null)
				{
					s.Pause();
				}
				else
				{
					// Without a handle, Kill stops every HOTween tween on t, not only pulses.
					HOTween.Kill(t);
				}
			}

			return s;
		}

		public static Tweener PulseSprite(tk2dSprite t, Tweener s, bool start)
		{
			return CommonGUIUtils.PulseSprite(t, s, start, CommonGUIUtils.PULSE_SCALE, CommonGUIUtils.PULSE_PERIOD);
		}
		
		/// <summary>
		/// Same logic as PulseTransform but tweens the tk2dSprite scale property; t must not be
		/// null.
		/// </summary>
		public static Tweener PulseSprite(tk2dSprite t, Tweener s, bool start, float magnitude, float period, bool repeat = true)
		{
			if (start)
			{
				if (s == null)
				{
				    Vector3 scale = t.scale;
				    TweenParms tp = new TweenParms().Prop("scale", scale*magnitude).Ease(EaseType.EaseInOutSine);
				    if (repeat)
				    {
				        tp = tp.Loops(-1, LoopType.Yoyo);
                    }
				    else
				    {
				        tp = tp.Loops(2, LoopType.Yoyo);
				    }


					s = HOTween.To(t, period, tp);
				}
				else
				{
					s.Play();
				}
			}
			else
			{
				if (s != null)
				{
					s.Pause();
				}
				else
				{
					HOTween.Kill(t);
				}
			}

			return s;
		}

		/// <summary>
		/// Each forward pass flashes to white and back in 0.1 s steps, and the yoyo pass reverses
		/// that. Every pass therefore ends on the colour captured at creation, and five loops last
		/// about 1 s. Stopping with no handle does nothing.
		/// </summary>
		public static Sequence BlinkObject(Renderer modelRender, Sequence blinkTweener, bool start)
		{
			if (start)
			{
				if (blinkTweener == null)
				{
					Color originColor = modelRender.material.color;
					blinkTweener = new Sequence(new SequenceParms().Loops(5, LoopType.Yoyo));
                    blinkTweener.Append(HOTween.To(modelRender.material, 0.1f, "color", Color.white));
                    blinkTweener.Append(HOTween.To(modelRender.material, 0.1f, "color", originColor));
                    blinkTweener.Play();
				}

				blinkTweener.Play();
			}
			else
			{
				if (blinkTweener != null)
				{
					blinkTweener.Pause();
				}
			}

			return blinkTweener;
		}
	
		/// <summary>
		/// Loops forever between grey and the captured colour, at 0.3 s per step, so one blink
		/// cycle takes 0.6 s.
		/// </summary>
		public static Sequence BlinkObject(tk2dBaseSprite sprite, Sequence blinkTweener, bool start)
		{
			if (start)
			{
				if (blinkTweener == null)
				{
                    Color originColor = sprite.color;
					blinkTweener = new Sequence(new SequenceParms().Loops(-1));
					blinkTweener.Append(HOTween.To(sprite, PULSE_PERIOD, "color", Color.grey));
					blinkTweener.Append(HOTween.To(sprite, PULSE_PERIOD, "color", originColor));
					blinkTweener.Play();
				}
				
				blinkTweener.Play();
			}
			else
			{
				if (blinkTweener != null)
				{
					blinkTweener.Pause();
				}
				else
				{
					// Without a handle, every tween on the sprite is killed, so its colour is left
					// wherever it stopped.
					HOTween.Kill(sprite);
				}
			}
			
			return blinkTweener;
		}
		
		/// <summary>
		/// Models with a DollController delegate to its SetLayer. Otherwise the method sets the
		/// root layer plus only the first MeshRenderer's object, or the first SkinnedMeshRenderer's
		/// object when there is no mesh renderer.
		/// </summary>
		public static void MoveModelToLayer(GameObject doll3D, int layer)
		{
			var animationController = doll3D.GetComponentInChildren<DollController>();
			if (animationController)
			{
				animationController.SetLayer(layer);
			}
			else
			{
				doll3D.layer = layer;
				
				MeshRenderer r = doll3D.GetComponentInChildren<MeshRenderer>();
				if (r != null)
				{
					r.gameObject.layer = layer;
				}
				else
				{
					SkinnedMeshRenderer s = doll3D.GetComponentInChildren<SkinnedMeshRenderer>();
					if (s != null)
					{
						s.gameObject.layer = layer;
					}
				}
			}
		}
		
		public static void MoveModelToLayer(GameObject doll3D, string layerName="GUI")
		{
			// The layer name is resolved with LayerMask.NameToLayer; the default name is "GUI".
			int gui = LayerMask.NameToLayer(layerName);
			CommonGUIUtils.MoveModelToLayer(doll3D, gui);
		}
		
		/// <summary>
		/// Mirrors the fallback branch of MoveModelToLayer: it reads the first MeshRenderer's
		/// layer, else the first SkinnedMeshRenderer's, and returns 0 when neither exists. It does
		/// not consult DollController.
		/// </summary>
		public static int GetModelLayer(GameObject doll3D)
		{
			MeshRenderer r = doll3D.GetComponentInChildren<MeshRenderer>();
			if (r != null)
			{
				return r.gameObject.layer;
			}
			else
			{
				SkinnedMeshRenderer s = doll3D.GetComponentInChildren<SkinnedMeshRenderer>();
				if (s != null)
				{
				    return s.gameObject.layer;
				}
			}

			return 0;
		}

		public static Vector3 ScaleVector3(float scale = 1)
		{
			// Z stays 1 so flat UI items scale in their plane only.
			return new Vector3(scale, scale, 1);
		}
	}
}
