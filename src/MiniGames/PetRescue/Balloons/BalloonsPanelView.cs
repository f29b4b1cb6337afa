/*
 * Shows the four coloured balloon counters and drives their feedback. The model's counts go into
 * the text meshes, and a TV icon appears beside any colour whose count is below one. Tapping a
 * balloon plays an explosion at its counter and cancels any running tutorial hint. AnimateTutorial
 * and CancelAnimateTutorial share one stored pulse tween and the hand pointer, so only one colour
 * is hinted at a time. AnimateBalloonGain is a coroutine that flies a balloon sprite in while all
 * input is locked.
 */
using CytaVan.Core.MVC;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Zendanor;

namespace MiniGames.PetRescue.Balloons
{
	public class BalloonsPanelView : BaseView<BalloonsPanelModel>
	{

		[SerializeField]
		tk2dTextMesh textRed;

		[SerializeField]
		tk2dTextMesh textBlue;

		[SerializeField]
		tk2dTextMesh textGreen;
		
		[SerializeField]
		tk2dTextMesh textYellow;

		[SerializeField]
		tk2dSprite iconTVRed;

		[SerializeField]
		tk2dSprite iconTVBlue;

		[SerializeField]
		tk2dSprite iconTVGreen;

		[SerializeField]
		tk2dSprite iconTVYellow;

        [SerializeField]
        tk2dSprite animatedBalloonRed;

        [SerializeField]
        tk2dSprite animatedBalloonBlue;

        [SerializeField]
        tk2dSprite animatedBalloonGreen;

        [SerializeField]
        tk2dSprite animatedBalloonYellow;

        [SerializeField]
        Transform hand;

		/// <summary>
		/// Pulse tween for the hinted counter. It is kept so CancelAnimateTutorial can stop it, and
		/// it is handed back to PulseTransform when another hint starts.
		/// </summary>
		Tweener animation = null;

		
		protected override void OnApplyModel(BalloonsPanelModel model)
		{

			textRed.text = model.BaloonsCountRed.ToString();
			textBlue.text = model.BaloonsCountBlue.ToString();
			textGreen.text = model.BaloonsCountGreen.ToString();
			textYellow.text = model.BaloonsCountYellow.ToString();

			// A count of zero or less turns the icon on and any positive count hides it, so every
			// refresh sets all four icons explicitly.
			ShowAdsIcon(ColorEnum.RED, model.BaloonsCountRed < 1);
			ShowAdsIcon(ColorEnum.BLUE, model.BaloonsCountBlue < 1);
			ShowAdsIcon(ColorEnum.GREEN, model.BaloonsCountGreen < 1);
			ShowAdsIcon(ColorEnum.YELLOW, model.BaloonsCountYellow < 1);

		}


		public void ShowEffectOnClick(ColorEnum c){

			// Any balloon tap ends the tutorial hint, whichever colour was hinted.
			CancelAnimateTutorial();

			// The controller is looked up on every tap. The explosion is placed at the tapped
			// colour's counter, and a colour outside the four cases plays nothing.
			var particles = FindObjectOfType<AbstractGameController>().getParticlesController();

			switch (c) {

				case ColorEnum.RED:
					 particles.ShowEffect(MGResquePetEffectStorage.Instance.Effect_BalloonExplode, textRed.transform.position);
				break;

				case ColorEnum.BLUE:
					particles.ShowEffect(MGResquePetEffectStorage.Instance.Effect_BalloonExplode, textBlue.transform.position);
				break;

				case ColorEnum.GREEN:
					particles.ShowEffect(MGResquePetEffectStorage.Instance.Effect_BalloonExplode, textGreen.transform.position);
				break;


				case ColorEnum.YELLOW:
					particles.ShowEffect(MGResquePetEffectStorage.Instance.Effect_BalloonExplode, textYellow.transform.position);
				break;


			}




		}

		/// <summary>
		/// Callers can yield on this coroutine to wait out the one-second flight. For a colour
		/// outside the four cases nothing is shown and input is never locked.
		/// </summary>
		public IEnumerator AnimateBalloonGain(ColorEnum color)
		{
			GameObject balloon = null;
            switch (color)
            {
                case ColorEnum.RED:
				balloon = animatedBalloonRed.gameObject;
                break;
                case ColorEnum.BLUE:
				balloon = animatedBalloonBlue.gameObject;
                break;
                case ColorEnum.GREEN:
				balloon = animatedBalloonGreen.gameObject;
                break;
                case ColorEnum.YELLOW:
				balloon = animatedBalloonYellow.gameObject;
                break;
                default:
                break;

            }
            if (balloon != null)
            {
                // Input stays locked for the whole flight and is released only after the sprite is
                // hidden, so nothing can be tapped mid-animation.
                InsideDataController.Instance.InputLogic.LockAll(true);
                balloon.SetActive(true);
                // HOTween.From starts the sprite at world position zero and moves it back to where
                // it sits in the scene.
                Tweener tw = HOTween.From(balloon.transform, 1f, "position", Vector3.zero);
                yield return StartCoroutine(tw.WaitForCompletion());
                balloon.SetActive(false);
                InsideDataController.Instance.InputLogic.LockAll(false);
            }
		}


		/// <summary>
		/// Returns true when a hint was shown. For a colour without a counter it returns false and
		/// leaves any current hint running.
		/// </summary>
		public bool AnimateTutorial(ColorEnum c){
			
			Transform trans = null;
			
			switch (c) {

				case ColorEnum.RED:
					trans = textRed.transform.parent;
				break;

				case ColorEnum.BLUE:
					trans = textBlue.transform.parent;
				break;

				case ColorEnum.GREEN:
					trans = textGreen.transform.parent;
				break;


				case ColorEnum.YELLOW:
					trans = textYellow.transform.parent;
				break;
			}
			
			if(trans != null){
				
				// The counter's parent is pulsed, so the whole balloon group scales, not just the
				// number.
				animation = CommonGUIUtils.PulseTransform(trans, animation, true, 1.4f, .4f, true);
				
				// Puts the hand just left of and below the counter before the arrow animation
				// starts on it.
				hand.localPosition = trans.localPosition + new Vector3(-0.6f, -0.2f , 0);
				
				CommonGUIUtils.ActivateArrow(hand, true, CommonGUIUtils.TutorialArrowDirection.LEFT, 0.4f, 0.4f);
				return true;
			}
			
			return false;
		}

		

		/// <summary>
		/// toShow defaults to false, so calling with only a colour hides that icon.
		/// </summary>
		public void ShowAdsIcon(ColorEnum color, bool toShow = false){

			GameObject game = null;

			switch (color) {
				
				case ColorEnum.RED:
					game = iconTVRed.gameObject;
				break;
				
				case ColorEnum.BLUE:
					game = iconTVBlue.gameObject;
				break;
				
				case ColorEnum.GREEN:
					game = iconTVGreen.gameObject;
				break;
				
				
				case ColorEnum.YELLOW:
					game = iconTVYellow.gameObject;
				break;
			}

			if (game != null) {
				game.SetActive(toShow);
			}
		}



		public void CancelAnimateTutorial(){
			
			if(animation != null){
				
				// Rewinding before Kill returns the pulsed group to its start state instead of
				// freezing it mid-pulse.
				animation.Rewind();
				animation.Kill();
				animation = null;
			}
			// The hand is hidden even when no pulse was running.
			hand.gameObject.SetActive(false);
		}

	}
}
