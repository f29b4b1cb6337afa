/*
 * Landing marker that DollLauncher tweens to the predicted touchdown point; it prints the distance
 * under itself, and its trigger starts the doll's final landing animation.
 */
using UnityEngine;
using Holoville.HOTween;

namespace MiniGames.WheelLauncher.Map {
	public class PopCornScript : MonoBehaviour {
		private const float DistanceMultiplier = 1.2f;
		[SerializeField]
		private tk2dTextMesh score;
		private float LauncherOffset;
		private Transform mTransform;
		private DollLauncher doll;
		private string TEXT_MASK = "{0} m";
		public void Init(float launcherOffset) {
			// Stored negated so PrintResults can add it: an origin of 2.5 and a marker at 7.5
			// print "6".
			LauncherOffset = -launcherOffset;
		}

		void Start() {
			mTransform = transform;
			// Replaces the default format with the localized "length_m" text, which receives the
			// rounded number at {0}.
			TEXT_MASK = CytaVan.Core.MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey("length_m");
		}

		public float PrintResults() {
			// Uses the marker's own x, not the doll's, and is not clamped at zero.
			float distance = (mTransform.localPosition.x + LauncherOffset) * DistanceMultiplier;
			string resultText = distance.ToString("0");
			AnimateTextIn ();
			score.text = string.Format(TEXT_MASK, resultText);
			return distance;
		}

		private void AnimateTextIn() {
			TweenParms parms = new TweenParms()
				.Prop("localScale", Vector3.zero)
				.Ease(EaseType.EaseOutBounce);
			HOTween.From(score.transform, 1.5f, parms);
		}

		public void Reset() {
			score.text = string.Empty;
		}

		void OnTriggerEnter(Collider other) {
			if (doll == null) {
				doll = FindObjectOfType<DollLauncher>();
			}
			doll.AnimateFinalJump();
		}
	}
}
