// Stand-in for Unity's AudioListener: the scene's ears; it only has to be there.
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour { }
}
