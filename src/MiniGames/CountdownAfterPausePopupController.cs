/*
 * Once shown, this popup counts 3, 2, 1 on its label, shrinking each digit in from double scale
 * over half a second. It then raises OnFinish and closes itself, so about 1.5 seconds pass before
 * listeners resume play.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

namespace MiniGames
{
	public class CountdownAfterPausePopupController : IPopupController
	{
		public delegate void OnFinishEvent();
		private const float ANIMATION_TIME = 0.5f;
		[SerializeField]
		private tk2dTextMesh Label;
		public OnFinishEvent OnFinish;
		public override void OnShow (object args) {
			base.OnShow (args);
			Launch ();
		}

		public void Launch() {
			StartCoroutine("Countdown");
		}

		IEnumerator Countdown() {
			Label.text = "3";
			int i = 3;
			while (i > 0) {
				Label.text = i.ToString();
				HOTween.From(Label.transform, ANIMATION_TIME, "localScale", Vector3.one*2f, false, EaseType.EaseOutQuad, 0);
				yield return new WaitForSeconds(ANIMATION_TIME);
				i--;
			}
			if(OnFinish != null) OnFinish.Invoke();
			Close();
		}
	}
}
