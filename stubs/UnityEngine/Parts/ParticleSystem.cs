// Stand-in for Unity's ParticleSystem: the code only looks it up.
namespace UnityEngine
{
    public class ParticleSystem : Component { }
}
