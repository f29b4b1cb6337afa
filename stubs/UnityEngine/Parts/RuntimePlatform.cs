// Stand-in for Unity's RuntimePlatform: the platforms named by the code, with Unity's numbers.
namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, Android = 11 }
}
