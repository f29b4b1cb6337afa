/*
 * Holds the particle effect assets that the ball and the game controller pass to
 * ParticlesController.ShowEffect, behind read-only properties. Awake publishes the component as
 * the static Instance, so the last one to wake is used, and it must wake before the first effect
 * is shown.
 */
using UnityEngine;



namespace MiniGames.Ball
{
	public class MGBallEffectStorage : MonoBehaviour {

        public static MGBallEffectStorage Instance;
		void Awake()
		{
			Instance = this;
		}

		[SerializeField]
		Object effect_BallKick;
		[SerializeField]
		Object effect_DollKick;
		[SerializeField]
		Object effect_DollKickPrize;
		[SerializeField]
		Object effect_Record;
		[SerializeField]
		Object effect_RecordFinish;

        public Object Effect_BallKick           {get{ return effect_BallKick;           }}
        public Object Effect_DollKick           {get{ return effect_DollKick;           }}
        public Object Effect_DollKickPrize      {get{ return effect_DollKickPrize;      }}
        public Object Effect_Record             {get{ return effect_Record;             }}
        public Object Effect_RecordFinish       {get{ return effect_RecordFinish;       }}
	}
}
