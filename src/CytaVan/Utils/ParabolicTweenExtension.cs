/*
 * Moves a Transform along arc-like paths by running two HOTween sequences side by side. One
 * sequence moves x at constant speed and the other moves y with a quadratic ease, so together they
 * trace a curve. The public coroutines chain legs (up then down, or down then up) and finish only
 * when the motion ends, so callers can yield on them. Only x and y are tweened, and z keeps its
 * current value.
 */
using UnityEngine;
using System.Collections;
using CytaVan.Core;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using CytaVan.Utils;
using System;
using Holoville.HOTween.Core;

namespace CytaVan.Utils{
	public class ParabolicTweenExtension : MonoSingleton<ParabolicTweenExtension> {
		public IEnumerator TweenParabolicUp (Transform t, Vector3 from, Vector3 to, float duration, float ascent, float middlePointRatio = 0.5f) {
			// The peak's y is ascent itself, an absolute height, not an offset. With ratio 0.5,
			// from.x 0 and to.x 10, the peak sits at x 5, and the rise and the fall each take half
			// the duration.
			Vector3 middlePosition = new Vector3(from.x + (to.x - from.x) * middlePointRatio, ascent, to.z);
			
			yield return StartCoroutine((TweenThrow(t, from, middlePosition, to, duration * middlePointRatio, duration * (1 - middlePointRatio))));
		}
		
		public IEnumerator TweenParabolicDown(Transform t, Vector3 from, Vector3 to, float duration) {
			var seqX = new Sequence();
			var seqY = new Sequence();
			
			AppendTween(t, seqX, seqY, duration, to, ascent: false);
			
			seqX.Play();
			seqY.Play();
			
			// Waiting on seqX alone is enough because both sequences start together and are built
			// from legs of the same durations.
			yield return StartCoroutine(seqX.WaitForCompletion());
		}
		
		public IEnumerator TweenParabolicBounce(Transform t, Vector3 from, Vector3 middle, Vector3 to, float duration1, float duration2, Action<int> OnBounce) {
			yield return StartCoroutine(TweenParabolicDown(t, from, middle, duration1));
			if (OnBounce != null) {
				OnBounce(0);
			}
			
			var seqX = new Sequence();
			var seqY = new Sequence();
			AppendTween(t, seqX, seqY, duration2, to, ascent: true);
			
			seqX.Play();
			seqY.Play();
			yield return StartCoroutine(seqX.WaitForCompletion());
		}
		
		private IEnumerator TweenThrow(Transform t, Vector3 from, Vector3 middle, Vector3 to, float duration1, float duration2) {
			var seqX = new Sequence();
			var seqY = new Sequence();
			
			AppendTween(t, seqX, seqY, duration1, middle, ascent: true);
			AppendTween(t, seqX, seqY, duration2, to, ascent: false);
			
			seqX.Play();
			seqY.Play();

			yield return StartCoroutine(seqX.WaitForCompletion());
		}

		private void AppendTween(Transform t, Sequence seqX, Sequence seqY, float duration, Vector2 position, bool ascent) {
			seqX.Append(HOTween.To(t, duration, new TweenParms()
			                    .Prop("position", new PlugVector3X(position.x))
			                    .Ease(EaseType.Linear)
			                    ));
			// Easing out while rising and easing in while falling is what bends the straight x
			// motion into an arc.
			seqY.Append(HOTween.To(t, duration, new TweenParms()
			                    .Prop("position", new PlugVector3Y(position.y))
			                    .Ease (ascent ? EaseType.EaseOutQuad : EaseType.EaseInQuad)
			                    ));
			
		}
	}
}
