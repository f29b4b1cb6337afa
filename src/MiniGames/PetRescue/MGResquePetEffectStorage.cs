/*
 * Holds the pet game's effect prefabs. Awake stores this object in a static Instance, so other
 * code can reach the cube and balloon explosion effects without a reference.
 */
using UnityEngine;

namespace MiniGames.PetRescue
{
  public class MGResquePetEffectStorage : MonoBehaviour 
  {
		public static MGResquePetEffectStorage Instance;

    [SerializeField] private Object effect_CubeExplode;
    [SerializeField] private Object effect_BalloonExplode;

    void Awake()
    {
      // Each Awake overwrites the static, so the last object to wake is the one that is used.
      Instance = this;
    }

    public Object Effect_CubeExplode {
			get {
				return effect_CubeExplode;
			}
		}

    public Object Effect_BalloonExplode {
			get {
				return effect_BalloonExplode;
			}
		}
  }
}
