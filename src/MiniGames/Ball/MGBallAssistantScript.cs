/*
 * Sends the pet on a run after each ball reset. Only the pet's x is tweened: from its start to the
 * target's x in 1.5 s, then back in 1.0 s. The run animation plays until the idle animation is set
 * at the end. Both x values are read once in Start.
 */
using UnityEngine;

namespace MiniGames.Ball
{
	public class MGBallAssistantScript : MonoBehaviour
	{
		[SerializeField]
        private Transform target;
		[SerializeField]
        private Transform pet;

		Zendanor.AnimationPetController animator;

		float To;
		float From;

		void Start()
		{
			To = target.position.x;
			From = pet.position.x;

			animator = GetComponentInChildren<Zendanor.AnimationPetController>();
		}
        Holoville.HOTween.Sequence resetAssistantAnimation;
        public bool IsPaused
        {
            set
            {
                if (resetAssistantAnimation != null)
                {
                    if (value) resetAssistantAnimation.Pause();
                    else resetAssistantAnimation.Play();
                }
                animator.IsPaused = value;
            }
        }

        /// <summary>
        /// Each call starts a new run and keeps only that sequence's reference, so pausing reaches
        /// only the latest run.
        /// </summary>
        public void OnReset()
        {
            resetAssistantAnimation = Animate();
        }

        Holoville.HOTween.Sequence Animate()
		{
			Holoville.HOTween.TweenParms parms1 = new Holoville.HOTween.TweenParms();
			parms1.Prop("position", new Holoville.HOTween.Plugins.PlugVector3X(To));

            Holoville.HOTween.TweenParms parms2 = new Holoville.HOTween.TweenParms();
			parms2.Prop("position", new Holoville.HOTween.Plugins.PlugVector3X(From));

			animator.PlayAnimation( Zendanor.Constants.AnimationPet.RUN );

			Holoville.HOTween.Sequence s = new Holoville.HOTween.Sequence();
			s.Append(Holoville.HOTween.HOTween.To(pet, 1.5f, parms1));
			s.Append(Holoville.HOTween.HOTween.To(pet, 1.0f, parms2));
			s.AppendCallback(()=>
				animator.PlayAnimation( Zendanor.Constants.AnimationPet.IDLE )
			);
			s.Play();
            return s;
		}
    }
}
